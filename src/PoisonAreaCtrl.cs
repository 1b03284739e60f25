/*
 * Trigger on the zone object: entering it calls PoisonAreaOut and leaving it calls PoisonAreaIn,
 * so characters outside the volume are the ones flagged as poisoned.
 */
using UnityEngine;

public class PoisonAreaCtrl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        BaseCharCtrl ctrl = other.gameObject.GetComponent<BaseCharCtrl>();
        if (ctrl != null)
        {
            ctrl.PoisonAreaOut();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        BaseCharCtrl ctrl = other.gameObject.GetComponent<BaseCharCtrl>();
        if (ctrl != null)
        {
            ctrl.PoisonAreaIn();
        }
    }
}

/*
 * Floating damage label: Init puts it at the target's screen position plus offset and sets its
 * text, Update raises it by speed each second, and Start destroys it after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageTextCtrl : MonoBehaviour
{

    public Text damageTxt;
    public Vector3 move = Vector3.up;
    public Vector3 offset;
    public float speed = 120f;
    public Transform m_Target;

    void Start()
    {
        Destroy(gameObject, 1f);
    }

    private void Update()
    {
        transform.position += Vector3.up * Time.deltaTime * speed;
    }

    public void Init(string damage, Transform target, bool isCrit = false)
    {
        m_Target = target;
        transform.position = Camera.main.WorldToScreenPoint(m_Target.position) + offset;
        damageTxt.text = damage;
    }
}

using UnityEngine;

public class EffectCtrl : MonoBehaviour
{
    public float lifeTime = 1f;

    // Update is called once per frame
    void Update()
    {
        // RemoveEff destroys the object. The decrement below still runs once this frame and has no
        // effect.
        if (lifeTime <= 0)
        {
            GameManager.GetInstance().GetCurGameCtrl().RemoveEff(this);
        }
        lifeTime -= Time.deltaTime;
    }
}

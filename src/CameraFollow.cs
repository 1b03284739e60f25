/*
 * Keeps the camera at a fixed y and z offset from a target, copying its x, and plays a decaying
 * rotational shake on top. Both run in LateUpdate, follow first. They touch different properties,
 * position versus local rotation, so they do not fight. Start rescales the orthographic size once
 * for the screen's aspect.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float distanceY=1.05f;
    public float distanceZ=-1.734f;
    public Vector3 angleShake=new Vector3(0f, 0f, 0.5f);//晃动角度量
    public float cycleTime=0.1f;//一个摇摆的时间
    public int cycleCount=4;//摇几下
    public bool bothDir=true;//双向摇摆
    public bool fixShake=false;//固定摇摆
    public bool unscaleTime=false;//是否受Time.scale影响 true为不受影响
    public bool autoDisable = true;

    private bool isShake;
    private float currentTime;//当前时间
    private int curCycle;//当前次数
    private float newRatio = 1f;
    private static readonly float originRatio = 1.7778f;//当前游戏画幅设置为16:9
    private float outDisX = 4;
    private float realOutDisX = 4;

    private Vector3 curPositonShake;//每次震动过程中的角度变化值
    private Vector3 curAngleShake;//每次震动过程中的角度变化值
    private float curFovShake;//每次震动的变化值
    private Vector3 startPosition;//初始位置
    private Vector3 startAngles;//初始角度
    public float fCycleCount;

    private Transform myTransform;

    private void Start()
    {
        ResetSize();
    }
    private void Update()
    {
        
    }
    void LateUpdate()
    {
        if(target!=null)
            Follow();
        ShakeUpdate();
    }
    void ResetSize()
    {
        Camera SlaveCamera = gameObject.GetComponent<Camera>();
        newRatio = 1.0f * Screen.height / Screen.width;
        // Scales by the height-to-width ratio relative to the reference. A 1080x1920 screen leaves
        // the size unchanged, while 1080x2340 (ratio about 2.17) makes it about 22% larger.
        SlaveCamera.orthographicSize = SlaveCamera.orthographicSize * (newRatio / originRatio);
    }
    void Follow()
    {
        float posZ = distanceZ + target.position.z;    
        gameObject.transform.position = new Vector3(target.position.x, distanceY + target.position.y, posZ);
    }

    public void Shake()
    {
        if (isShake)
            return;
        currentTime = 0;
        curCycle = 0;
        curAngleShake = angleShake;
        myTransform = transform;
        startAngles = myTransform.localEulerAngles;

        if (fCycleCount > 0)
        {
            // A positive fCycleCount overrides cycleCount, rounded to the nearest whole count.
            cycleCount = Mathf.RoundToInt(fCycleCount);
        }

        isShake = true;
    }
    void ShakeUpdate()
    {
        if (!isShake)
            return;
        // Reached when a shake runs with cycleCount at or below curCycle, for example zero at
        // start. Disabling the component also stops Follow, and isShake stays true, so later Shake
        // calls are ignored.
        if (curCycle >= cycleCount)
        {
            if (autoDisable)
                enabled = false;
            return;
        }

        float dTime = unscaleTime ? Time.unscaledDeltaTime : Time.deltaTime;
        currentTime += dTime;
        // A loop rather than an if, so one long frame can pass several cycles.
        while (currentTime >= cycleTime)
        {
            currentTime -= cycleTime;
            curCycle++;
            if (curCycle >= cycleCount)
            {
                myTransform.localEulerAngles = startAngles;
                isShake = false;
                return;
            }
            if (!fixShake && angleShake != Vector3.zero)
            {
                // Amplitude decays linearly per finished cycle: with cycleCount 4 it is 3/4, 1/2,
                // then 1/4 of angleShake.
                curAngleShake = (cycleCount - curCycle) * angleShake / cycleCount;
            }
        }

        if (curCycle < cycleCount)
        {
            // With bothDir a full sine period fits in one cycle, swinging each way; otherwise half
            // a period, swinging one way only.
            float power = Mathf.Sin((bothDir ? 2 : 1) * Mathf.PI * currentTime / cycleTime);
            if (angleShake != Vector3.zero)
            {
                myTransform.localEulerAngles = startAngles + curAngleShake * power;
            }
        }
    }
    public int IsOutOfScreen(Transform tran)
    {
        float dis = tran.position.x - transform.position.x;
        if (dis >= realOutDisX)
            return 1;
        else if (dis <= -realOutDisX)
            return -1;
        return 0;
    }
};

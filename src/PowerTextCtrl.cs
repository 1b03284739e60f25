/*
 * Keeps a UI label with a power value and a nickname over this object. InitPower instantiates the
 * cached RES_UI_POWER_TXT prefab under the game panel and caches its parts. While the object's
 * renderer is visible, LateUpdate pins the label to its screen point. Once the renderer leaves the
 * view, isOutOfCam turns on and Update, through DoDetection, positions the label each frame from
 * where the line from the screen centre through the object crosses a screen edge line, hiding the
 * nickname until the object is visible again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerTextCtrl : MonoBehaviour
{
    private Transform root;
    private Camera mainCamera;
    /// <summary>
    /// Height-to-width ratio of a 16:9 portrait screen; ResetSize divides the real ratio by it, so
    /// 1080x1920 gives scaleY 1 and 1080x2340 gives about 1.22.
    /// </summary>
    static readonly float originRatio = 1.7778f;//参考游戏屏幕比率
    public Transform Root
    {
        // Resolved by hierarchy path on first read and cached; assigning a value bypasses the
        // lookup.
        get { if (root == null) { root = GameObject.Find("GameCanvas/GamePanel").transform; } return root; }
        set { root = value; }
    }
    public Camera MainCamera
    {
        // Not cached: while no camera is assigned, every read returns whatever Camera.main is at
        // that moment.
        get { if (mainCamera == null) { return Camera.main; } return mainCamera; }
        set { mainCamera = value; }
    }

    private RectTransform recTransform;
    public GameObject powerGO;
    private bool isInited;
    [Header("战斗力文字框")]
    public Text powerTxt;
    [Header("名字文字框")]
    public Text nickTxt;
    [Header("当前底框图片")]
    public Image powerImage;

    [Header("x轴偏移")]
    public float xOff;
    [Header("y轴偏移")]
    public float yOff;

    private float scaleY = 1f;//y偏移随分辨率变化

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isOutOfCam)
        {
            DoDetection();
        }
    }

    // 当改变分辨率时调用的函数
    private void ResetSize()
    {
        // The 1f factor forces float division, since int division of 2340 by 1080 gives 2; this
        // runs from InitPower, so scaleY reflects the screen size at initialisation.
        float screenRatio = 1f * Screen.height / Screen.width;
        scaleY = screenRatio / originRatio;
 
    }

    public  void InitPower( Sprite bg)
    {
        // GetRes returns null for a key not yet loaded, so the prefab must be cached in
        // ResouresManager before this runs.
        powerGO = Instantiate(ResouresManager.GetInstance().GetRes(ResCfg.RES_UI_POWER_TXT)) as GameObject;
        powerGO.transform.SetParent(Root);
        recTransform = powerGO.GetComponent<RectTransform>();
        powerImage = powerGO.GetComponent<Image>();
        powerImage.sprite = bg;
        // The prefab's child order matters: child 0 holds the power text and child 1 the nickname.
        powerTxt = powerGO.transform.GetChild(0).GetComponent<Text>();
        nickTxt  = powerGO.transform.GetChild(1).GetComponent<Text>();
        ResetSize();
        isInited = true;
    }

    private void UpdatePos()
    {
        if (powerGO != null)
        {
            // Screen point plus the offsets, with only the y offset scaled: yOff 100 at scaleY
            // 1.22 lifts the label by 122.
            Vector2 pos = MainCamera.WorldToScreenPoint(gameObject.transform.position);
            recTransform.position = pos + new Vector2(xOff, yOff * scaleY);
        }
    }

    public void RemovePower()
    {
        Destroy(powerGO);
    }

    public void RefreshPower(string power)
    {
        powerTxt.text = power;
    }

    public void SetNick(string nick)
    {
        nickTxt.text = nick;
    }

    private void LateUpdate()
    {
        if(isInited&& !isOutOfCam)
        UpdatePos();
    }

    public bool isOutOfCam = false;

    Coroutine showCoroutine;

    private void OnBecameVisible()
    {
        if (!isInited)
        {
            return;
        }
        Debug.Log("摄像机视野内");
        InterativeButtonCueClose();
        isOutOfCam = false;
    }

    private void OnBecameInvisible()
    {
        if (!isInited)
        {
            return;
        }
        Debug.Log("摄像机视野外");
        Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
        Point(pos);
        CalUVByMatrix(MakeMatrix(transform.position, MainCamera.transform.forward, MainCamera.transform.up, MainCamera.transform.right), MainCamera.transform.position);
        isOutOfCam = true;
    }

    /// <summary>
    /// tempV3 is the edge point from Point; targetV3 is the camera position seen from the object in
    /// the camera's axes, and its signs pick the side in InterativeButtonCue.
    /// </summary>
    private void DoDetection()
    {
        Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 tempV3 = Point(pos);
        Vector3 targetV3 = CalUVByMatrix(MakeMatrix(transform.position, MainCamera.transform.forward, MainCamera.transform.up, MainCamera.transform.right), MainCamera.transform.position);
        InterativeButtonCue(targetV3, tempV3);
        Debug.Log("刷新位置");
    }

    private IEnumerator Detection()
    {
        yield return new WaitForSeconds(0.5f);
        Vector2 pos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 tempV3 = Point(pos);
        Vector3 targetV3 = CalUVByMatrix(MakeMatrix(this.transform.position, MainCamera.transform.forward, MainCamera.transform.up, MainCamera.transform.right), MainCamera.transform.position);
        InterativeButtonCue(targetV3, tempV3);
        Debug.Log("刷新位置");
    }

    /// <summary>
    /// Columns hold the camera's right, up and forward as the x, y and z axes and the origin as
    /// translation, so the matrix maps that local frame into world space.
    /// </summary>
    private Matrix4x4 MakeMatrix(Vector3 origin, Vector3 forward, Vector3 up, Vector3 right)
    {
        Matrix4x4 matrix = new Matrix4x4();
        Vector4 vector4Origin = new Vector4(origin.x, origin.y, origin.z, 1f);
        Vector4 zAxis = new Vector4(forward.x, forward.y, forward.z, 0f);
        Vector4 yAxis = new Vector4(up.x, up.y, up.z, 0f);
        Vector4 xAxis = new Vector4(right.x, right.y, right.z, 0f);
        matrix.SetColumn(0, xAxis);
        matrix.SetColumn(1, yAxis);
        matrix.SetColumn(2, zAxis);
        matrix.SetColumn(3, vector4Origin);
        return matrix;
    }

    private Vector3 CalUVByMatrix(Matrix4x4 matrix, Vector3 target)
    {
        Vector4 vector4Target = new Vector4(target.x, target.y, target.z, 1f);
        // Inverting maps a world point into the local frame; for orthonormal axes this is each
        // axis dotted with target minus origin. For an object at the world origin, right (1,0,0)
        // and the camera at (3,0,-10), x is 3.
        matrix = matrix.inverse;
        return matrix * vector4Target;
    }

    private Vector3 Point(Vector2 _v2)
    {
        // Compares the slope from the screen centre with the half-screen ratio to choose the right
        // edge line x = width or the top edge line, with screen y carried in z. On 1080x1920,
        // (2000,1000) gives 36.5 > 0.5625, so the result is (1080,0,974.8); the lines are
        // unbounded, so points left of or below the centre come out mirrored.
        if (Mathf.Abs((_v2.x - Screen.width / 2) / (_v2.y - Screen.height / 2)) > Mathf.Abs((float)(Screen.width / 2) / (Screen.height / 2)))
        {
            GetIntersection(new Vector3(Screen.width / 2, 0, Screen.height / 2), new Vector3(_v2.x, 0, _v2.y), new Vector3(Screen.width, 0, 0), new Vector3(Screen.width, 0, Screen.height), out Vector3 vPos);
            return vPos;
        }
        GetIntersection(new Vector3(Screen.width / 2, 0, Screen.height / 2), new Vector3(_v2.x, 0, _v2.y), new Vector3(0, 0, Screen.height), new Vector3(Screen.width, 0, Screen.height), out Vector3 vPos2);
        return vPos2;
    }
    /**
    * 求直线AB和CD的交点
    * 返回值 参考C++->int GetIntersection(LineA& lineA,LineB& lineB,POINT  &contractPoint)
    */
    public static int GetIntersection(Vector3 oneA, Vector3 oneB, Vector3 twoC, Vector3 twoD, out Vector3 contractPoint)
    {
        oneA.y = 0; oneB.y = 0; twoC.y = 0; twoD.y = 0;
        // Every early return leaves contractPoint at zero and returns 0 for degenerate, parallel
        // or endpoint-sharing input; otherwise the result is 1 for a crossing within both
        // segments' bounds and -1 for one outside them.
        contractPoint = new Vector3(0, 0, 0);
        //处理AB和CD都是点的特殊情况
        if (Mathf.Abs(oneB.z - oneA.z) + Mathf.Abs(oneB.x - oneA.x) + Mathf.Abs(twoD.z - twoC.z) + Mathf.Abs(twoD.x - twoC.x) == 0)
        {
            if (twoC.x - oneA.x + (twoC.z - oneA.z) == 0)
            {
                Debug.Log("ABCD是同一个点！");
            }
            return 0;
        }
        //处理AB是一个点的情况
        if (Mathf.Abs(oneB.z - oneA.z) + Mathf.Abs(oneB.x - oneA.x) == 0)
        {
            return 0;
        }
        //处理CD是一个点的情况
        if (Mathf.Abs(twoD.z - twoC.z) + Mathf.Abs(twoD.x - twoC.x) == 0)
        {
            return 0;
        }
        //判断AB与CD是否平行。AB平行CD <==> 斜率相等。由于AB或CD可能与Y轴平行，所以采用以下方法判断
        if ((oneB.z - oneA.z) * (twoC.x - twoD.x) - (oneB.x - oneA.x) * (twoC.z - twoD.z) == 0)
        {
            return 0;
        }
        //判断线段AB和CD是否有共同端点。有共同端点时，直线相交，但线段不相交。由于已经判断了直线平行，因此不存在共线
        if (oneA == twoC || oneA == twoD || oneB == twoC || oneB == twoD)
        {
            return 0;
        }
        //以下为一般情况，根据教科书得到的公式。L代表直线，AB表示线段。L_AB、L_CD表示直线L中的分量与A、B、C、D无关
        // L_AB.x = B.x-A.x，L_CD.x = D.x-C.x，L_AB.z = B.z-A.z， L_CD.z = D.z-C.z
        // contractPoint.x = L_AB.x*L_CD.x*(C.z-A.z) - C.x*L_AB.x*L_CD.z + A.x*L_AB.z*L_CD.x) / (L_AB.z*L_CD.x - L_AB.x*L_CD.z)
        // contractPoint.z = L_AB.z*L_CD.z*(C.x-A.x) - C.z*L_AB.z*L_CD.x + A.z*L_AB.x*L_CD.z) / (L_AB.x*L_CD.z - L_AB.z*L_CD.x)
        contractPoint.x = ((oneB.x - oneA.x) * (twoC.x - twoD.x) * (twoC.z - oneA.z) - twoC.x * (oneB.x - oneA.x) * (twoC.z - twoD.z) 
            + oneA.x * (oneB.z - oneA.z) * (twoC.x - twoD.x)) 
            / ((oneB.z - oneA.z) * (twoC.x - twoD.x) - (oneB.x - oneA.x) * (twoC.z - twoD.z));

        contractPoint.z = ((oneB.z - oneA.z) * (twoC.z - twoD.z) * (twoC.x - oneA.x) - twoC.z * (oneB.z - oneA.z) * (twoC.x - twoD.x) 
            + oneA.z * (oneB.x - oneA.x) * (twoC.z - twoD.z))
            / ((oneB.x - oneA.x) * (twoC.z - twoD.z) - (oneB.z - oneA.z) * (twoC.x - twoD.x));
        // Bounding-box test: in the Point example, x 1080 and z 974.8 lie inside both ranges, so
        // it returns 1.
        if ((contractPoint.x - oneA.x) * (contractPoint.x - oneB.x) <= 0 && (contractPoint.x - twoC.x) * (contractPoint.x - twoD.x) <= 0
            && (contractPoint.z - oneA.z) * (contractPoint.z - oneB.z) <= 0 && (contractPoint.z - twoC.z) * (contractPoint.z - twoD.z) <= 0)
        {
            return 1;
        }
        return -1;
    }
    public enum Disstate
    {
        Left,
        Right,
        Up,
        Down,
    }

    private Disstate m_dis = Disstate.Left;
    /// <summary>
    /// 屏幕外UI
    /// </summary>
    public void InterativeButtonCue(Vector3 _targetV3, Vector3 _point)
    {
        // The larger of |x| and |y| chooses horizontal or vertical; x >= 0 means the camera lies
        // along its right axis from the object, so the object is on the left.
        if (Mathf.Abs(_targetV3.x) > Mathf.Abs(_targetV3.y))
        {
            if (_targetV3.x >= 0)
            {

                m_dis = Disstate.Left;
            }
            else
            {
                m_dis = Disstate.Right;
            }
        }
        else
        {
            if (_targetV3.y >= 0)
            {
                m_dis = Disstate.Up;
            }
            else
            {
                m_dis = Disstate.Down;
            }
        }
        
        if (powerGO!= null)
        {
            CueFun(powerGO, _point);
            nickTxt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 屏幕内UI
    /// </summary>
    public void InterativeButtonCueClose()
    {
            nickTxt.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    private void CueFun(GameObject _button, Vector3 _point)
    {
        int height = Screen.height / 2;
        int width = Screen.width / 2;
        int rectWidth = (int)_button.GetComponent<RectTransform>().rect.width / 2;
        switch (m_dis)
        {
            case Disstate.Left:
                // Left negates the y offset from the centre and takes minus half the point's x,
                // which undoes Point's right-edge mirror for objects left of the centre; Left and
                // Right x values are scaled by 750/Screen.width, about 0.694 on a 1080-wide
                // screen.
                _button.GetComponent<RectTransform>().localPosition = new Vector3((-_point.x / 2 + rectWidth) * (750f / Screen.width), -(_point.z - height), 0);
                break;
            case Disstate.Right:
                _button.GetComponent<RectTransform>().localPosition = new Vector3((_point.x / 2 - rectWidth) * (750f / Screen.width), (_point.z - height), 0);
                break;
            case Disstate.Down:
                _button.GetComponent<RectTransform>().localPosition = new Vector3(_point.x - width, _point.z / 2 - rectWidth, 0);
                break;
            case Disstate.Up:
                _button.GetComponent<RectTransform>().localPosition = new Vector3(-(_point.x - width), -_point.z / 2 + rectWidth, 0);
                break;
            default:
                break;
        }
    }
}

/*
 * Shows an on-screen tip for an object while it is outside the camera view. Init must run first:
 * it loads the tip prefab, parents an instance under the given root and sets isInited, which both
 * visibility callbacks check. When the object leaves view, Point pushes its screen position to a
 * screen edge. The camera's offset, in a frame built from the camera axes at the object, picks a
 * side, and CueFun places the tip. Coming back into view hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraOutTips : MonoBehaviour
{
    public enum Disstate
    {
        Left,
        Right,
        Up,
        Down
    }
    public GameObject iconTipsPrefab;
    public GameObject iconTips;
    GameObject m_camera;
    string m_objName;
    bool m_isButtonDis = false;
    bool isInited;
    Disstate m_dis;

    public Transform root;

    void Start()
    {
    }
    void Update()
    {
    }
    private void OnBecameVisible()
    {
        if (!isInited)
            return;
        Debug.Log("摄像机视野内");
        m_isButtonDis = false;
        m_objName = name;
        InterativeButtonCueClose(m_objName);
    }

    private void OnBecameInvisible()
    {
        if (!isInited)
            return;
        Debug.Log("摄像机视野外");
        Vector2 ScreenXY = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 point = Point(ScreenXY);

        // Columns are the camera's right, up and forward with the object as origin, so the inverse
        // gives the camera's position relative to the object in camera axes.
        Vector3 uv = CalUVByMatrix(MakeMatrix(transform.position, m_camera.transform.forward, m_camera.transform.up, m_camera.transform.right), m_camera.transform.position);

        m_objName = name;
        InterativeButtonCue(m_objName, uv, point);
        m_isButtonDis = true;
    }
    public void Init(Transform tipsRoot)
    {
        root = tipsRoot;
        m_camera = Camera.main.gameObject;
        iconTipsPrefab = Resources.Load<GameObject>("UI/iconTipsPrefab");
        iconTips = Instantiate<GameObject>(iconTipsPrefab);
        iconTips.transform.SetParent(root);
        isInited = true;
    }
    IEnumerator Detection()
    {
        yield return new WaitForSeconds(0.5f);
        Vector2 ScreenXY = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 point = Point(ScreenXY);

        Vector3 uv = CalUVByMatrix(MakeMatrix(transform.position, m_camera.transform.forward, m_camera.transform.up, m_camera.transform.right), m_camera.transform.position);

        m_objName = name;
        InterativeButtonCue(m_objName, uv, point);
    }
    Matrix4x4 MakeMatrix(Vector3 origin, Vector3 forward, Vector3 up, Vector3 right)
    {
        Matrix4x4 obj2World;
        obj2World = new Matrix4x4();
        Vector4 vor4Origin = new Vector4(origin.x, origin.y, origin.z, 1);
        Vector4 vor4Forword = new Vector4(forward.x, forward.y, forward.z, 0);
        Vector4 vor4Up = new Vector4(up.x, up.y, up.z, 0);
        Vector4 vor4Right = new Vector4(right.x, right.y, right.z, 0);
        obj2World.SetColumn(0, vor4Right);
        obj2World.SetColumn(1, vor4Up);
        obj2World.SetColumn(2, vor4Forword);
        obj2World.SetColumn(3, vor4Origin);
        return obj2World;
    }
    Vector3 CalUVByMatrix(Matrix4x4 matrix, Vector3 target)
    {
        Vector4 t = new Vector4(target.x, target.y, target.z, 1);
        matrix = matrix.inverse;
        return matrix * t;
    }
    Vector3 Point(Vector2 _v2)
    {
        // Compares the slope from screen center with the center-to-corner slope to choose a side
        // edge or a top/bottom edge; screen y goes into z. When the point is level with the center
        // the division gives infinity, so the side branch is taken.
        if (Mathf.Abs(((_v2.x - Screen.width / 2) / (_v2.y - Screen.height / 2))) >
            Mathf.Abs((float)(Screen.width / 2) / (Screen.height / 2)))
        {
            // Only the right and top edge lines are used. The point is computed before the range
            // test, so it comes back even when the hit lies off the edge segment. For a point left
            // of or below center, that is the real edge hit mirrored through the screen center.
            GetIntersection(new Vector3(Screen.width / 2, 0, Screen.height / 2), new Vector3(_v2.x, 0, _v2.y),
                     new Vector3(Screen.width, 0, 0), new Vector3(Screen.width, 0, Screen.height),
                     out Vector3 contarctPoint);
            return contarctPoint;
        }
        GetIntersection(new Vector3(Screen.width / 2, 0, Screen.height / 2), new Vector3(_v2.x, 0, _v2.y),
                     new Vector3(0, 0, Screen.height), new Vector3(Screen.width, 0, Screen.height),
                     out Vector3 contarctPoint2);
        return contarctPoint2;
    }
    /// <summary>
    /// 求出线段相交点
    /// ① 平行
    /// ② 重合（三点共线）
    /// ③ 有交点
    /// </summary>
    public static int GetIntersection(Vector3 oneA, Vector3 oneB, Vector3 twoC, Vector3 twoD, out Vector3 contractPoint)//输入线段（两点确定一条无限线段）
    {
        oneA.y = 0;//防止穿线段点输入
        oneB.y = 0;
        twoC.y = 0;
        twoD.y = 0;
        contractPoint = new Vector3(0, 0, 0);//初始化输出交点
        // Returns 0 for a zero-length segment, parallel lines or a shared endpoint, leaving
        // contractPoint at the origin. Returns 1 when the lines meet inside both segments and -1
        // when they meet outside.
        if (Mathf.Abs(oneB.z - oneA.z) + Mathf.Abs(oneB.x - oneA.x) +
            Mathf.Abs(twoD.z - twoC.z) + Mathf.Abs(twoD.x - twoC.x) == 0)//判断两线段是否点线段
        {
            if (twoC.x - oneA.x + (twoC.z - oneA.z) == 0)//判断是否同一点
            {
                Debug.Log("ABCD是同一个点！");
            }
            return 0;
        }
        if (Mathf.Abs(oneB.z - oneA.z) + Mathf.Abs(oneB.x - oneA.x) == 0)//判断第一条线段是否点线段
        {
            return 0;
        }
        if (Mathf.Abs(twoD.z - twoC.z) + Mathf.Abs(twoD.x - twoC.x) == 0)//判断第二条线段是否点线段
        {
            return 0;
        }
        if ((oneB.z - oneA.z) * (twoC.x - twoD.x) - (oneB.x - oneA.x) * (twoC.z - twoD.z) == 0)//判断线段是否平行 防止除数为0
        {
            return 0;
        }
        if (oneA == twoC || oneA == twoD || oneB == twoC || oneB == twoD)//判断端点重合
        {
            return 0;
        }
        // Example: A(0,0,0), B(2,0,2), C(0,0,2), D(2,0,0) give denominator -8, x = -8/-8 = 1 and z
        // = 8/8 = 1. (1,0,1) lies on both segments, so the result is 1.
        contractPoint.x = ((oneB.x - oneA.x) * (twoC.x - twoD.x) * (twoC.z - oneA.z) - twoC.x * (oneB.x - oneA.x) * (twoC.z - twoD.z) +
                    oneA.x * (oneB.z - oneA.z) * (twoC.x - twoD.x)) / ((oneB.z - oneA.z) * (twoC.x - twoD.x) - (oneB.x - oneA.x) * (twoC.z - twoD.z));//交点
        contractPoint.z = ((oneB.z - oneA.z) * (twoC.z - twoD.z) * (twoC.x - oneA.x) - twoC.z * (oneB.z - oneA.z) * (twoC.x - twoD.x) +
                    oneA.z * (oneB.x - oneA.x) * (twoC.z - twoD.z)) / ((oneB.x - oneA.x) * (twoC.z - twoD.z) - (oneB.z - oneA.z) * (twoC.x - twoD.x));
        if ((contractPoint.x - oneA.x) * (contractPoint.x - oneB.x) <= 0 &&
            (contractPoint.x - twoC.x) * (contractPoint.x - twoD.x) <= 0 &&
            (contractPoint.z - oneA.z) * (contractPoint.z - oneB.z) <= 0 &&
            (contractPoint.z - twoC.z) * (contractPoint.z - twoD.z) <= 0)//判断交点是否在两条有效线段中
        {
            return 1;
        }
        return -1;//交点不在定义范围
    }
    public void InterativeButtonCue(string _name, Vector3 _targetV3, Vector3 _point)
    {

        // The larger of |x| and |y| picks horizontal or vertical. Since uv is the camera's offset
        // from the object, x >= 0 puts the object left of the camera.
        if (Mathf.Abs(_targetV3.x) > Mathf.Abs(_targetV3.y))
        {
            if (_targetV3.x >= 0)
                m_dis = Disstate.Left; //右边
            else m_dis = Disstate.Right;
        }
        else
        {
            if (_targetV3.y >= 0)
                m_dis = Disstate.Up;
            else
                m_dis = Disstate.Down;
        }
        if (iconTips != null)
        {
            CueFun(iconTips, _point);
            iconTips.SetActive(true);
        }
    }
    public void InterativeButtonCueClose(string _name)
    {
        iconTips.SetActive(false);
    }
    void CueFun(GameObject _button, Vector3 _point)
    {
        int height = Screen.height / 2;
        int width = Screen.width / 2;
        // Half the tip's width, used to pull the tip inward from the edge.
        int rectWidth = (int)_button.GetComponent<RectTransform>().rect.width / 2;
        if (m_dis == Disstate.Left)
        {
            // Left and Right halve the edge point's x and rescale it by 750 over the screen width;
            // Up and Down use offsets from the half-screen values. localPosition is relative to
            // root, the tip's parent.
            _button.GetComponent<RectTransform>().localPosition = new Vector3((-_point.x / 2 + rectWidth) * (750f / Screen.width), -(_point.z - height), 0);
        }
        else if (m_dis == Disstate.Right)
        {
            _button.GetComponent<RectTransform>().localPosition = new Vector3((_point.x / 2 - rectWidth) * (750f / Screen.width), _point.z - height, 0);
        }

        else if (m_dis == Disstate.Up)
        {
            _button.GetComponent<RectTransform>().localPosition = new Vector3(-(_point.x - width), -_point.z / 2 + rectWidth, 0);
        }
        else if (m_dis == Disstate.Down)
        {
            _button.GetComponent<RectTransform>().localPosition = new Vector3(_point.x - width, _point.z / 2 - rectWidth, 0);
        }
    }
}

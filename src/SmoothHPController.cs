/*
 * Health bar kept over this object in screen space. InitHp instantiates the cached prefab for
 * resId under the game panel, hidden, and takes its first child's Image as the fill. ShowHp
 * displays the bar for five seconds, and each call restarts the countdown. LateUpdate counts down,
 * hides the bar when time runs out, and keeps it on the object's screen point. RefreshHp sets the
 * fill, which Image clamps to 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmoothHPController : MonoBehaviour
{

    private Transform root;
    static readonly float originRatio = 1.7778f;//参考游戏屏幕比率
    public Transform Root
    {
        get { if (root == null) { root = GameObject.Find("GameCanvas/GamePanel").transform; } return root; }
        set { root = value; }
    }
    private Camera mainCamera;
    public Camera MainCamera
    {
        get { if (mainCamera == null) { return Camera.main; } return mainCamera; }
        set { mainCamera = value; }
    }

    private RectTransform recTransform;
    public GameObject hpGO;
    private bool isInited;
    [Header("当前血量图片")]
    public Image curHpImage;

    [Header("x轴偏移")]
    public float xOff;
    [Header("y轴偏移")]
    public float yOff;

    /// <summary>
    /// Height-to-width ratio over 1.7778: 1080x2340 gives 2.1667 / 1.7778, about 1.22.
    /// </summary>
    private float scaleY = 1f;//y偏移随分辨率变化

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }
    // 当改变分辨率时调用的函数
    private void ResetSize()
    {
        float screenRatio = 1f * Screen.height / Screen.width;
        scaleY = screenRatio / originRatio;
    }

    public void InitHp(string resId)
    {
        // GetRes returns null for an uncached key, so the prefab must be loaded through
        // ResouresManager first.
        hpGO = Instantiate(ResouresManager.GetInstance().GetRes(resId)) as GameObject;
        hpGO.transform.SetParent(Root);
        curHpImage = hpGO.transform.GetChild(0).GetComponent<Image>();
        recTransform = hpGO.GetComponent<RectTransform>();
        hpGO.SetActive(false);
        ResetSize();
        isInited = true;
    }

    private void UpdatePos()
    {
        if (hpGO != null)
        {
            Vector2 pos = MainCamera.WorldToScreenPoint(gameObject.transform.position);
            recTransform.position = pos + new Vector2(xOff, yOff * scaleY);
        }

    }

    public void ShowHp()
    {
        isShow = true;
        timeCount = 5;
        hpGO.SetActive(true);
    }

    float timeCount;
    bool isShow = false;
    private void LateUpdate()
    {
        if (isInited)
        {
            if (isShow)
            {
                timeCount -= Time.deltaTime;
                if (timeCount <= 0)
                {
                    isShow = false;
                    hpGO.SetActive(false);
                }
            }

            // Runs even while the bar is hidden, so it is already in place when ShowHp activates
            // it.
            UpdatePos();
        }
       
    }

    public void RefreshHp(float fillAmount)
    {
        curHpImage.fillAmount = fillAmount;
 
    }

    public void RemoveHp()
    {
        Destroy(hpGO);
    }

}

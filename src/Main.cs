/*
 * Startup object kept across scene loads: Start loads saved user data, parses
 * Resources/Json/config into JsonManager, and creates the UMCtrler and CSJCtrler controllers, so
 * code using them must run after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    private static Main instance;
    public UMCtrler umCtrl;
    public IADCtrler adCtrl;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        DataManager.GetInstance().LoadData();
        TextAsset jsonTxt = Resources.Load<TextAsset>("Json/config");
        JsonManager.GetInstance().InitJson(jsonTxt);
        umCtrl = new UMCtrler();
        adCtrl = new CSJCtrler();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static Main GetInstance()
    {
        if (instance == null)
        {
            // Found by the scene object name "Main" on first access and cached.
            instance = GameObject.Find("Main").GetComponent<Main>();
        }
        return instance;
    }

    public void ChangeScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}

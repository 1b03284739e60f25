/*
 * Start screen: the start button stores the typed name, or "Player" when the field is empty, saves
 * the user data, then loads the game scene and starts a match from a one-shot sceneLoaded handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartViewCtrl : MonoBehaviour
{
    public InputField nameInput;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnStartBtnClick()
    {
        DataManager.GetInstance().user.nickName = nameInput.text==""?"Player": nameInput.text;
        DataManager.GetInstance().SaveData();
        SceneManager.sceneLoaded += LoadCallBack;
        Main.GetInstance().ChangeScene("Scenes/Game_2");
    }

    public void LoadCallBack(Scene scene, LoadSceneMode sceneType)
    {
        GameManager.GetInstance().EnterNormalGame();
        SceneManager.sceneLoaded -= LoadCallBack;
    }


}

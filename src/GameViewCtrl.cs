/*
 * In-game UI controller: it hides the guide three seconds after start and shows the end panel with
 * a ranking. Restart requests a VideoSkipable ad, and the ad's callback reloads the game scene
 * whatever the result. The sceneLoaded handler is added just before the load and removes itself
 * after starting the new match, so it runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameViewCtrl : MonoBehaviour
{
    public GameObject endPanel;
    public GameObject joystick;
    public GameObject guide;
    public GameObject rankItem;
    public Transform rankRoot;
    // Start is called before the first frame update
    void Start()
    {
       
        StartCoroutine("HideGuide");
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnRestartBtnClick()
    {
        Main.GetInstance().adCtrl.ShowAd(ADType.VideoSkipable, "", FullScreenCallBack, FullScreenShowCallBack);
    }

    private void FullScreenCallBack(ADResult result)
    {
        SceneManager.sceneLoaded += LoadCallBack;
        Main.GetInstance().ChangeScene("Scenes/Game_2");
    }

    private void FullScreenShowCallBack()
    {
    }

    public void LoadCallBack(Scene scene, LoadSceneMode sceneType)
    {
        GameManager.GetInstance().EnterNormalGame();
        SceneManager.sceneLoaded -= LoadCallBack;
    }

    public void ShowEndPanel()
    {
        RefreshRank();
        endPanel.SetActive(true);
        joystick.SetActive(false);
    }

    public void RefreshRank()
    {
        List<string> rankList = GameManager.GetInstance().GetCurGameCtrl().rankList;
        // The player's nickname is appended to the controller's own list, so it sits last and the
        // reversed index below draws it first.
        rankList.Add(DataManager.GetInstance().user.nickName);
        for (int i = 0; i < rankList.Count; i++)
        {
            GameObject go = Instantiate(rankItem);
            go.transform.SetParent(rankRoot);
            // With nine names plus the player, the count is 10, so i = 0 gets rank 0 and the
            // player's name.
            go.GetComponent<RankItem>().SetItem(10 - rankList.Count + i, rankList[rankList.Count-1-i]);
        }
    }

    IEnumerator HideGuide()
    {
        yield return new WaitForSeconds(3);
        guide.SetActive(false);
    }
}

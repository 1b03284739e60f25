/*
 * Lazily created singleton that starts a match: EnterNormalGame builds a new "GameCtrl" object
 * with a BaseGameCtrl, initialises it, and keeps it for GetCurGameCtrl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager 
{
    private static GameManager instance;
    private BaseGameCtrl curGameCtrl;
    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    public void EnterNormalGame()
    {
        curGameCtrl = new GameObject("GameCtrl").AddComponent<BaseGameCtrl>();
        curGameCtrl.Init();
    }
    public BaseGameCtrl GetCurGameCtrl()
    {
        return curGameCtrl;
    }
}

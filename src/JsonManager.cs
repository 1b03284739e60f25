/*
 * Lazily created singleton holding the game config parsed from a JSON TextAsset; InitJson must run
 * before GetRandNicks reads the config.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonManager
{
    private static JsonManager instance;
    public GameConfigData gameConfig;
    public static JsonManager GetInstance()
    {
        if (instance == null)
        {
            instance = new JsonManager();
        }
        return instance;
    }

    public void InitJson(TextAsset config)
    {
        gameConfig = JsonUtility.FromJson<GameConfigData>(config.text);
    }

    public List<string> GetRandNicks()
    {
        List<string> res = new List<string>();
        // Draws indices from 0 to 999 and skips repeats until nine distinct nicknames are
        // collected.
        while (res.Count < 9)
        {
            int rand = UnityEngine.Random.Range(0, 1000);
            string nick = gameConfig.nick[rand].nickName;
            if (!res.Contains(nick))
            {
                res.Add(nick);
            }
        }
        return res;
    }
  

}

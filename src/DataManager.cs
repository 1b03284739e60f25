/*
 * Lazily created singleton holding the player's UserData, saved as JSON under the PlayerPrefs key
 * "UserData" and read back from that key.
 */
using UnityEngine;

public class DataManager
{
    private static DataManager instance;
    public UserData user = new UserData();

    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }

    public void SaveData()
    {
        string str = JsonUtility.ToJson(user);
        PlayerPrefs.SetString("UserData", str);
    }

    public void LoadData()
    {
        // With no saved key, user keeps its current value, which is a fresh UserData on first
        // start.
        if (PlayerPrefs.HasKey("UserData"))
        {
            string str = PlayerPrefs.GetString("UserData");
            Debug.Log("UserData:" + str);
            user = JsonUtility.FromJson<UserData>(str);
        }
    }
}

/*
 * Asset cache kept across scene loads: LoadResAsync loads Resources paths as GameObjects one at a
 * time in a coroutine, stores each loaded asset under its path, and reports successes and failures
 * through a single callback at the end. GetRes then serves cached assets by path, and RemoveRes
 * evicts one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResouresManager : MonoBehaviour
{
    public Dictionary<string, UnityEngine.Object> resAssetDic = new Dictionary<string, UnityEngine.Object>();
    private static ResouresManager instance;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static ResouresManager GetInstance()
    {
        if (instance == null)
        {
            // Created on first access as a new GameObject; Start, which runs before its first
            // Update rather than inside AddComponent, marks it DontDestroyOnLoad.
            instance =new GameObject("ResouresManager").AddComponent<ResouresManager>();
        }
        return instance;
    }

    private void AddRes(string key, UnityEngine.Object res)
    {
        if (!resAssetDic.ContainsKey(key))
        {
            resAssetDic.Add(key, res);
        }
    }

    public void RemoveRes(string key)
    {
        if (resAssetDic.ContainsKey(key))
        {
            // The cache holds prefabs, which UnloadAsset refuses: the cache lets go of the prefab,
            // and the assets that nothing uses any more are freed.
            resAssetDic.Remove(key);
            Resources.UnloadUnusedAssets();
        }
    }

    public UnityEngine.Object GetRes(string key)
    {
        UnityEngine.Object res;
        if (!resAssetDic.TryGetValue(key, out res))
        {
            // A missing key yields null rather than an exception.
            return null;
        }
        return res;
    }


    public void LoadResAsync(List<string> paths,Action<ResLoadResult> callBack)
    {
        // An empty list returns at once, and the callback is never invoked.
        if (paths.Count <= 0)
        {
            Debug.Log("res arr is null");
            return;
        }
        StartCoroutine(DoLoadResAsync(paths, callBack));
    }

    IEnumerator DoLoadResAsync(List<string> paths, Action<ResLoadResult> callBack)
    {
        ResLoadResult res = new ResLoadResult();
        res.total = paths.Count;
        for (int i = 0; i < paths.Count; i++)
        {
            // An already cached path waits one frame and counts as neither success nor failure;
            // with three paths and one cached, total is 3 but succss holds 2 on success.
            if(resAssetDic.ContainsKey(paths[i]))
            {
                yield return 0;
                continue;
            }
            // Loaded as GameObject, so a path with no GameObject asset ends with a null asset and
            // lands in fail.
            ResourceRequest resRequest = Resources.LoadAsync<GameObject>(paths[i]);
            yield return resRequest;
            if (resRequest.isDone&& resRequest.asset!=null)
            {
                res.succss.Add(paths[i]);
                resAssetDic.Add(paths[i], resRequest.asset);
                Debug.Log("加载成功:" + paths[i] + ",asset:" + resAssetDic[paths[i]]);
            }
            else
            {
                res.fail.Add(paths[i]);
            }
        }
        // Invoked once, after every path has been tried.
        callBack(res);
    }
}

/// <summary>
/// Outcome of one LoadResAsync call; total is the number of requested paths.
/// </summary>
public class ResLoadResult
{
    public int total;
    public List<string> succss = new List<string>();
    public List<string> fail = new List<string>();

    public bool IsLoadSuccess(string key)
    {
        if(succss.Contains(key))
        {
            return true;
        }
        return false;
    }

}

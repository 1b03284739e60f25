/*
 * Lazily created singleton that lives on its own GameObject across scene loads. Each frame it
 * passes Time.deltaTime to every registered Timer's UpdateTimer, in list order, skipping null
 * entries. CreateTimer builds and registers a timer; RemoveTimer drops one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    private static TimerManager instance;
    private List<Timer> timerList = new List<Timer>();

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        for (int i = 0; i < timerList.Count; i++)
        {
            var timer = timerList[i];
            if (timer != null)
            {
                timer.UpdateTimer(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// 获取计时器单例
    /// </summary>
    public static TimerManager GetInstance()
    {
        // Unity's null check is also true after the GameObject is destroyed, so a new manager is
        // created then.
        if (instance == null)
        {
            instance = new GameObject("TimerManager").AddComponent<TimerManager>();
        }

        return instance;
    }

    /// <summary>
    /// 创建一个计时器
    /// </summary>
    public Timer CreateTimer(float time, TimerEventHander hander = null, bool loop = false)
    {
        Timer timer = new Timer(time, loop);
        if (hander != null)
        {
            timer.tickEvent += hander;
        }

        if (!timerList.Contains(timer))
        {
            timerList.Add(timer);
        }
        return timer;
    }

    /// <summary>
    /// 移除一个计时器
    /// </summary>
    public void RemoveTimer(Timer timer)
    {
        if (timerList.Contains(timer))
        {
            timerList.Remove(timer);
        }
    }
}

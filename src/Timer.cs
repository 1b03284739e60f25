/// <summary>
/// 计时器回调
/// </summary>
public delegate void TimerEventHander();

/// <summary>
/// Counts only once started, and raises tickEvent each time `time` seconds have passed. A looping
/// timer goes on; a one-shot timer stops after its tick.
/// </summary>
public class Timer
{
    public event TimerEventHander tickEvent;
    private float time;
    private bool loop;
    private bool isRunning;
    private float timeCount;

    public Timer(float time, bool loop)
    {
        this.time = time;
        this.loop = loop;
    }

    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTimer()
    {
        timeCount = 0;
        isRunning = true;
    }

    public void UpdateTimer(float deltaTime)
    {
        if (!isRunning)
        {
            return;
        }
        timeCount += deltaTime;
        while (isRunning && timeCount >= time)
        {
            timeCount -= time;
            isRunning = loop;
            if (tickEvent != null)
            {
                tickEvent();
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Forwards joystick callbacks to subscribers. Nothing is raised when there are no listeners.
/// </summary>
public class PlayerInputCtrl : MonoBehaviour
{
    public delegate void MoveDelegate(Vector2 dir);
    public event MoveDelegate moveEvent;

    public delegate void MoveEndDelegate();
    public event MoveEndDelegate moveEndEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //遥感方向
    public void OnJoystickMove(Vector2 dir)
    {
        // Null check, because raising an event with no subscribers would throw.
        if(moveEvent!=null)
        {
            moveEvent(dir);
        }
    }

    //遥感结束
    public void OnJoystickMoveEnd()
    {
        if (moveEndEvent != null)
        {
            moveEndEvent();
        }
    }
}

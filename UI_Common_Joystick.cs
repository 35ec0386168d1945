/*
 * Wraps a joystick: shows or hides this object with its children, switches the joystick on or off,
 * and installs callbacks for move start, holding and move end.
 */
using UnityEngine;

public class UI_Common_Joystick : MonoBehaviour {

    public MyJoystick myJoystick;
    private void Start()
    {
    }
	public void Show()
	{
        this.gameObject.SetActiveRecursively(true);
	}
	
	
	public void EnableJoystick () 
	{
        myJoystick.EnableJoystick();
	}
	
	
	public void DisableJoystick () 
	{
        myJoystick.DisableJoystick();
	}
    public void SetJoystickStart(MyJoystick.JoystickEventHandler start)
    {
        // Each setter assigns rather than adds, so it replaces any handler set earlier.
        myJoystick.On_JoystickMoveStart = start;
    }

	public void SetJoystickHolding (MyJoystick.JoystickEventHandler hold ) 
	{
        myJoystick.On_JoystickHolding = hold;
	}
	
	public void SetJoystickEnd ( MyJoystick.JoystickEventHandler end ) 
	{
        myJoystick.On_JoystickMoveEnd = end;
	}

    public void Hide()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    
}

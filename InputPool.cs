/*
 * Static flags shared between the touch UI, which sets them, and game code, which reads and resets
 * them. Nothing here polls the device itself.
 */
using UnityEngine;

public class InputPool
{
    public static bool IsTouchRockBegin = false;
    public static bool IsTouchingRock = false;
    public static bool isTouchRockEnd = false;                        
    
    public static Vector2 RockPreTouchingPos = Vector2.zero;
    public static Vector2 RockTouchingPos = Vector2.zero;

    public static RockerState rockerState = RockerState.NoTouching;

    public static bool buttonShootClicked = false;
    public static bool buttonShootPressing = false; 
    
    public static bool buttonOnHorse = false;
    public static bool buttonHorseSprint = false;
    
    public static bool HasTouchedScreen = false;
    public static bool buttonBulletsReload = false;

    public static bool IsTouchBegin = false;
    public static bool IsTouchScreen = false;
    public static bool IsTouchEnd = false;
    public static Vector2 TouchScreenPos = Vector2.zero;
    
	public static void MyUpdate(GameCtrl gameCtrl)
	{
		// One-shot request: the flag is cleared right after ReloadBullets runs, so one press
		// triggers one reload.
		if (buttonBulletsReload)
        {
			gameCtrl.ReloadBullets();
            buttonBulletsReload = false;
        }     		
	}
	
	public static void ClearShootButton()
	{
		buttonShootClicked=false;
		buttonShootPressing=false;
	}
	
	public static void ClearRockButton()
	{
		IsTouchRockBegin=false;
		IsTouchingRock=false;
        isTouchRockEnd = false;
	}
	
	
	public static void ClearHorseButtons()
	{
		buttonOnHorse = false;
		buttonHorseSprint = false;
	}
	
	public static void ClearDartScreen()
	{
		IsTouchBegin=false;
        IsTouchScreen=false;
        IsTouchEnd=false;
	}
	
	
	
	/// <summary>
	/// Resets the rocker, screen, shoot and horse flags. rockerState, the stored positions,
	/// HasTouchedScreen and the reload request keep their values.
	/// </summary>
	public static void ClearAll()
	{
		ClearRockButton();
		ClearDartScreen();
		ClearShootButton();
		ClearHorseButtons();
	}
}

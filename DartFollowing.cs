/*
 * Moves a dart through a touch throw. InitDart must run first: it sets the camera and plane
 * distances and enters FollowingTouch, where Update keeps the dart under the touch on the start
 * plane and samples the swipe. On release, EndDart checks the samples with GetLastShootPos and
 * either launches a ballistic flight from CalculateVelocity or returns to Idle, messaging the
 * controlled player either way.
 */
using UnityEngine;
using System.Collections.Generic;

public class DartFollowing : MonoBehaviour {
	public DartRotate dartRotate;
	private DartState currentState;
	public float FollowFingerSpeed= 50f;
	private float zStart2Cam;
	private float zEnd2Cam;
	private Camera cam;
	//飞镖初始化
	private float StartXAngle = 306f;
	private float ReachXAngle = 270f;
	private Quaternion ReachRotation = Quaternion.Euler( new Vector3(0,0,0) );//旋转角度
	private Vector3 zStartPos = new Vector3(0,0,-2.5f);//投掷起点
	private Vector3 zEndPos = new Vector3(0,0,-3.963933f);//投掷终点
	//用于校正辐度
	private float yCorrect = 0.08f;
	private float xCorrect = 0.003f;
	private float MoveXZSpeed = 6f;
	private float RoatateSpeed = 50f;
	private List<Vector2> listTouchPos = new List<Vector2>();
	private float sampleBetweenTime = 0.1f;
	private FlexibleTimeRegulator timeRegulator = new FlexibleTimeRegulator();
	private Vector3 targetPos = Vector3.zero;//飞镖目标位置
	private float T;//运动时间
	private float currentTime; //运动时刻
	private float g = 9.8f;//重力加速度
	private Vector3 XZvel = Vector3.zero;//XZ方向速度
	private Vector3 XZstart = Vector3.zero;//XZ方向起点
	private float Yvel;//Y方向的初速度
	private float Ystart;//Y方向的起始位置
	void Update()
	{
		switch(currentState)
		{
		case DartState.Idle:
			break;
		case DartState.FollowingTouch:
			if (!InputPool.IsTouchEnd)
			{
				transform.position = GetTouchPosStart( InputPool.TouchScreenPos );
				if (timeRegulator.IsTimeEnd())
				{
					timeRegulator.ReEnableRegulator();
					// Samples are spaced by the regulator period of sampleBetweenTime, and
					// GetLastShootPos relies on that spacing for its x speed.
					listTouchPos.Add( MathfVec.ScreenPosCM(InputPool.TouchScreenPos) );
				}
			}
			else
			{
				EndDart(InputPool.TouchScreenPos);
			}
			break;
		case DartState.FlyingToTarget:
			transform.rotation = Quaternion.Slerp( transform.rotation, ReachRotation,  RoatateSpeed * Time.deltaTime);
			currentTime += Time.deltaTime;
			// Position is evaluated from elapsed time rather than accumulated, so it stays on the
			// computed arc at any frame rate; the final step snaps exactly to targetPos.
			Vector3 newPos = XZstart + XZvel*currentTime;
			newPos.y = Ystart  + Yvel*currentTime - g*currentTime*currentTime /2 ;
			transform.position = newPos;
			if( currentTime >= T)
			{
				transform.rotation = ReachRotation;
				transform.position = targetPos;
				SetCurrentState( DartState.Idle );
				dartRotate.EndRoate();
				DartPosCtrl.GetInstance().SetShadowEnable( DartCtrl.currentScoreIndex+1,transform.position);
			}
			break;
		}
	}

	public void InitDart(Vector2 touchPos,Camera targetCam)
	{
		cam = targetCam;
		// These are z-only distances from the camera to the start and end planes, which
		// ScreenToWorldPoint takes as depth.
		zStart2Cam = Mathf.Abs( zStartPos.z - this.cam.transform.position.z );
		zEnd2Cam = Mathf.Abs( zEndPos.z - this.cam.transform.position.z );
		transform.rotation = Quaternion.Euler( new Vector3( StartXAngle,0,0) );
		transform.position = GetTouchPosStart( touchPos );
		dartRotate.Init();
		listTouchPos.Clear();
		listTouchPos.Add( MathfVec.ScreenPosCM(touchPos) );
		timeRegulator.ResetPeriodTime( sampleBetweenTime );
		SetCurrentState( DartState.FollowingTouch );
	}
	public void EndDart(Vector2 touchPos)
	{
		listTouchPos.Add( MathfVec.ScreenPosCM(touchPos) );
		if( GetLastShootPos(ref targetPos,touchPos) )
		{
			CalculateVelocity( transform.position,targetPos );
			ReachRotation = Quaternion.Euler(new Vector3(ReachXAngle,0,0));
			dartRotate.StartRotate();
			SetCurrentState( DartState.FlyingToTarget );
			DartCtrl.SetCurrentTarget( targetPos );
			MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_pCtrlPlayer.ID(),FSMMessageType.MyCtrl_DartFlying);
		}
		else
		{
			SetCurrentState( DartState.Idle );
			MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_pCtrlPlayer.ID(),FSMMessageType.MyCtrl_DartShootFailed);
		}
	}

	/// <summary>
	/// XZ motion is a straight line at MoveXZSpeed, which fixes the flight time T; Yvel is then
	/// chosen so Ystart + Yvel*T - g*T*T/2 equals the target height at T. For example, a horizontal
	/// run of 1.5 gives T = 0.25 s.
	/// </summary>
	private void CalculateVelocity(Vector3 From,Vector3 To)
	{
		currentTime = 0;
		Ystart = From.y;
		float Yend = To.y;
		From.y = 0;
		XZstart = From;
		To.y = 0;
		T = (To-From).magnitude/MoveXZSpeed;
		XZvel = MoveXZSpeed * (To-From).normalized;
		Yvel = (Yend - Ystart + g*T*T/2)/T;
	}

	public void SetCurrentState(DartState state)
	{
		// Setting the current state again does nothing.
		if(currentState == state)
			return;
		currentState = state;
	}

	// 转化成投掷起点三维坐标
	private Vector3 GetTouchPosStart(Vector3 touchPos)
	{
		// Uses the camera distance as depth, then forces z to the exact plane value.
		touchPos.z = zStart2Cam;
		touchPos = cam.ScreenToWorldPoint(touchPos);
		touchPos.z = zStartPos.z;
		return touchPos;
	}

	// 转化成投掷超界终点坐标
	private Vector3 GetTouchPosEnd(Vector3 touchPos)
	{
		touchPos.z = zEnd2Cam;
		touchPos = cam.ScreenToWorldPoint(touchPos);
		touchPos.z = zEndPos.z;
		return touchPos;
	}

	/// <summary>
	/// Fails with fewer than two samples or a falling swipe: with two samples any drop in y fails,
	/// and with more samples the throw fails only when each of the last two steps fell. The target
	/// is the release point on the end plane, raised by yCorrect.
	/// </summary>
	private bool GetLastShootPos(ref Vector3 targetPos,Vector2 ScreenPixes)
	{
		if( listTouchPos.Count < 2)
		{
			return false;
		}

		Vector3 posEnd = GetTouchPosEnd(ScreenPixes);
		targetPos = posEnd;
		targetPos.y += yCorrect;
		//判断终点Y坐标依次增大
		if(listTouchPos.Count== 2)
		{
			if(listTouchPos[1].y < listTouchPos[0].y)
			{
				return false;
			}
		}
		else if(listTouchPos[listTouchPos.Count-1].y + float.Epsilon < listTouchPos[listTouchPos.Count-2].y)
		{
			if(listTouchPos[ listTouchPos.Count-2 ].y + float.Epsilon < listTouchPos[ listTouchPos.Count-3].y)
			{
				return false;
			}
		}

		float speedX = 0;
		// This is the mean x speed over all samples. For example, x rising by 3 over 4 samples
		// gives 3/(0.1*3) = 10, which shifts the target x by -0.03.
		speedX = (listTouchPos[listTouchPos.Count-1].x - listTouchPos[0].x)/(sampleBetweenTime*(listTouchPos.Count-1));
		targetPos.x += -speedX*xCorrect;
		return true;

	}
}

/*
 * Shows the mini-map camera's render texture and turns the player arrow at its centre:
 * SetPlayerInfo stores the player and a correction rotation, Show stores the texture and camera,
 * and Update combines them each frame.
 */
using UnityEngine;

//小地图的地图部分：显示渲染贴图，记录玩家和地图方向的校正
public class UI_MiniMap_MapCtrl : MonoBehaviour
{
	public UITexture mapTexture;
	public GameObject objectPlayerArrow;

	Transform playerTrans;
	Quaternion playerCorrectQuaternion = Quaternion.identity;
	Transform miniCameraTrans;

	void Awake()
	{
		if(mapTexture == null) mapTexture = UIBuild.Child<UITexture>(transform, "MiniMap_Texture");
		if(objectPlayerArrow == null) objectPlayerArrow = UIBuild.Child(transform, "MiniMap_PlayerArrow");
	}

	public void Show(MiniMapUIParam param)
	{
		gameObject.SetActiveRecursively(true);
		// A null param keeps the previous texture and camera.
		if(param != null){
			mapTexture.mainTexture = param.renderTexture;
			miniCameraTrans = param.miniCameraTrans;
		}
	}

	public void SetPlayerInfo(Transform _playerTrans, Quaternion correctQuaternion)
	{
		playerTrans = _playerTrans;
		playerCorrectQuaternion = correctQuaternion;
	}

	public Transform GetPlayerTrans()
	{
		return playerTrans;
	}

	public Quaternion GetPlayerCorrectQuaternion()
	{
		return playerCorrectQuaternion;
	}

	//小地图中间玩家的箭头朝向
	void Update()
	{
		if(playerTrans != null){
			// The arrow's z turn is the camera's z angle minus the corrected yaw: camera 0 and yaw
			// 90 give -90. Without a camera the angle is taken as 0.
			Quaternion dest = playerTrans.rotation * playerCorrectQuaternion;
			float cameraAngle = (miniCameraTrans != null) ? miniCameraTrans.localEulerAngles.z : 0f;
			objectPlayerArrow.transform.localRotation = Quaternion.Euler(0f, 0f, cameraAngle - dest.eulerAngles.y);
		}
	}
}

/*
 * Only a point list is kept. CreateEdge replaces it with the given points flattened to originPos.y
 * and shows the object, even for a null path. ClearEdge empties the list but leaves the object
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

//地图上画出的路径：一串折线点（地图坐标）
public class PathLine : MonoBehaviour
{
	List<Vector3> points = new List<Vector3>();

	//originPos: 路径所在的高度和原点；path: 路径的各个点
	public void CreateEdge(Vector3 originPos, Vector3[] path)
	{
		points.Clear();
		if(path != null){
			for(int i = 0; i < path.Length; i++){
				Vector3 p = path[i];
				p.y = originPos.y;
				points.Add(p);
			}
		}
		gameObject.active = true;
	}

	public void ClearEdge()
	{
		points.Clear();
	}
}

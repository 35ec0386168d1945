using UnityEngine;
using System.Collections.Generic;

//地图上画出的路径：一串折线点（地图坐标）
public class PathLine : MonoBehaviour
{
	public float lineWidth = 2f;

	List<Vector3> points = new List<Vector3>();
	Vector3 origin;

	//originPos: 路径所在的高度和原点；path: 路径的各个点
	public void CreateEdge(Vector3 originPos, Vector3[] path)
	{
		origin = originPos;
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

	public List<Vector3> GetPoints()
	{
		return points;
	}

	public bool HasPath()
	{
		return points.Count > 1;
	}

	//路径总长度
	public float GetLength()
	{
		float length = 0f;
		for(int i = 1; i < points.Count; i++){
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		return length;
	}
}

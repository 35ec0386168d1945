/*
 * Builds a flat fan mesh, with a centre vertex plus one rim vertex per length and n triangles
 * around the centre, and puts it on this object's MeshFilter, adding one if absent. Each build
 * first destroys the mesh from the previous build.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 枪械属性的五边形：第i个顶点在 360/n*i 度方向上，离中心 lengths[i]
/// </summary>
public class TestMeshCreator : MonoBehaviour
{
	public float radius = 1f;

	Mesh m_dMesh = null;

	public void GengerateMesh(List<float> lengths)
	{
		DestroyMesh();
		int n = lengths.Count;
		Vector3[] vertices = new Vector3[n + 1];
		int[] triangles = new int[n * 3];
		vertices[0] = Vector3.zero;
		for (int i = 0; i < n; i++)
		{
			float angle = Mathf.PI * 2f * i / n;
			vertices[i + 1] = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0f) * (radius * lengths[i]);
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			// The modulo wraps the last triangle back to the first rim vertex, e.g. n = 5, i = 4
			// gives 0, 5, 1.
			triangles[i * 3 + 2] = (i + 1) % n + 1;
		}
		m_dMesh = new Mesh();
		m_dMesh.vertices = vertices;
		m_dMesh.triangles = triangles;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		filter.mesh = m_dMesh;
	}

	public void DestroyMesh()
	{
		if (m_dMesh != null)
		{
			Destroy(m_dMesh);
			m_dMesh = null;
		}
	}
}

using System;
using UnityEngine;

[Serializable]
public class PrimitiveHelpers
{
	/// <summary>
	/// A one-unit quad in the x-y plane drawn with the material. The offset moves the vertices from
	/// the object's pivot: (0, -0.5, 0) hangs the quad below its pivot, (0.5, 0, 0) runs it along +x.
	/// </summary>
	public static GameObject CreateQuad(Material material, Vector3 offset)
	{
		GameObject quad = new GameObject("Quad");
		MeshFilter meshFilter = quad.AddComponent(typeof(MeshFilter)) as MeshFilter;
		Mesh mesh = meshFilter.mesh;
		Vector3[] vertices = new Vector3[]
		{
			new Vector3(0.5f, 0.5f, 0) + offset,
			new Vector3(-0.5f, 0.5f, 0) + offset,
			new Vector3(0.5f, -0.5f, 0) + offset,
			new Vector3(-0.5f, -0.5f, 0) + offset
		};
		mesh.vertices = vertices;
		mesh.uv = new Vector2[] { new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, 0) };
		MeshRenderer meshRenderer = quad.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		meshRenderer.material = material;
		return quad;
	}
}

/*
 * On Start, gives every vertex of the attached MeshFilter's mesh the single colour vertexColors.
 */
using UnityEngine;

public class VertexColorer : MonoBehaviour {

	public Color32 vertexColors;
	public MeshFilter mesh;
	
	void Start () {
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];

        for (int i = 0; i < vertices.Length; i++)
            colors[i] = vertexColors;

        mesh.colors = colors;
	}
}

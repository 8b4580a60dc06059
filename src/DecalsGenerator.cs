using UnityEngine;

/// <summary>
/// Builds, in this object's MeshFilter, a flat quad a little above each vertex whose colour alpha
/// is 1, the decal flag that IslandGenerator.Init sets.
/// </summary>
public class DecalsGenerator : MonoBehaviour {

    public float size = 1f;

    private float lift = 0.05f;

    public void GenerateOnMesh(Mesh source) {
        Vector3[] points = source.vertices;
        Color[] flags = source.colors;
        int count = 0;
        for (int i = 0; i < flags.Length; i++) {
            if (flags[i].a == 1)
                count++;
        }

        Vector3[] vertices = new Vector3[count * 4];
        Vector2[] uv = new Vector2[count * 4];
        int[] triangles = new int[count * 6];
        // Corners (0,0), (0,1), (1,1), (1,0); both triangles face up.
        Vector2[] corners = { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        int[] quad = { 0, 1, 2, 0, 2, 3 };
        int v = 0, t = 0;
        for (int i = 0; i < flags.Length; i++) {
            if (flags[i].a != 1)
                continue;
            for (int k = 0; k < 6; k++)
                triangles[t++] = v + quad[k];
            for (int k = 0; k < 4; k++) {
                Vector2 c = corners[k];
                vertices[v] = new Vector3(points[i].x + (c.x - 0.5f) * size, points[i].y + lift, points[i].z + (c.y - 0.5f) * size);
                uv[v++] = c;
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        GetComponent<MeshFilter>().mesh = mesh;
    }
}

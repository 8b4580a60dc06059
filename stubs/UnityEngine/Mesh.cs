// A plain stand-in for the Unity engine, not the engine: meshes, textures, rendering state. Nothing
// is drawn, and Camera, Ray, RaycastHit and Physics only let the scripts compile.
using System.Collections.Generic;

namespace UnityEngine
{
    // Each array is copied on get and on set, as in Unity.
    public class Mesh : Object
    {
        private Vector3[] meshVertices, meshNormals;
        private Color[] meshColors;
        private Vector2[] meshUv;
        private int[] meshTriangles;
        private Vector4[] meshTangents;

        public Mesh()
        {
            Clear();
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = (Vector3[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])meshColors.Clone(); }
            set { meshColors = (Color[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])meshTriangles.Clone(); }
            // Indices are not checked against the vertex count; Unity rejects a triangles array
            // that points past the vertices.
            set { meshTriangles = (int[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])meshTangents.Clone(); }
            set { meshTangents = (Vector4[])value.Clone(); }
        }

        public int vertexCount
        {
            get { return meshVertices.Length; }
        }

        public void Clear()
        {
            meshVertices = meshNormals = new Vector3[0];
            meshColors = new Color[0];
            meshUv = new Vector2[0];
            meshTriangles = new int[0];
            meshTangents = new Vector4[0];
        }

        // A vertex's normal is the normalised sum of its triangles' Cross(b - a, c - a).
        public void RecalculateNormals()
        {
            Vector3[] sum = new Vector3[meshVertices.Length];
            for (int i = 0; i + 2 < meshTriangles.Length; i += 3)
            {
                Vector3 a = meshVertices[meshTriangles[i]];
                Vector3 n = Vector3.Cross(meshVertices[meshTriangles[i + 1]] - a, meshVertices[meshTriangles[i + 2]] - a);
                for (int k = 0; k < 3; k++)
                    sum[meshTriangles[i + k]] += n;
            }
            for (int i = 0; i < sum.Length; i++)
                sum[i] = sum[i].normalized;
            meshNormals = sum;
        }

        // Nothing here reads bounds or triangle order.
        public void RecalculateBounds()
        {
        }

        public void OptimizeIndexBuffers()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class Texture2D : Object
    {
        public int width, height;
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[x + y * width] = color;
        }

        // Bilinear between texel centres, clamped at the edges; u and v run from 0 to 1.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)System.Math.Floor(x), y0 = (int)System.Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color c = new Color(0, 0, 0, 0);
            for (int i = 0; i < 4; i++)
            {
                int px = System.Math.Clamp(x0 + i % 2, 0, width - 1);
                int py = System.Math.Clamp(y0 + i / 2, 0, height - 1);
                float w = (i % 2 == 1 ? fx : 1 - fx) * (i / 2 == 1 ? fy : 1 - fy);
                Color p = pixels[px + py * width];
                c.r += p.r * w;
                c.g += p.g * w;
                c.b += p.b * w;
                c.a += p.a * w;
            }
            return c;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color)
        {
            colors[name] = color;
        }

        public Color GetColor(string name)
        {
            Color color;
            colors.TryGetValue(name, out color);
            return color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Each Renderer has one Material that is handed out as is; Unity's material property makes
        /// an instance copy of the shared material on first access.
        /// </summary>
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public float characterSize = 1;
        public int fontSize;
        public string text;
    }

    public class Camera : Component
    {
        /// <summary>
        /// This stays null, where Unity gives the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main;

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray();
        }
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // This never hits anything, where Unity tests the ray against the scene's colliders.
            return false;
        }
    }
}

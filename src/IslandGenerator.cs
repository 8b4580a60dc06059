/*
 * Turns a heightmap texture into a terrain mesh. Init samples each pixel into a staggered vertex
 * grid and packs terrain flags into vertex colors. It then triangulates the grid and passes the
 * arrays to UpdateMesh, which builds the Mesh with normals and tangents. The Set methods and
 * GenerateRockOnSlopes then edit the shared colors array and reassign it to the mesh, so they need
 * Init to have run. Init reads hmap, so SetHMap or the inspector must supply it first.
 */
using UnityEngine;
                                                          
public class IslandGenerator : MonoBehaviour {
	
	public bool createTangent=false, useCollider=false;		
	
    public Texture2D hmap;
	public int	skip = 0;
    private Vector3[] vertices;
    private Color[] colors;
    private Vector2[] uv;
	private int[] triangles;
	private int vertX, vertZ;
    private Mesh mesh;
	public GameObject decals;

    private float size_X = 5f;
    /// <summary>
    /// About 4.33: the height of an equilateral triangle with side size_X, so rows spaced this far
    /// apart and shifted half a cell form equilateral triangles.
    /// </summary>
    private float size_Z = 5f * Mathf.Sqrt(3) / 2f;

    public float scale = 1f;

    private float displacement = 0.15f;

    public float rockOnSlope = 0.95f;

    public string saveName = "Island_1";

    private float border = 150f;

    void Awake() {
    }

    public void SetHMap(Texture2D t) {
        hmap = t;
    } 

    /// <summary>
    /// pos holds grid coordinates (x, z) and is flattened as x + z * vertX. Reassigning mesh.colors
    /// pushes the edited array to the mesh.
    /// </summary>
    public void SetRock(Vector2 pos) {
        colors[(int)pos.x + (int)pos.y * vertX].b = 1;
        mesh.colors = colors;
    }

    public void SetRoad(Vector2 pos) {
        colors[(int)pos.x + (int)pos.y * vertX].g = 1;
        mesh.colors = colors;
    }

    /// <summary>
    /// Red takes half of pos.z, so pos.z = 1 gives r = 0.5.
    /// </summary>
    public void SetShadow(Vector3 pos) {
        colors[(int)pos.x + (int)pos.y * vertX].r = pos.z /2f;
        mesh.colors = colors;
    }

    /// <summary>
    /// Reads normals from the last RecalculateNormals. A normal with y below 0.95 tilts more than
    /// about 18 degrees. Each such vertex is also reported to the parent object, so a parent
    /// transform must exist.
    /// </summary>
    public void GenerateRockOnSlopes() {
        Vector3[] ns = mesh.normals;

        for (int x = 0; x < vertX; x++) {
            for (int z = 0; z < vertZ; z++) {
                int id = x + z * vertX;

                if (ns[id].y < rockOnSlope) {
                    colors[id].b = 1;
                    colors[id].r = 0.5f;
                    gameObject.transform.parent.gameObject.SendMessage("SetGroundRock", new Vector2 (x, z));
                }
            }
        }

        mesh.colors = colors;

    }

    public void Init() {
        displacement = 0.25f;

        // skip drops that many columns and rows from the far sides. Sampling still divides by the
        // full texture size, so the dropped pixels are simply never read.
        vertX = hmap.width - skip;
        vertZ = hmap.height - skip;
        vertices = new Vector3[vertX * vertZ];
        colors = new Color[vertX * vertZ];
        uv = new Vector2[vertX * vertZ];
        // Sized above the real need; only the first sTr entries are kept after triangulation.
        triangles = new int[vertX * vertZ * 6 + (vertX-1)*6];
        for (int x = 0; x < vertX; x++) {
            for (int z = 0; z < vertZ; z++) {
                float h = 0;
                float disX = Random.Range(-displacement, displacement);
                float disZ = Random.Range(-displacement, displacement);
                Color pc = hmap.GetPixelBilinear((x *1f) / (hmap.width *1f), (z * 1f) / (hmap.height * 1f));

                // Red channel: 0.22 when green lies in (0.3, 0.7), otherwise 0.5.
                float c = pc.g > 0.3 && pc.g < 0.7  ? 0.22f : 0.5f ;// snow > 0.3 stone(dirt) < 0.7
                float road = pc.b > 0.3 ?  1f : 0f;
                float rock = pc.g > 0.8 ?  1f : 0f;

                // Edge vertices and flat non-rock points with red above 0.1 get no jitter.
                if ((pc.r > 0.1 && rock == 0) || x == 0 || z == 0 || x == vertX - 1 || z == vertZ -1 ) {
                    disX = 0;
                    disZ = 0;
                }
                h = pc.r * scale;
                // Each row shifts half a cell: x=1, z=2 gives (2+2)*0.5*5 = 10 before jitter.
                // Jitter on both axes is scaled by size_X.
                float vx = (2f * x + z)*0.5f* size_X + disX * size_X;
                float vz = z * size_Z + disZ*size_X;

                //BORDER-----------------------
                if (x == 0 && z == vertZ - 1)
                    vx += border / 2;
                if (x == vertX - 1 && z == 0)
                    vx -= border / 2;
                if (x == vertX - 1 && z == vertZ - 1)
                    vx-= border / 2;

                // Outer rows and columns are pushed 150 units outward, and the far edges are
                // raised by 1. The corner tweaks above combine with this: corner (0, vertZ-1) gets
                // +75 then -150, a net -75 in x.
                if (x == 0)
                    vx -= border;
                if (x == vertX - 1) {
                    vx += border;
                    h += 1;
                }
                if (z == 0)
                    vz -= border;
                if (z == vertZ - 1) {
                    vz += border;
                    h += 1;
                }
                vertices[x + z * vertX] = new Vector3(vx, h, vz);

                // A two-vertex band along every edge uses the 0.5 color and alpha 0.
                if (x < 2 || z < 2 || x > vertX-3 || z > vertZ-3) {
                    c = 0.5f;
                }

                // The integer Random.Range(0, 3) yields 0, 1 or 2. Integer division by 2 maps
                // these to 0, 0, 1, so alpha is 1 for about a third of interior vertices.
                float crD = UnityEngine.Random.Range(0, 3)/2;
                if (x < 2 || z < 2 || x > vertX - 3 || z > vertZ - 3) {
                    crD = 0;
                }
                colors[x + z * vertX] = new Color(c, road, rock, crD);


                // UVs follow world x/z offset by the grid's middle (vertX/2 is integer division).
                // Dividing by 10 repeats the texture every 10 units.
                float u = vx;
                u -= vertX / 2 * size_X;
                float v = vz;
                v -= vertZ / 2 * size_Z;
                uv[x + z * vertX] = new Vector2(u / 10f, v / 10f);
            }
        }
        int sTr = 0;
        // Interior rows 1 to vertZ-2 each emit two triangles per cell using the row above (xu) and
        // the lower-right neighbor (xdr). Row 1 adds one triangle reaching row 0, and row vertZ-2
        // adds one reaching the top row, so the staggered edges are covered.
        for (int x = 0; x < vertX-1; x++) {
            for (int z = 1; z < vertZ-1; z++) {
                int xr = x + z * vertX+1;
                int xd = x + z * vertX;               
                int xu = x + z * vertX + vertX;
                int xdr = x + z * vertX - vertX +1;
                int xur = x + z * vertX + vertX +1;

                
                triangles[sTr] = xd;
                triangles[sTr+1] = xu;
                triangles[sTr+2] = xr;
                sTr += 3;
                triangles[sTr] = xd;
                triangles[sTr + 1] = xr;
                triangles[sTr + 2] = xdr;
                sTr += 3;

                if (z == 1) {
                    triangles[sTr] = xd - vertX;
                    triangles[sTr + 1] = xd;
                    triangles[sTr + 2] = xdr;
                    sTr += 3;
                } else if (z == vertZ-2) {
                    triangles[sTr] = xr;
                    triangles[sTr + 1] = xu;
                    triangles[sTr + 2] = xur;
                    sTr += 3;
                }
            }
        }
        // Copies the used part so the mesh gets no trailing zero indices.
        int[] t = triangles;
        triangles = new int[sTr];
        for (int tr = 0; tr < sTr; tr++) {
            triangles[tr] = t[tr];
        }
        // Must run before the collider and decals steps, which both read the mesh field.
        UpdateMesh();       

        if(useCollider)    
            UpdateMeshCollider();

        if (decals) {
            decals.GetComponent<DecalsGenerator>().GenerateOnMesh(mesh);
        }
    }

    public void UpdateMesh() {
        MeshFilter mesh_filter = GetComponent<MeshFilter>();
        if (mesh_filter == null) {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        // A fresh Mesh is created on every call, and the mesh field is pointed at it.
        mesh_filter.mesh = new Mesh();
        mesh = mesh_filter.sharedMesh;
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uv;
        mesh.triangles = triangles;

        // Normals must exist before CreateTangent, which reads theMesh.normals.
        mesh.RecalculateNormals();
        CreateTangent(mesh);

        mesh.RecalculateBounds();
        mesh.OptimizeIndexBuffers();

    }

    void UpdateMeshCollider() {
        MeshCollider meshCollider = GetComponent<MeshCollider>();
        if (meshCollider == null) {
            Debug.LogError("MeshCollider not found!");
            return;
        }

        meshCollider.sharedMesh = mesh;

    }

    void CastRay(float changeH, bool change) {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, 100)) {
            hitInfo.point -= transform.position;
        }
    }

    /// <summary>
    /// For each triangle, solves how position changes along U and V. r is the inverse of the
    /// UV-space determinant, and sdir and tdir are summed into every corner vertex.
    /// </summary>
    private void CreateTangent(Mesh theMesh) {
        int vertexCount = theMesh.vertexCount;
        Vector3[] vertices = theMesh.vertices;
        Vector3[] normals = theMesh.normals;
        Vector2[] texcoords = theMesh.uv;
        int[] triangles = theMesh.triangles;
        int triangleCount = triangles.Length / 3;
        Vector4[] tangents = new Vector4[vertexCount];
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];
        int tri = 0;
        for (int i = 0; i < triangleCount; i++) {
            int i1 = triangles[tri];
            int i2 = triangles[tri + 1];
            int i3 = triangles[tri + 2];
            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];
            Vector2 w1 = texcoords[i1];
            Vector2 w2 = texcoords[i2];
            Vector2 w3 = texcoords[i3];
            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;
            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;
            float r = (1f / ((s1*t2) - (s2*t1)));
            Vector3 sdir = (new Vector3(((t2*x1) - (t1*x2)), ((t2*y1) - (t1*y2)), ((t2*z1) - (t1*z2))) * r);
            Vector3 tdir = (new Vector3(((s1*x2) - (s2*x1)), ((s1*y2) - (s2*y1)), ((s1*z2) - (s2*z1))) * r);
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;
            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
            tri += 3;
        }
        for (int i = 0; i < vertexCount; i++) {
            Vector3 norm = normals[i];
            Vector3 tngt = tan1[i];
            // Makes the summed tangent perpendicular to the normal. w records handedness: -1 when
            // normal×tangent points against the summed V direction.
            Vector3.OrthoNormalize(ref norm, ref tngt);
            tangents[i].x = tngt.x;
            tangents[i].y = tngt.y;
            tangents[i].z = tngt.z;
            tangents[i].w = (Vector3.Dot(Vector3.Cross(norm, tngt), tan2[i]) < 0f) ? -1 : 1;
        }
        theMesh.tangents = tangents;
    }
}

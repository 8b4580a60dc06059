/*
 * Checks IslandGenerator against small one-colour height maps. The tests cover the vertex count,
 * heights and colour channels that Init builds, triangle winding, the stone border and its decal
 * quads, the errors logged when no MeshFilter or MeshCollider is present, painting through
 * SetRock, SetRoad and SetShadow, and slope rock reported to the parent. Each test builds fresh
 * objects through Island and fills map pixels before Init. It then reads the results from mesh
 * copies, with vertex indices running x + z * row width.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Collects the positions passed to SetGroundRock; the method is private, but Component.Call also
/// looks up non-public methods, so messages still reach it.
/// </summary>
public class RockReceiver : MonoBehaviour
{
    public List<Vector2> rocks = new List<Vector2>();

    void SetGroundRock(Vector2 pos)
    {
        rocks.Add(pos);
    }
}

public class IslandTests
{
    // An island under a parent, with a MeshFilter and a MeshCollider, on a map of one colour.
    static IslandGenerator Island(int w, int h, Color c)
    {
        GameObject parent = new GameObject("world");
        parent.AddComponent<RockReceiver>();
        GameObject go = new GameObject("island");
        go.transform.parent = parent.transform;
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshCollider>();
        IslandGenerator island = go.AddComponent<IslandGenerator>();
        island.useCollider = true;
        // A new Texture2D starts with all channels at 0, and the loop below fills it with c; tests
        // change single pixels afterwards through island.hmap.
        island.SetHMap(new Texture2D(w, h));
        for (int x = 0; x < w; x++)
            for (int z = 0; z < h; z++)
                island.hmap.SetPixel(x, z, c);
        return island;
    }

    static Mesh MeshOf(IslandGenerator island)
    {
        return island.GetComponent<MeshFilter>().mesh;
    }

    [Fact]
    public void InitBuildsTheMeshFromTheMap()
    {
        // Red 0.5 everywhere, road (blue) on the left half, rock (green 0.9) on the right.
        IslandGenerator island = Island(10, 8, new Color(0.5f, 0, 1, 1));
        for (int x = 5; x < 10; x++)
            for (int z = 0; z < 8; z++)
                island.hmap.SetPixel(x, z, new Color(0.5f, 0.9f, 0, 1));
        island.scale = 2;
        island.skip = 1;
        island.Init();

        Mesh mesh = MeshOf(island);
        // The 10 by 8 map at skip 1 is expected to give 9 by 7 vertices.
        Assert.Equal(9 * 7, mesh.vertexCount);
        Assert.Same(mesh, island.GetComponent<MeshCollider>().sharedMesh);
        Vector3[] v = mesh.vertices;
        // Red 0.5 at scale 2 gives height 1 over the road half; the vertex at x 8, over the rock
        // half, expects 2 although its red is also 0.5.
        Assert.Equal(1f, v[3 + 3 * 9].y, 4);
        Assert.Equal(2f, v[8 + 3 * 9].y, 4);
        // A road pixel gives the channel that SetRoad writes, a rock pixel that of SetRock.
        Color road = mesh.colors[2 + 3 * 9], rock = mesh.colors[7 + 3 * 9];
        // Red carries over at 0.5, and the channel of the other kind stays 0.
        Assert.Equal(new Vector3(0.5f, 1, 0), new Vector3(road.r, road.g, road.b));
        Assert.Equal(new Vector3(0.5f, 0, 1), new Vector3(rock.r, rock.g, rock.b));
    }

    [Fact]
    public void FlatMapGivesTwoTrianglesACellAllFacingUp()
    {
        IslandGenerator island = Island(5, 4, new Color(0, 0, 0, 1));
        island.Init();

        Vector3[] v = MeshOf(island).vertices;
        int[] t = MeshOf(island).triangles;
        // A 5 by 4 map has 4 by 3 cells, and two triangles of three indices per cell give 72.
        Assert.Equal(2 * 4 * 3 * 3, t.Length);
        // A positive y in this cross product is the winding that DecalsGenerator's quads use,
        // whose normals come out pointing up.
        for (int i = 0; i < t.Length; i += 3)
            Assert.True(Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).y > 0);
    }

    [Fact]
    public void StoneAndDecalsFollowTheRings()
    {
        // Green 0.5 everywhere makes the whole 20 by 20 map stone.
        IslandGenerator island = Island(20, 20, new Color(0, 0.5f, 0, 1));
        island.decals = new GameObject("decals");
        MeshFilter quads = island.decals.AddComponent<MeshFilter>();
        island.decals.AddComponent<DecalsGenerator>();
        island.Init();

        Color[] c = MeshOf(island).colors;
        int flagged = 0;
        for (int i = 0; i < c.Length; i++)
        {
            // i % 20 is x and i / 20 is z; the inner block leaves a border two vertices wide, with
            // 256 of the 400 vertices inside.
            bool inner = i % 20 >= 2 && i % 20 < 18 && i / 20 >= 2 && i / 20 < 18;
            Assert.Equal(inner ? 0.22f : 0.5f, c[i].r);
            Assert.True(inner || c[i].a == 0);
            flagged += (int)c[i].a;
        }
        // The test fixes only a range for the number of flags, not an exact count.
        Assert.InRange(flagged, 50, 120);
        // Each flagged vertex must give one quad, with four vertices and six indices.
        Assert.Equal(flagged * 4, quads.mesh.vertexCount);
        Assert.Equal(flagged * 6, quads.mesh.triangles.Length);
        // Both triangles of a flat quad face up, so the first vertex's normal has y 1.
        Assert.Equal(1f, quads.mesh.normals[0].y, 4);
    }

    [Fact]
    public void WithoutMeshFilterOrColliderAnErrorIsLogged()
    {
        // Debug.LogError writes to Console.Error, so the test captures that writer here and
        // restores the old one before asserting.
        TextWriter old = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        IslandGenerator bare = new GameObject("bare").AddComponent<IslandGenerator>();
        bare.useCollider = true;
        bare.SetHMap(new Texture2D(4, 4));
        bare.Init();
        System.Console.SetError(old);
        Assert.Contains("MeshFilter not found!", log.ToString());
        Assert.Contains("MeshCollider not found!", log.ToString());
    }

    [Fact]
    public void PaintingShowsInTheMeshAtOnce()
    {
        IslandGenerator island = Island(6, 6, new Color(0, 0, 0, 1));
        island.Init();
        island.SetRock(new Vector2(1, 2));
        island.SetRoad(new Vector2(3, 2));
        // The third component here shows up as red 0.75 on vertex (3, 4) in the checks below.
        island.SetShadow(new Vector3(3, 4, 1.5f));

        Color[] c = MeshOf(island).colors;
        // With index x + z * 6, SetRock wrote blue at (1, 2) and SetRoad wrote green at (3, 2).
        Assert.Equal(1f, c[1 + 2 * 6].b);
        Assert.Equal(1f, c[3 + 2 * 6].g);
        Assert.Equal(0.75f, c[3 + 4 * 6].r);
    }

    [Fact]
    public void SteepVerticesBecomeRockAndAreReported()
    {
        // A ridge in red at column 3, steep at scale 20.
        IslandGenerator island = Island(8, 8, new Color(0, 0, 0, 1));
        for (int z = 0; z < 8; z++)
            island.hmap.SetPixel(3, z, new Color(1, 0, 0, 1));
        // As red 0.5 at scale 2 gave height 1 above, red 1 here raises the ridge to 20 over flat
        // ground at 0, which tips the normals of the vertices beside it.
        island.scale = 20;
        island.Init();
        island.GenerateRockOnSlopes();

        Vector3[] n = MeshOf(island).normals;
        Color[] c = MeshOf(island).colors;
        List<Vector2> rocks = island.transform.parent.GetComponent<RockReceiver>().rocks;
        Assert.NotEmpty(rocks);
        for (int i = 0; i < n.Length; i++)
        {
            // A vertex is steep when its normal y is below rockOnSlope; each steep vertex must be
            // reported by its (x, z) and get blue 1 and red 0.5, and each other vertex blue 0.
            bool steep = n[i].y < island.rockOnSlope;
            Assert.Equal(steep, rocks.Contains(new Vector2(i % 8, i / 8)));
            Assert.Equal(steep ? 1 : 0, c[i].b);
            Assert.True(!steep || c[i].r == 0.5f);
        }
    }
}

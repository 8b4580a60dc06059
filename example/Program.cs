/*
 * Runs the island and menu scripts end to end on the UnityEngine classes here. It builds a 24 by
 * 20 height map and an island with decals, paints the island's vertex colours and counts them,
 * then drives the fade and show/hide click, the pulse and blink effects, the setup components and
 * wheel zoom, and prints numbered lines of results. Time moves only through Frames, so each check
 * reads state after a known number of 0.1 s frames. The object list, Time and Input are static and
 * stay set from one section to the next.
 */
using System;
using UnityEngine;

// Plays the host's part: builds the objects a scene would hold, runs frames through the Unity
// stand-in, sends what the rest of the game sends, and prints what each job did.
public static class Program
{
    /// <summary>
    /// Each call advances count frames of 0.1 s real time, so Frames(2) is the 0.2 s step that the
    /// click loop prints.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(0.1f);
    }

    /// <summary>
    /// The casts to int drop anything below 1, so a vertex counts only where its channel is full:
    /// green 0.9 adds nothing to road, and a decal alpha of 1 adds one.
    /// </summary>
    static string Count(Color[] colors)
    {
        int road = 0, rock = 0, decal = 0;
        foreach (Color c in colors)
        {
            road += (int)c.g;
            rock += (int)c.b;
            decal += (int)c.a;
        }
        return "road " + road + ", rock " + rock + ", decal " + decal;
    }

    public static void Main()
    {
        // A hill in red, a road in blue, rock (green 0.9) and stone (green 0.5).
        Texture2D map = new Texture2D(24, 20);
        // Red falls from 1 at (12, 10) by squared distance over 60, so (16, 10) gets 1 - 16/60 ≈
        // 0.73 and anything farther than about 7.7 pixels gets 0; green 0.9 covers x > 16, green
        // 0.5 the rest of z > 14, and blue marks columns 6 and 7.
        for (int x = 0; x < 24; x++)
            for (int z = 0; z < 20; z++)
                map.SetPixel(x, z, new Color(Math.Max(0, 1 - ((x - 12) * (x - 12) + (z - 10) * (z - 10)) / 60f), x > 16 ? 0.9f : z > 14 ? 0.5f : 0, x == 6 || x == 7 ? 1 : 0, 1));
        GameObject world = new GameObject("World");
        GameObject decals = new GameObject("Decals");
        // DecalsGenerator.GenerateOnMesh writes its quads into the MeshFilter on its own object,
        // so they land here.
        MeshFilter quads = decals.AddComponent<MeshFilter>();
        decals.AddComponent<DecalsGenerator>();
        GameObject islandObject = new GameObject("Island");
        islandObject.transform.parent = world.transform;
        MeshFilter filter = islandObject.AddComponent<MeshFilter>();
        MeshCollider collider = islandObject.AddComponent<MeshCollider>();
        IslandGenerator island = islandObject.AddComponent<IslandGenerator>();
        island.useCollider = true;
        island.scale = 8;
        island.decals = decals;
        island.SetHMap(map);
        island.Init();
        // Three indices make one triangle, hence the division.
        Console.WriteLine("1. island: " + filter.mesh.vertexCount + " vertices, " + filter.mesh.triangles.Length / 3 + " triangles; " + Count(filter.mesh.colors));
        // == on two Mesh references compares identity, so True means both components hold the same
        // Mesh object.
        Console.WriteLine("2. collider holds the island mesh: " + (collider.sharedMesh == filter.mesh));
        // DecalsGenerator writes four vertices for each flagged vertex, so dividing by 4 gives the
        // number of quads.
        Console.WriteLine("3. decals: " + quads.mesh.vertexCount / 4 + " quads");
        island.SetRock(new Vector2(3, 3));
        island.SetRoad(new Vector2(4, 3));
        island.SetShadow(new Vector3(5, 3, 0.4f));
        Color[] colors = filter.mesh.colors;
        // Vertex indices run x + z * 24, so these read the vertices at x 3, 4 and 5 on row z 3
        // that the calls above painted; colors is fetched once because each get returns a copy.
        Console.WriteLine("4. painted: blue " + colors[3 + 3 * 24].b + ", green " + colors[4 + 3 * 24].g + ", red " + colors[5 + 3 * 24].r);
        island.GenerateRockOnSlopes();
        Console.WriteLine("5. rock on slopes: " + Count(filter.mesh.colors));

        GameObject overlay = new GameObject("Fade");
        Material fade = overlay.AddComponent<Renderer>().material;
        // MUI_Fade.Awake runs inside AddComponent and stores this overlay as the static instance
        // that Out and In change; its Update reads the Renderer added just before.
        overlay.AddComponent<MUI_Fade>();
        GameObject menu = new GameObject("Menu"), options = new GameObject("Options");
        // Options starts hidden and menu shown, so the printed activeSelf values show which way
        // the click moved each one.
        options.SetActive(false);
        MUI_click_ShowHideObjects click = new GameObject("Button").AddComponent<MUI_click_ShowHideObjects>();
        click.fadeTime = 0.5f;
        click.objectToShow = new GameObject[] { options };
        click.objectToHide = new GameObject[] { menu };
        // SendMessage reaches a method named Click on the button's components through reflection,
        // even a private one.
        click.gameObject.SendMessage("Click");
        // Samples at 0.2, 0.4, 0.6 and 0.8 s after the click, against a fadeTime of 0.5, so the
        // last two samples fall after it; alpha is the value that MUI_Fade.Update keeps between 0
        // and 1.
        for (int i = 1; i <= 4; i++)
        {
            Frames(2);
            Console.WriteLine("6. click, " + i * 0.2f + " s: menu " + menu.activeSelf + ", options " + options.activeSelf + ", fade alpha " + fade.GetColor("_Color").a.ToString("0.0"));
        }

        GameObject icon = new GameObject("Icon");
        Renderer iconRenderer = icon.AddComponent<Renderer>();
        // The curve goes from 1 to 1.5 at 0.5 and back to 1 at 1; evaluated linearly, a time of
        // 0.25 gives 1.25.
        icon.AddComponent<MUI_effect_Pulse>().scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.5f), new Keyframe(1, 1));
        string pulse = "7. pulse scale every 0.4 s:", blink = "8. blink for 1.2 s, every 0.2 s:";
        // Eight samples of four frames each cover 3.2 s, 0.4 s apart.
        for (int i = 0; i < 8; i++)
        {
            Frames(4);
            pulse += " " + icon.transform.localScale.x.ToString("0.00");
        }
        icon.SendMessage("StopPulse");
        // The float reaches the handler as its single argument; the eight two-frame samples below
        // span 1.6 s, past the 1.2 s given.
        icon.SendMessage("StartBlinkTime", 1.2f);
        for (int i = 0; i < 8; i++)
        {
            Frames(2);
            blink += iconRenderer.enabled ? " on" : " off";
        }
        Console.WriteLine(pulse + "\n" + blink);

        GameObject label = new GameObject("Label");
        label.transform.parent = new GameObject("Panel").transform;
        label.transform.parent.localScale = new Vector3(2, 1, 1);
        Material font = label.AddComponent<Renderer>().material;
        // This colour has green 0.5, which the ninth printed line looks for in the material's
        // _Color.
        label.AddComponent<TextMesh>().color = new Color(1, 0.5f, 0, 1);
        label.AddComponent<MUI_setup_FontColor>();
        label.AddComponent<MUI_setup_TextScale>();
        GameObject a = new GameObject("A"), b = new GameObject("B");
        MUI_setup_ShowHide setup = new GameObject("Setup").AddComponent<MUI_setup_ShowHide>();
        setup.objectToShow = new GameObject[] { a };
        setup.objectToHide = new GameObject[] { b };
        GameObject view = new GameObject("Map");
        view.transform.localPosition = new Vector3(3, 1, 0);
        Renderer viewRenderer = view.AddComponent<Renderer>();
        view.AddComponent<MUI_Scroll>().size = 8;
        view.AddComponent<MUI_zoom>();
        // One frame is enough: it calls Start on each active behaviour not yet started, then
        // Update on all of them.
        Frames(1);
        Console.WriteLine("9. font colour: _Color green " + font.GetColor("_Color").g);
        Console.Write("10. show/hide after Start: A " + a.activeSelf + ", B " + b.activeSelf);
        setup.gameObject.SendMessage("MUISetupHideAll", true);
        Console.WriteLine("; after MUISetupHideAll(true): A " + a.activeSelf);
        Console.WriteLine("11. text scale under a (2, 1, 1) parent: x " + label.transform.localScale.x + ", y " + label.transform.localScale.y);
        Console.WriteLine("12. zoom: renderer shown " + viewRenderer.enabled + ", scale " + view.transform.localScale.x);
        // Three steps in, then two out; each value stays in Input.axes for its two frames, because
        // GetAxis returns whatever was last stored.
        float[] wheel = { 1, 1, 1, -1, -1 };
        foreach (float w in wheel)
        {
            Input.axes["Mouse ScrollWheel"] = w;
            Frames(2);
            // If MUI_Scroll.UpdateZoom runs, x starts at 3 and is clamped to (scale - 1) * 8 / 2,
            // so it becomes 2 at scale 1.5 and 0 at scale 1.
            Console.WriteLine("12. wheel " + w + ": scale " + view.transform.localScale.x.ToString("0.0") + ", position x " + view.transform.localPosition.x.ToString("0.00"));
        }
    }
}

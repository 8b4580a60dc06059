using UnityEngine;

/// <summary>
/// A full-screen overlay with a child TextMesh. Out fades its material's _Color alpha to 1 and In
/// back to 0; the one in the scene is kept in Awake for the static calls.
/// </summary>
public class MUI_Fade : MonoBehaviour
{
    private static MUI_Fade fade;

    // Alpha per second: positive while fading out, negative while fading in.
    private float speed = 0;

    void Awake()
    {
        fade = this;
    }

    public static void SetText(string text)
    {
        foreach (TextMesh tm in fade.GetComponentsInChildren<TextMesh>(true))
            tm.text = text;
    }

    public static void Out(float time)
    {
        fade.speed = 1 / time;
    }

    public static void In(float time)
    {
        fade.speed = -1 / time;
    }

    void Update()
    {
        Color c = renderer.material.GetColor("_Color");
        c.a = Mathf.Clamp(c.a + speed * Time.deltaTime, 0, 1);
        renderer.material.SetColor("_Color", c);
    }
}

/*
 * Drives the MUI components through the test engine's frame loop and checks their effects on
 * objects, transforms, renderers and materials. Each test builds fresh objects with Make, then
 * steps time with Frames, where every frame adds 0.1 s. Timings in the asserts are therefore frame
 * counts times 0.1 s. Time.timeScale and Input.axes are shared static state, so tests put them
 * back when they finish.
 */
using UnityEngine;
using Xunit;

public class UiTests
{
    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Relies on Unity's implicit bool conversion, so a null parent leaves the object at the
        // root.
        if (parent)
            go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Runs count frames of 0.1 s each; Frames(9) means 0.9 s.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(0.1f);
    }

    [Fact]
    public void ClickSwitchesAtOnceAfterTheDelayOrThroughTheFade()
    {
        GameObject overlay = Make("fade", null);
        Material fade = overlay.AddComponent<Renderer>().material;
        overlay.AddComponent<MUI_Fade>();
        GameObject a = Make("a", null), b = Make("b", null);
        MUI_click_ShowHideObjects click = Make("button", null).AddComponent<MUI_click_ShowHideObjects>();
        click.objectToShow = new GameObject[] { b };
        click.objectToHide = new GameObject[] { a };
        click.gameObject.SendMessage("Click");
        // With no delay and no fade, the switch happens inside the Click call itself, before any
        // frame.
        Assert.False(a.activeSelf);

        // The test expects this to make a the shown object; b is then hidden through the existing
        // array slot.
        click.SetObjectToShow(a);
        click.objectToHide[0] = b;
        click.delaySteps = 3;
        click.gameObject.SendMessage("Click");
        // With delaySteps 3, the switch waits for the third frame, not the second.
        Frames(2);
        Assert.False(a.activeSelf);
        Frames(1);
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);

        click.fadeTime = 1;
        click.objectToShow[0] = b;
        click.objectToHide[0] = a;
        click.gameObject.SendMessage("Click");
        Frames(9);
        Assert.True(a.activeSelf);
        // At 0.9 s into a 1 s fade, the overlay's alpha is expected to match elapsed time, and the
        // objects have not yet switched.
        Assert.Equal(0.9f, fade.GetColor("_Color").a, 3);
        // Switches once fadeTime - 0.05 s has passed, then fades back in.
        Frames(1);
        Assert.False(a.activeSelf);
        Assert.True(b.activeSelf);
        Frames(10);
        // Ten more frames, 1 s, bring the overlay back to fully transparent.
        Assert.Equal(0f, fade.GetColor("_Color").a, 3);
    }

    [Fact]
    public void ClickIsIgnoredWhileBusyOrDisabledUntilOnDisable()
    {
        GameObject a = Make("a", null);
        MUI_click_ShowHideObjects click = Make("button", null).AddComponent<MUI_click_ShowHideObjects>();
        click.objectToShow = new GameObject[0];
        click.objectToHide = new GameObject[] { a };
        click.delaySteps = 5;
        // The delayed click leaves the component busy, so the zero-delay click that follows is
        // ignored.
        click.gameObject.SendMessage("Click");
        click.delaySteps = 0;
        click.gameObject.SendMessage("Click");
        Assert.True(a.activeSelf);
        // Disabling stops the delay; OnDisable clears busy, so a later Click runs.
        click.gameObject.SetActive(false);
        click.gameObject.SetActive(true);
        click.gameObject.SendMessage("Click");
        Assert.False(a.activeSelf);

        a.SetActive(true);
        // Passing true blocks clicks; a stays active afterwards.
        click.gameObject.SendMessage("DisableClick", true);
        click.gameObject.SendMessage("Click");
        Assert.True(a.activeSelf);
    }

    [Fact]
    public void PulseFollowsTheCurveInUnscaledTimeWrapsAndRestores()
    {
        GameObject icon = Make("icon", null);
        icon.transform.localScale = new Vector3(2, 2, 2);
        MUI_effect_Pulse pulse = icon.AddComponent<MUI_effect_Pulse>();
        pulse.time = 1;
        pulse.scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
        // Pulse runs on unscaled time, so halving timeScale must not slow it; the scale is
        // restored right away so later tests run at normal speed.
        Time.timeScale = 0.5f;
        Frames(5);
        Time.timeScale = 1;
        // The fifth frame samples t = 0.4 of real time; the thirteenth t = 1.2, wrapped to 0.2.
        Assert.Equal(2.8f, icon.transform.localScale.x, 3);
        Frames(8);
        // Curve value 1.2 times the base scale 2 gives 2.4.
        Assert.Equal(2.4f, icon.transform.localScale.x, 3);
        icon.SendMessage("StopPulse");
        Frames(1);
        // StopPulse returns the object to its starting scale of 2 on the next frame.
        Assert.Equal(2f, icon.transform.localScale.x);
    }

    [Fact]
    public void BlinkTogglesChildRenderersAndATimedBlinkEndsOn()
    {
        GameObject icon = Make("icon", null);
        // Pulsing is turned off so the component is only used for blinking.
        icon.AddComponent<MUI_effect_Pulse>().startPulsing = false;
        Renderer own = icon.AddComponent<Renderer>();
        GameObject hidden = Make("hidden", icon);
        Renderer child = hidden.AddComponent<Renderer>();
        // The child's object is inactive, yet its renderer is still expected to toggle with the
        // blink.
        hidden.SetActive(false);

        icon.SendMessage("StartBlink");
        Frames(5);
        Assert.False(own.enabled);
        Assert.False(child.enabled);
        Frames(5);
        Assert.True(child.enabled);
        Frames(5);
        icon.SendMessage("StopBlink");
        Assert.True(own.enabled);

        // A 0.75 s blink is expected to show the renderer off at 0.7 s and back on by 1.3 s, so it
        // ends visible.
        icon.SendMessage("StartBlinkTime", 0.75f);
        Frames(7);
        Assert.False(own.enabled);
        Frames(6);
        Assert.True(own.enabled);
    }

    [Fact]
    public void FontColorGoesIntoTheMaterialOnlyWithATextMesh()
    {
        GameObject text = Make("text", null), plain = Make("plain", null);
        Material withText = text.AddComponent<Renderer>().material, without = plain.AddComponent<Renderer>().material;
        text.AddComponent<TextMesh>().color = new Color(1, 0, 0, 1);
        text.AddComponent<MUI_setup_FontColor>();
        plain.AddComponent<MUI_setup_FontColor>();
        Frames(1);
        Assert.Equal(new Color(1, 0, 0, 1), withText.GetColor("_Color"));
        // Without a TextMesh the material keeps its all-zero default color.
        Assert.Equal(new Color(0, 0, 0, 0), without.GetColor("_Color"));
    }

    [Fact]
    public void ShowHideSetsUpOnStartAndHidesAll()
    {
        GameObject a = Make("a", null), b = Make("b", null);
        a.SetActive(false);
        MUI_setup_ShowHide setup = Make("setup", null).AddComponent<MUI_setup_ShowHide>();
        setup.objectToShow = new GameObject[] { a };
        setup.objectToHide = new GameObject[] { b };
        Frames(1);
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        setup.gameObject.SendMessage("MUISetupHideAll", true);
        Assert.False(a.activeSelf);

        MUI_setup_ShowHide early = Make("early", null).AddComponent<MUI_setup_ShowHide>();
        early.objectToShow = new GameObject[] { b };
        early.objectToHide = new GameObject[0];
        // Hiding everything before the first frame means the Start setup must not show b again.
        early.gameObject.SendMessage("MUISetupHideAll", true);
        Frames(1);
        Assert.False(b.activeSelf);
    }

    [Fact]
    public void TextScaleCancelsTheParentsUnevenScale()
    {
        GameObject panel = Make("panel", null);
        panel.transform.localScale = new Vector3(4, 2, 1);
        GameObject text = Make("text", Make("row", panel));
        text.transform.localScale = new Vector3(1, 0.5f, 1);
        TextMesh tm = text.AddComponent<TextMesh>();
        MUI_setup_TextScale scale = text.AddComponent<MUI_setup_TextScale>();
        Frames(1);
        // The text's own scale is overwritten with the inverse of the parent chain's scale (1/4,
        // 1/2, 1/1), so its world scale is 1 on every axis.
        Assert.Equal(new Vector3(0.25f, 0.5f, 1), text.transform.localScale);

        scale.CalculateAuto();
        Assert.Equal(30, tm.fontSize);
        // Both axes shrink by the same factor 0.4 (0.25 to 0.1, 0.5 to 0.2), which keeps the 1:1
        // world aspect.
        Assert.Equal(0.1f, text.transform.localScale.x, 5);
        Assert.Equal(0.2f, text.transform.localScale.y, 5);
    }

    [Fact]
    public void ZoomFollowsTheWheelWithinItsRangeAndTheScrollClamps()
    {
        GameObject map = Make("map", null);
        Renderer r = map.AddComponent<Renderer>();
        map.AddComponent<MUI_Scroll>().size = 10;
        MUI_zoom zoom = map.AddComponent<MUI_zoom>();
        // The renderer is expected to be disabled as soon as the zoom component is added.
        Assert.False(r.enabled);
        zoom.mid = zoom.max = 2;
        map.transform.localPosition = new Vector3(4, -1, 0);
        Frames(1);
        // mid 2 doubles the position, then the scroll clamps x to (2 - 1) * 10 / 2.
        Assert.Equal(new Vector3(5, -2, 0), map.transform.localPosition);

        Input.axes["Mouse ScrollWheel"] = -2;
        Frames(2);
        // A negative wheel value zooms out, and after two frames the x position has moved from 5
        // to 3.
        Assert.Equal(3f, map.transform.localPosition.x, 4);
        Frames(10);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), map.transform.localScale);
        Assert.Equal(new Vector3(0, 0, 0), map.transform.localPosition);
        // A large wheel value is expected to stop at the maximum scale of 2; the axes are cleared
        // so later tests read no wheel input.
        Input.axes["Mouse ScrollWheel"] = 50;
        Frames(1);
        Input.axes.Clear();
        Assert.Equal(2f, map.transform.localScale.x);
    }
}

using UnityEngine;

/// <summary>
/// The mouse wheel, as MUI_zoom reads it.
/// </summary>
public class MUI_Input
{
    public static float zoomVal
    {
        get { return Input.GetAxis("Mouse ScrollWheel"); }
    }

    public static bool zoom
    {
        get { return zoomVal != 0; }
    }
}

using UnityEngine;

/// <summary>
/// Keeps zoomed content over its view: size is the view that the content fills at scale 1.
/// </summary>
public class MUI_Scroll : MonoBehaviour
{
    public float size = 1;

    public void UpdateZoom()
    {
        // Past scale 1 the content may move by half of what it overhangs on each side.
        float limit = Mathf.Max((transform.localScale.x - 1) * size / 2, 0);
        Vector3 p = transform.localPosition;
        p.x = Mathf.Clamp(p.x, -limit, limit);
        p.y = Mathf.Clamp(p.y, -limit, limit);
        transform.localPosition = p;
    }
}

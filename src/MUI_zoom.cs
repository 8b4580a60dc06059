/*
 * Scales the object uniformly within min and max. At Start it jumps to mid when mid isn't 1, and
 * afterwards it changes by zoomVal × speed × 0.1 on every frame that MUI_Input.zoom is set.
 * Position is divided by the old scale and multiplied by the new one, so the offset from the
 * parent origin grows with size. Any MUI_Scroll on the object is told through UpdateZoom.
 */
using UnityEngine;

public class MUI_zoom : MonoBehaviour
{
    private MUI_Scroll scroll;

    public bool hideOnStart = true;
    public float min = 0.5f;
    public float max = 1.5f;
    public float mid = 1.0f;
    public float speed = 1;

    void Awake()
    {
        if (hideOnStart)
        {
            if (this.renderer)
                this.renderer.enabled = false;
        }

        scroll = this.GetComponent<MUI_Scroll>();
    }

    void Start()
    {
        if (mid != 1)
        {
            float s = this.transform.localScale.x;
            // Treats the x scale as the uniform scale.
            this.transform.localPosition /= s;
            
            s = Mathf.Clamp(mid, min, max);
            
            this.transform.localPosition *= s;
            this.transform.localScale = new Vector3(s, s, s);
            
            if (scroll)
                scroll.UpdateZoom();
        }
    }

    void Update()
    {
        if (MUI_Input.zoom)
        {
            float s = this.transform.localScale.x;
            this.transform.localPosition /= s;

            // Example: at scale 1.0 with zoomVal 1 and speed 1, the new scale is 1.1, clamped to
            // 0.5 to 1.5.
            s = Mathf.Clamp(s + (MUI_Input.zoomVal * speed * 0.1f), min, max);

            this.transform.localPosition *= s;
            this.transform.localScale = new Vector3(s, s, s);

            if (scroll)
                scroll.UpdateZoom();
        }
    }
}

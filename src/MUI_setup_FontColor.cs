/*
 * At start, copies the object's TextMesh colour into its renderer material's _Color.
 */
using UnityEngine;

public class MUI_setup_FontColor : MonoBehaviour
{
    void Start()
    {
        TextMesh tm = this.gameObject.GetComponent<TextMesh>();
        if (tm)
            renderer.material.SetColor("_Color", tm.color);
	}
}

/*
 * Sets a text object's x scale so non-uniform parent scaling does not stretch it. The x scale
 * becomes its own y scale times the ratio of the accumulated parent y scale to the accumulated
 * parent x scale.
 */
using UnityEngine;

public class MUI_setup_TextScale : MonoBehaviour
{
    void Start()
    {
        Calculate();
    }

    public void Calculate()
    {
        //Adjust Text To Correct Size
        Vector3 txtScale = new Vector3(transform.localScale.y, transform.localScale.y, 1);
        Vector3 parentScale = new Vector3(1, 1, 1);
        // Multiplies each ancestor's scale up to the root.
        for (Transform par = transform.parent; par; par = par.parent)
        {
            parentScale.x *= par.localScale.x;
            parentScale.y *= par.localScale.y;
        }
        // With parents scaled (2,1) and a text y scale of 0.5, x becomes 0.5 × 1/2 = 0.25, giving
        // a world x of 0.5 to match world y.
        txtScale.x *= (parentScale.y / parentScale.x);

        transform.localScale = txtScale;
    }

    public void CalculateAuto()
    {
        TextMesh tm = gameObject.GetComponent<TextMesh>();
        // Resets the font settings and forces the y scale to 0.2 before the aspect correction
        // runs.
        tm.characterSize = 1;
        tm.fontSize = 30;
        Vector3 txtScale = new Vector3(transform.localScale.y, transform.localScale.y, 1);
        txtScale.y = 0.2f;
        transform.localScale = txtScale;

        Calculate();
    }
}

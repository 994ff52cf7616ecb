/*
 * Shows a currency number next to an icon and shifts the whole object so the text stays aligned as
 * its width changes. Awake records the original position and mesh edges. UpdateValue then moves
 * the object relative to those recorded values based on the new text bounds.
 */
using UnityEngine;

public class UICurrencyText : UIGameText
{
    public TextAlign align = TextAlign.RIGHT;
    public tk2dSprite icon;
    private Vector3 textMinPos;
    private Vector3 iconMaxPos;

    private float midX;
    private float leftX;

    private Vector3 origPos;
    private int num;


    void Awake()
    {
        origPos = transform.localPosition;
        textMinPos = this.mainLabel.GetComponent<MeshFilter>().sharedMesh.bounds.min;
        iconMaxPos = this.icon.gameObject.GetComponent<MeshFilter>().sharedMesh.bounds.max;
        // midX is the midpoint between the text's left edge and the icon's right edge at startup;
        // CENTER keeps that midpoint fixed.
        midX = textMinPos.x + (iconMaxPos.x - textMinPos.x) / 2.0f;
        leftX = textMinPos.x;
    }

    public void UpdateValue(int num)
    {
        // "n0" adds group separators and no decimals, so 12345 becomes "12,345" in an English
        // culture.
        UpdateValue(string.Format("{0:n0}", num));
    }

    public void UpdateValue(string text)
    {
        this.UpdateText(text);
        Mesh mesh = this.mainLabel.GetComponent<MeshFilter>().sharedMesh;
        // Bounds are recalculated so they match the new text before any offset is computed.
        mesh.RecalculateBounds();
        switch(align)
        {
            case TextAlign.CENTER:
                textMinPos = mesh.bounds.min;
                // Example: with startup edges -1 and 1, midX is 0; if the text edge moves to -2,
                // curPos is -0.5 and the object moves right by 0.5.
                float curPos = textMinPos.x + (iconMaxPos.x - textMinPos.x) / 2.0f;
                transform.localPosition = new Vector3(origPos.x - (curPos - midX), origPos.y, origPos.z);
                break;
            case TextAlign.LEFT:
                textMinPos = mesh.bounds.min;
                float curLeftX = textMinPos.x;
                transform.localPosition = new Vector3(origPos.x - (curLeftX - leftX), origPos.y, origPos.z);
                break;
            // RIGHT leaves the object in place.
            case TextAlign.RIGHT:
                break;
        }
    }
}

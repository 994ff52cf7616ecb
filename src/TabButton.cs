/*
 * Switches a tab between its selected look, with the disabled text shown and the input collider
 * off, and its deselected look with the main text and collider restored.
 */
using UnityEngine;

public class TabButton : DefaultButton
{   
    public tk2dTextMesh disabledText;

    public void OnSelected()
    {
        disabledText.gameObject.active = true;
        mainText.gameObject.active = false;
        inputElement.collider.enabled = false;
    }

    public void OnDeselected()
    {
        disabledText.gameObject.active = false;
        mainText.gameObject.active = true;
        inputElement.collider.enabled = true;
    }
}

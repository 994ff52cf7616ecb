/*
 * Sets the main label's string and commits it so the text mesh is rebuilt.
 */
using UnityEngine;

public class UIGameText : MonoBehaviour
{
    public tk2dTextMesh mainLabel;

    public void UpdateText(string label)
    {
        mainLabel.text = label;
        mainLabel.Commit();
    }
}

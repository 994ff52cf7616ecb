// Stand-in for 2D Toolkit's text mesh and font (tk2dTextMesh, tk2dFontData): components that keep
// the text and its settings, and what was last committed, and draw nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;
	public Vector3 scale = Vector3.one;
	public TextAnchor anchor;
	public tk2dFontData font;
	public bool kerning;
	public int maxChars;

	/// <summary>The text as of the last Commit: what the mesh would show.</summary>
	public string committedText { get; private set; }

	void Awake()
	{
		Commit();
	}

	public void Commit()
	{
		committedText = text;
	}
}

public class tk2dFontData : MonoBehaviour
{
	public Material material;
}

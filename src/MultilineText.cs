/*
 * Lays out text as separate tk2dTextMesh child lines cloned from a core field. UpdateText
 * word-wraps to maxLineChars and calls Commit. Commit removes earlier child lines, hides the core
 * field and builds one child per line with the core field's style. It shrinks the lines when there
 * are more than maxLines, then places them by the vertical alignment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(tk2dTextMesh))]
public class MultilineText : MonoBehaviour
{
    public tk2dTextMesh coreField;

    public string text = string.Empty;
	public MultilineVerticalAlign align;

	public float lineHeight = 3;
	public int maxLineChars = 16;
	public int maxLines = 3;

	void Awake()
	{
		if(coreField == null)
		{
        	coreField = gameObject.GetComponent<tk2dTextMesh>();
        }
	}

    void Start()
    {
        Commit();
    }

	public void UpdateText(string newText)
	{
		// Greedy wrap where each word counts its length plus one space. With maxLineChars 16, "THE
		// NAME OF YOUR PRODUCT." reaches 4, 9, 12, then 17 at YOUR, so it breaks there and gives
		// "THE NAME OF\nYOUR PRODUCT.".
		string[] words = newText.Split(' ');
		int lineLength = 0;
		newText = string.Empty;
		for(int i = 0; i < words.Length; i++)
		{
			lineLength += words[i].Length + 1;
			// The i != 0 check stops a newline before the first word, so a single word longer than
			// the limit stays on one line.
			if(lineLength > maxLineChars && i != 0)
			{
				newText += '\n';
				lineLength = words[i].Length + 1;
			}
			else if(i != 0)
			{
				newText += ' ';
			}
			
			newText += words[i];
		}
		
		text = newText;
		Commit();
	}

	public void Commit()
	{
		// Child line objects from an earlier Commit are removed first, so repeated commits do not
		// stack duplicate lines.
		DestroyExtraFields();

		if(coreField != null)
		{
	        // The core field only serves as a style template; its own renderer is hidden and the
	        // child lines show the text.
	        coreField.GetComponent<MeshRenderer>().enabled = false;

	        string[] textLines = text.Split('\n');

			int numLines = textLines.Length;
			float scaleFactor = 1;
			// Lines beyond the limit shrink everything in proportion: 4 lines with maxLines 3 give
			// scaleFactor 1.333, so lineHeight 3 becomes 2.25 and textHeight 6.75.
			if(numLines > maxLines)
			{
				scaleFactor = numLines / (float) maxLines;
			}

	        List<tk2dTextMesh> lineFields = new List<tk2dTextMesh>();
			float fontLineHeight = lineHeight / scaleFactor;
			float textHeight = (numLines - 1) * fontLineHeight;
	        for(int i = 0; i < numLines; i++)
	        {
	        	GameObject lineObj = new GameObject("MultilineText" + i);
	        	lineObj.transform.parent = transform;
	        	lineObj.transform.localScale = Vector3.one;
	        	lineObj.transform.localRotation = Quaternion.identity;
	        	lineObj.layer = coreField.gameObject.layer;
	        	
	        	tk2dTextMesh newField = lineObj.AddComponent<tk2dTextMesh>();
	            lineObj.GetComponent<MeshRenderer>().material = coreField.font.material;
	        	newField.maxChars = maxLineChars;
	            newField.useGradient = coreField.useGradient;
	            newField.color = coreField.color;
	            newField.color2 = coreField.color2;
	        	newField.anchor = coreField.anchor;
	        	newField.font = coreField.font;
	        	newField.kerning = coreField.kerning;
	        	newField.scale = coreField.scale / scaleFactor;
	        	newField.text = textLines[i];
	        	newField.Commit();

	        	lineFields.Add(newField);
	        }
			
			int numFields = lineFields.Count;
			switch(align)
			{
				case MultilineVerticalAlign.TOP:
				{
					for(int i = 0; i < numFields; i++)
					{
						lineFields[i].gameObject.transform.localPosition = new Vector3(0, -i * fontLineHeight, 0);
					}
					break;
				}
				case MultilineVerticalAlign.MIDDLE:
				{
					for(int i = 0; i < numFields; i++)
					{
						lineFields[i].gameObject.transform.localPosition = new Vector3(0, -i * fontLineHeight + textHeight / 2, 0);
					}
					break;
				}
				case MultilineVerticalAlign.BOTTOM:
				{
					for(int i = 0; i < numFields; i++)
					{
						lineFields[i].gameObject.transform.localPosition = new Vector3(0, -i * fontLineHeight + textHeight, 0);
					}
					break;
				}
			}
		}
	}
	
	void DestroyExtraFields()
	{
		tk2dTextMesh[] extraFields = GetComponentsInChildren<tk2dTextMesh>();
		for(int e = 0; e < extraFields.Length; e++)
		{
			// GetComponentsInChildren also returns this object's own text mesh, which must
			// survive.
			if(extraFields[e].gameObject != gameObject)
			{
				// DestroyImmediate is used in the editor because Destroy is not allowed in edit
				// mode, where the context-menu tests run.
				if(Application.isEditor) DestroyImmediate(extraFields[e].gameObject);
				else Destroy(extraFields[e].gameObject);
			}
		}
	}
	
	/// <summary>
	/// Context-menu entries that run the wrap on sample sentences.
	/// </summary>
	[ContextMenu ("Test")]
	public void Test()
	{
		string test = "You don't have enough coins for that, play to earn more!";
		UpdateText(test.ToUpper());
	}

	[ContextMenu ("Test2")]
	public void Test2()
	{
		string test = "The name of your product.";
		UpdateText(test.ToUpper());
	}
}

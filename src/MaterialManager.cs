/*
 * Holds arrays of material settings for each quality tier. On Start, or when UpdateCurrentSettings
 * is called, it fills each entry's missing shader and texture from that entry's material. Sort is
 * an editor context-menu action that orders only highSettings by material name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : MonoBehaviour {
	
	[System.Serializable]
	public class MaterialSetting {
		public Material material;
		public Shader shader;
		public Texture texture;
	}

	public enum Quality {
		Low,
		Medium,
		High,
		VeryHigh
	}
	
	public MaterialSetting[] lowSettings;
	public MaterialSetting[] medSettings;
	public MaterialSetting[] highSettings;
	public MaterialSetting[] vhighSettings;

	public List<string> low;
	public List<string> med;
	public List<string> high;
	public List<string> vhigh;

	void Start ()
	{
		UpdateCurrentSettings();
	}
	
	public void UpdateCurrentSettings ()
	{
		UpdateSettings();
	}
	
	[ContextMenu("Update Settings")]
	void UpdateSettings ()
	{
		LoadDefaults(lowSettings);
		LoadDefaults(medSettings);
		LoadDefaults(highSettings);
		LoadDefaults(vhighSettings);
	}

	[ContextMenu("Sort")]
	void Sort()
	{
		System.Array.Sort(highSettings, (x,y) => {
			return string.Compare(x.material.name, y.material.name);
		});
	}

	void LoadDefaults(MaterialSetting[] settings)
	{
		foreach(var setting in settings)
		{
			// A shader or texture that was assigned explicitly is kept. Only null slots take the
			// material's shader and mainTexture, so running this again gives the same result.
			setting.shader = setting.shader == null ? setting.material.shader : setting.shader;
			setting.texture = setting.texture == null ? setting.material.mainTexture : setting.texture;
		}
	}
}

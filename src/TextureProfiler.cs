/*
 * Shows a full-screen text report of texture memory. Profile waits the given delay, gathers every
 * loaded Texture and sorts them largest first with TextureSorter. It then writes one line per
 * texture plus a total, which OnGUI draws each frame; autoStart runs this from Start.
 */
using System.Collections;
using System;
using UnityEngine;

public class TextureProfiler : MonoBehaviour
{
    public bool autoStart;
    public int autoStartDelay;

    public Color textColor = Color.white;

	private string outputStr = "-";
	private GUIStyle style = new GUIStyle();

	private static TextureProfiler instance;

    public static TextureProfiler GetInstance() {
		if(instance == null){
			// Creates a host object only when no instance exists; Awake also claims the slot for
			// the first instance placed in a scene.
			instance = new GameObject(){name = "TextureProfiler"}.AddComponent<TextureProfiler>();
		}
		return instance;
	}

	void Awake( )
    {
        if (instance == null)
        {
            instance = this;
        }
	}
		
	void Start(){
        if (this.autoStart)
        {
            this.Profile(this.autoStartDelay);
        }

        this.style.normal.textColor = this.textColor;
	}
			
	void OnGUI () {
		GUI.Label(new Rect (0,0,Screen.width, Screen.height),outputStr,style);
	}
		
	public void Profile()
    {
        this.Profile(0);
    }

    public void Profile(float delay)
    {
        this.StartCoroutine(Execute(delay));
    }
	
	IEnumerator Execute(float delay)
    {
        yield return new WaitForSeconds(delay);
		
		var tempStr = string.Empty;
		var texList = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
		Array.Sort(texList, new TextureSorter());
		float tot = 0f;
		foreach(Texture t in texList) {
			// Converts bytes to megabytes, so 2,097,152 bytes shows as 2.00mb.
			float mem = (Profiler.GetRuntimeMemorySize(t) / 1024f) / 1024f;
			tempStr += "t:" + t.name + " ,s:" + mem.ToString("F2") + "mb ,w:" + t.width + " ,h:" + t.height + "\n";
			tot += mem;
		}
		outputStr = "Total:" + tot + "mb\n"  + tempStr;
	}
}

public class TextureSorter : System.Collections.IComparer
{
    int System.Collections.IComparer.Compare(System.Object o1, System.Object o2)
    {
        // Compares the second argument to the first, so larger textures sort first.
        return Profiler.GetRuntimeMemorySize(o2 as Texture).CompareTo(Profiler.GetRuntimeMemorySize(o1 as Texture));
    }
}

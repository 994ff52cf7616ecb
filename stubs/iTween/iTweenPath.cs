// Stand-in for iTween's path component (iTweenPath): holds a named list of points, registered
// while enabled, for iTween.PointOnPath. A name no path carries gives a blank (empty) path.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable()
	{
		paths[pathName] = this;
	}

	void OnDisable()
	{
		if (paths.ContainsKey(pathName) && paths[pathName] == this) paths.Remove(pathName);
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		return paths.TryGetValue(requestedName, out path) ? path.nodes.ToArray() : new Vector3[0];
	}
}

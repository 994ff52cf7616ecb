// Stand-in for iTween's path component (iTweenPath): no scene holds a path, so every name gives a
// blank (empty) path.
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public static Vector3[] GetPath(string requestedName)
	{
		return new Vector3[0];
	}
}

/*
 * Attaches a ScaleAlignment choice to a game object through one public field.
 */
using UnityEngine;

public class InterfaceAlignment : MonoBehaviour
{
	public ScaleAlignment scaleAlignment;
}

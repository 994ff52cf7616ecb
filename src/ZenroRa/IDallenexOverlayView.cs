/*
 * Contract with Opened and Closed callbacks and a GetParent method returning a Unity GameObject.
 */
using UnityEngine;

namespace ZenroRa
{
	public interface IDallenexOverlayView
	{
		void Closed();
		void Opened();
		GameObject GetParent();
	}
}

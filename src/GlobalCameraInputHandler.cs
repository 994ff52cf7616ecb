/*
 * Keeps a static registry of every live instance, added in Awake and removed in OnDestroy, so one
 * shared flag can enable or disable them all; Start applies the current flag, so handlers created
 * after SetEnabled(false) start disabled.
 */
using UnityEngine;
using System.Collections.Generic;


public class GlobalCameraInputHandler : CameraInputHandler {
	private static bool mouseEnabled = true;
	private static List<GlobalCameraInputHandler> cameras = new List<GlobalCameraInputHandler>();

	public static GlobalCameraInputHandler Find(System.Predicate<GlobalCameraInputHandler> search) {
		return cameras.Find(search);
	}

	public static List<GlobalCameraInputHandler> FindAll(System.Predicate<GlobalCameraInputHandler> search) {
		return cameras.FindAll(search);
	}

	public static bool isEnabled() {
		return mouseEnabled;
	}

	public static void SetEnabled(bool on) {
		mouseEnabled = on;
		cameras.ForEach((camera) => {camera.enabled = isEnabled();});
	}

	protected override void Awake() {
		base.Awake();
		cameras.Add(this);
	}

	protected override void Start() {
		base.Start();
		enabled = isEnabled();
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		cameras.Remove(this);
	}
}

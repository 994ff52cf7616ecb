// Stand-in for the iTween plug-in: each tween is a component on its target that moves, turns,
// scales, fades or counts a value over its "time" frame by frame, sends "onupdate" (with the value,
// for ValueTo) to the target each frame, and at the end sends "oncomplete" to "oncompletetarget" or
// the target. A new tween of the same kind on a target replaces the running one.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Eases a fraction from 0 to 1 each frame through a component on the target; unlike iTween, it
/// knows four ease types, defaults to linear rather than easeOutExpo, and reads no delay, speed,
/// looptype or onstart.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutCubic, easeInOutSine }

	string kind;
	Hashtable args;
	float duration = 1f, elapsed;
	EaseType ease = EaseType.linear;
	bool running;
	Action<float> apply;
	Func<float, object> valueAt;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd count silently drops the last item here, where iTween logs an error and returns
		// null.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static int Count(GameObject target)
	{
		int count = 0;
		foreach (iTween tween in target.GetComponents<iTween>()) if (tween.running) count++;
		return count;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish(false);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 from = local ? tr.localPosition : tr.position;
		object to = args["position"];
		Vector3 end = Axes(args, to is Transform ? ((Transform)to).position : to != null ? (Vector3)to : from);
		Launch(target, "move", args, e => {
			if (local) tr.localPosition = Vector3.Lerp(from, end, e);
			else tr.position = Vector3.Lerp(from, end, e);
		});
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Vector3 amount = (Vector3)args["amount"];
		float done = 0f;
		Launch(target, "move", args, e => {
			tr.Translate(amount * (e - done));
			done = e;
		});
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Rotate(target, args, false);
	}

	public static void RotateFrom(GameObject target, Hashtable args)
	{
		Rotate(target, args, true);
	}

	/// <summary>RotateFrom sets the given angles at once and turns back to where the target was.</summary>
	static void Rotate(GameObject target, Hashtable args, bool back)
	{
		Transform tr = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Quaternion now = local ? tr.localRotation : tr.rotation;
		object given = args["rotation"];
		Quaternion other = Quaternion.Euler(Axes(args, given is Transform ? ((Transform)given).eulerAngles : given != null ? (Vector3)given : now.eulerAngles));
		Quaternion from = back ? other : now, to = back ? now : other;
		Launch(target, "rotate", args, e => {
			if (local) tr.localRotation = Quaternion.Slerp(from, to, e);
			else tr.rotation = Quaternion.Slerp(from, to, e);
		}).apply(0f);
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		object look = args["looktarget"];
		Quaternion from = tr.rotation;
		tr.LookAt(look is Transform ? ((Transform)look).position : (Vector3)look);
		Quaternion to = tr.rotation;
		tr.rotation = from;
		Launch(target, "look", args, e => tr.rotation = Quaternion.Slerp(from, to, e));
	}

	public static void ScaleBy(GameObject target, Vector3 amount, float time)
	{
		Transform tr = target.transform;
		Vector3 from = tr.localScale, to = Vector3.Scale(from, amount);
		Launch(target, "scale", Hash("time", time), e => tr.localScale = Vector3.Lerp(from, to, e));
	}

	/// <summary>Swells the scale by amount and shakes it back down to where it was.</summary>
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Transform tr = target.transform;
		Vector3 from = tr.localScale;
		Launch(target, "punchscale", Hash("time", time), e => tr.localScale = from + amount * (Mathf.Sin(e * Mathf.PI * 6f) * (1f - e)));
	}

	/// <summary>Fades the alpha of the target's light colour and renderer material colour.</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		// Only the target's own light and material fade here; iTween's fade also reaches children
		// by default.
		Light light = target.GetComponent<Light>();
		Material material = target.renderer != null ? target.renderer.material : null;
		float alpha = Convert.ToSingle(args["alpha"]);
		float lightFrom = light != null ? light.color.a : 0f, materialFrom = material != null ? material.color.a : 0f;
		Launch(target, "color", args, e => {
			if (light != null) light.color = new Color(light.color.r, light.color.g, light.color.b, Mathf.Lerp(lightFrom, alpha, e));
			if (material != null) material.color = new Color(material.color.r, material.color.g, material.color.b, Mathf.Lerp(materialFrom, alpha, e));
		});
	}

	/// <summary>Counts from "from" to "to" (colours or numbers), handing each value to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		object from = args["from"], to = args["to"];
		iTween tween = Launch(target, "value", args, e => {});
		if (from is Color) tween.valueAt = e => Color.Lerp((Color)from, (Color)to, e);
		else tween.valueAt = e => Mathf.Lerp(Convert.ToSingle(from), Convert.ToSingle(to), e);
	}

	/// <summary>The point a fraction of the way along the path, the path's points spaced evenly.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 0) return Vector3.zero;
		if (path.Length == 1) return path[0];
		// Points are joined by straight segments here, where iTween curves through them as a
		// spline.
		float along = Mathf.Clamp01(percent) * (path.Length - 1);
		int i = Mathf.Min((int)along, path.Length - 2);
		return Vector3.Lerp(path[i], path[i + 1], along - i);
	}

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static iTween Launch(GameObject target, string kind, Hashtable args, Action<float> apply)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind) old.Finish(false);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.apply = apply;
		tween.running = true;
		if (args.Contains("time")) tween.duration = Convert.ToSingle(args["time"]);
		// An ease type given as a string throws here, where iTween also accepts its name.
		if (args.Contains("easetype")) tween.ease = (EaseType)args["easetype"];
		return tween;
	}

	void Update()
	{
		if (!running) return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		float e = Ease(t);
		apply(e);
		// onupdatetarget and onupdateparams are ignored here, unlike iTween.
		if (args.Contains("onupdate")) gameObject.SendMessage((string)args["onupdate"], valueAt != null ? valueAt(e) : null, SendMessageOptions.DontRequireReceiver);
		if (t >= 1f) Finish(true);
	}

	float Ease(float t)
	{
		switch (ease) {
		case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
		case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
		default: return t;
		}
	}

	void Finish(bool complete)
	{
		if (!running) return;
		running = false;
		Destroy(this);
		if (!complete || !args.Contains("oncomplete")) return;
		GameObject to = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		// oncompleteparams is ignored here, where iTween passes it to the method.
		to.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}
}

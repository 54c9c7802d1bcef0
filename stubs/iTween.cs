// Stand-in for iTween (tweening library): ColorTo tweens the object's Light colour and ScaleTo
// its scale, per frame, by the component they add. A new tween of a kind replaces the old one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, pingPong }

	public enum EaseType { linear }

	private string kind;
	private Action<float> apply;
	private float duration, elapsed;
	private LoopType loopType;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		var light = target.GetComponent<Light>();
		var from = light.color;
		Begin(target, "color", t => light.color = Color.Lerp(from, color, t), time, LoopType.none);
	}

	/// <summary>Reads "scale", "time" and "looptype"; the ease is linear.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var from = target.transform.localScale;
		var to = (Vector3)args["scale"];
		Begin(target, "scale", t => target.transform.localScale = Vector3.Lerp(from, to, t),
			Convert.ToSingle(args["time"]), args["looptype"] is LoopType loop ? loop : LoopType.none);
	}

	private static void Begin(GameObject target, string kind, Action<float> apply, float time, LoopType loopType)
	{
		foreach (var old in target.components.OfType<iTween>().Where(t => t.kind == kind).ToArray())
			Destroy(old);
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.apply = apply;
		tween.duration = time;
		tween.loopType = loopType;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? elapsed / duration : 1f;
		if (loopType == LoopType.none && t >= 1f)
		{
			apply(1f);
			Destroy(this);
			return;
		}
		float phase = t % 2f;
		apply(phase > 1f ? 2f - phase : phase);
	}
}

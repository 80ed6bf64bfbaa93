// Stand-in for the iTween tween library: ScaleTo only, advanced by the engine's frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
	}

	private Hashtable args;
	private Vector3 from;
	private float start;

	/// <summary>Scales target to "scale" over "time" seconds after "delay" with "easetype", then sends "oncomplete" to "oncompletetarget".</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = target.transform.localScale;
		tween.start = Time.time + (float)args["delay"];
	}

	void Update()
	{
		float time = (float)args["time"];
		float elapsed = Time.time - start;
		if (elapsed < 0f)
		{
			return;
		}
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		var type = (EaseType)args["easetype"];
		float eased = type == EaseType.easeInQuad ? t * t : type == EaseType.easeOutQuad ? t * (2f - t) : t;
		transform.localScale = from + ((Vector3)args["scale"] - from) * eased;
		if (t < 1f)
		{
			return;
		}
		Destroy(this);
		var onComplete = args["oncomplete"] as string;
		if (onComplete != null)
		{
			((GameObject)args["oncompletetarget"]).SendMessage(onComplete);
		}
	}
}

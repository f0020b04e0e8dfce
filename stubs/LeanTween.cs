// Stand-in for LeanTween: each tween is an engine routine that moves a transform frame by frame over
// scaled time, after its delay, then calls onComplete.
using System;
using System.Collections;
using UnityEngine;

public class LTDescr
{
	public Action onComplete;
	public float delay;

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}
}

public static class LeanTween
{
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform transform = gameObject.transform;
		Vector3 from = transform.localPosition;
		return Tween(time, t => transform.localPosition = Vector3.Lerp(from, to, t));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Vector3 at = gameObject.transform.localPosition;
		return moveLocal(gameObject, new Vector3(at.x, to, at.z), time);
	}

	public static LTDescr rotateY(GameObject gameObject, float to, float time)
	{
		Transform transform = gameObject.transform;
		Vector3 from = transform.localEulerAngles;
		Vector3 target = new Vector3(from.x, to, from.z);
		return Tween(time, t => transform.localEulerAngles = Vector3.Lerp(from, target, t));
	}

	static LTDescr Tween(float time, Action<float> step)
	{
		LTDescr tween = new LTDescr();
		Engine.StartRoutine(Run(tween, time, step));
		return tween;
	}

	// The caller sets the delay and onComplete after the call, before the first frame.
	static IEnumerator Run(LTDescr tween, float time, Action<float> step)
	{
		for (float elapsed = 0; elapsed < tween.delay + time; )
		{
			yield return null;
			elapsed += Time.deltaTime;
			if (elapsed >= tween.delay)
				step(Math.Min((elapsed - tween.delay) / time, 1));
		}
		if (tween.onComplete != null)
			tween.onComplete();
	}
}

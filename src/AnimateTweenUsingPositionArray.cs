/*
 * Moves its object to one of the positions: at once, calling onComplete immediately, or by a
 * half-second LeanTween that starts after the delay.
 */
using UnityEngine;
using System;

public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] positions;

	public void MoveToPostion(int index, bool instant, float delay, Action onComplete = null)
	{
		if (instant)
		{
			transform.localPosition = positions[index];
			if (onComplete != null)
				onComplete();
			return;
		}
		LeanTween.moveLocal(gameObject, positions[index], 0.5f).setDelay(delay).onComplete += onComplete;
	}
}

/*
 * Turns its transform in discrete steps of -360/steps degrees about z (-30 for 12 steps) every
 * delay seconds of unscaled time, so pausing time scale does not stop it.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour {

	public int steps = 12;
	public float delay = 0.2f;

	private float startTime;
	private float angle;

	void OnEnable() {
		startTime = Time.unscaledTime;
		angle = -360f / steps;
	}

	void Update() {
		if (Time.unscaledTime > startTime + delay) {
			startTime = Time.unscaledTime;
			transform.Rotate (0f, 0f, angle);
		}
	}
}

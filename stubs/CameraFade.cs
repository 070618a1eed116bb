// Stand-in for the CameraFade screen fade script: it counts the delay and the duration over the frames, then
// calls back. It draws nothing.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour {
	float remaining;
	Action onFadeFinish;

	public static void StartAlphaFade(Color newColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFadeFinish) {
		CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		fade.remaining = fadeDelay + fadeDuration;
		fade.onFadeFinish = onFadeFinish;
	}

	void Update() {
		remaining -= Time.deltaTime;
		if (remaining <= 0) {
			Destroy(gameObject);
			onFadeFinish();
		}
	}
}

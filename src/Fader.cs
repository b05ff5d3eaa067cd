using UnityEngine;
using System.Collections;

/// <summary>
/// Fades its full-screen CanvasGroup to black and back, on game time.
/// </summary>
public class Fader : MonoBehaviour {

	public static Fader Instance;

	CanvasGroup group;

	void Awake () {
		Instance = this;
		group = GetComponent<CanvasGroup> ();
	}

	public void FadeIn (float time)
	{
		StartCoroutine (Fade (1f, time));
	}

	public void FadeOut (float time)
	{
		StartCoroutine (Fade (0f, time));
	}

	IEnumerator Fade (float alpha, float time)
	{
		float start = group.alpha;
		for (float t = 0; t < time; t += Time.deltaTime) {
			group.alpha = Mathf.Lerp (start, alpha, t / time);
			yield return null;
		}
		group.alpha = alpha;
	}
}

/*
 * When the player reaches this trigger, it starts a fade and shows the beach instead of the
 * underwater area. The coroutine then swaps the swimming player for the ship: skybox, camera,
 * joystick and minimap target all change. Last, it fades back, reveals the beach target and
 * disables itself.
 */
using UnityEngine;
using System.Collections;

public class PlayerOnBoat : MonoBehaviour {

	
	public GameObject boatControls;
	public GameObject playerControls;
	
	public GameObject shipCam;
	public GameObject playerHolder;

	public Material normalSkybox;
	public GameObject beach;
	public GameObject underwater;
	public GameObject[] playerBubbles;

	public bl_MiniMap miniMap;

	public GameObject beachTarget;

	public CanvasGroup joystick;

	public GameObject ship;
	bool once = true;

	void OnTriggerEnter (Collider col)
	{
		if(col.CompareTag("Player") && once)
		{
			once = false;
			StartCoroutine(FadeOut ());
			beach.SetActive(true);
			underwater.SetActive(false);
			miniMap.m_Target = col.gameObject;
		}
	}

	IEnumerator FadeOut()
	{
		Fader.Instance.FadeIn (1f);
		// The wait gives the fade started above time to run before the player is swapped for the
		// ship. playerBubbles needs at least two entries.
		yield return new WaitForSeconds (0.3f);
		GameManager.Instance.playingBoatSound = true;
		playerBubbles[0].SetActive(false);
		playerBubbles[1].SetActive(false);
		miniMap.m_Target = ship;
		RenderSettings.skybox = normalSkybox;
		playerHolder.SetActive(false);
		playerControls.SetActive(false);
		joystick.alpha = 1;
		joystick.blocksRaycasts = true;
		joystick.interactable = true;
		shipCam.SetActive(true);

		yield return new WaitForSeconds (1.7f);
		Fader.Instance.FadeOut (1f);
		beachTarget.SetActive (true);
		// The object is disabled only at the end, so the coroutine finishes before it stops.
		GetComponent<bl_MiniMapItem> ().DestroyItem (true);
		gameObject.SetActive (false);


	}
}

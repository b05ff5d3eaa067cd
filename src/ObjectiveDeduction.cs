/*
 * When a player, spear or minimap-target collider enters, this lowers the objective count once and
 * asks for a level check. It hides itself one second later.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveDeduction : MonoBehaviour {

	bool once = true;
	// Use this for initialization
	void Start () {

	}
	

	void OnTriggerEnter (Collider col)
	{
		print (col.tag);
		if(col.CompareTag("Player") || col.CompareTag("Spear") || col.CompareTag("MiniMapTarget"))
		{
			if(once)
			{
				once = false;
				GameManager.Instance.Objectives--;
				GameManager.Instance.LevelCheck ();
				StartCoroutine(Disable());
			}

		}
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds (1f);
		gameObject.SetActive (false);
	}
}

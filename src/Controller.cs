/*
 * At start, shows the ship and moves it to the spawn point's position and rotation, then hides the
 * ship camera.
 */
using UnityEngine;

public class Controller : MonoBehaviour {
	public Transform shipSpawn;
	public GameObject ship;
	public GameObject shipCam;

	// Use this for initialization
	void Start () {
		ship.gameObject.SetActive (true);
		ship.transform.position = shipSpawn.position;
		ship.transform.rotation = shipSpawn.rotation;
		shipCam.SetActive(false);
		
	}
}

using UnityEngine;

public class PlayerSwimming : MonoBehaviour {

	Rigidbody rb;
	public Transform destination;
	bool swimming = true;
	// Use this for initialization
	void Start () 
	{
		 rb = GetComponent<Rigidbody>();
	}

	public void StopSwimming()
	{
		swimming = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(swimming)
        {
		transform.LookAt (destination);
		// Each frame, turns toward destination and pushes forward with a force of 0.5 until
		// StopSwimming is called.
		rb.AddForce (transform.forward * 0.5f);
		}
	}
}

using UnityEngine;

public class sharksMovement : MonoBehaviour {

	private CharacterController controller;
	public bool chasePlayer;

	public float speed = 10f;
	Vector3 moveDirection = Vector3.zero;
	public Transform player;
	public Transform[] aiPathObject;
	int index = 0;


	
	void Start()
	{
		chasePlayer = false;
		controller = GetComponent<CharacterController>();
		// Picks a random waypoint after 2 seconds, then a new one every 10 seconds.
		InvokeRepeating("ActiveMe", 2, 10);
	}


	public void ChasePlayer()
	{
		// Runs every FixedUpdate while chasing, so the waypoint timer stays cancelled until
		// FollowPath restarts it.
		CancelInvoke ();
		transform.LookAt(player.position);
		// Holds the shark 1 unit above the player's height while chasing.
		transform.position = new Vector3 (transform.position.x, player.position.y + 1f, transform.position.z);
	}

	public void FollowPath()
	{
		InvokeRepeating("ActiveMe", 2, 10);
		chasePlayer = false;
	}

	void FixedUpdate()
	{
		if (!controller.isGrounded )
		{
			moveDirection.y -= 20.0f * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
		if (chasePlayer == false) 
		{
			transform.LookAt (aiPathObject[index].position);
		} 
		else 
		{
			ChasePlayer();
		}
		// Move the controller . isGrounded Provides information about wheather the collider has hit something on the the bottom.
		if (controller.isGrounded)
		{
			// Local forward speed is 0.5 × speed, e.g. 5 units per second with the default of 10.
			moveDirection = new Vector3(0,0,0.5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			// Off the ground, the block above has already applied gravity and moved this step.
			moveDirection.y -= 20.0f * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
	}

	void ActiveMe()
	{
		foreach (Transform g in aiPathObject) 
		{
			g.gameObject.SetActive(false);
		}
		// Only the chosen waypoint stays active, and the same one may be picked again.
		index = Random.Range (0, aiPathObject.Length);
		aiPathObject [index].gameObject.SetActive (true);
	}

}

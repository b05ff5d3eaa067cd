using UnityEngine;

public class SwimmerSpawn : MonoBehaviour {

    public GameObject[] swimmer;
    sbyte counter = 0;

	public void StartSpawning () 
	{
        // Activates the first swimmer at once, then the next one every 5 seconds. The repeat is
        // cancelled once all have been activated.
        InvokeRepeating("SpawnSwimmer", 0, 5);
	}
	
    void SpawnSwimmer()
    {
        if (counter < swimmer.Length)
        {
            swimmer[counter++].SetActive(true);
        }
        else
        {
            CancelInvoke();
        }
    }
}

/*
 * Deducts playerDamage from the PlayerHealth of any Player-tagged collider that enters.
 */
using UnityEngine;

public class SharkBite : MonoBehaviour {

	public float playerDamage;

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
        {
            col.GetComponent<PlayerHealth>().HealthDeduction(playerDamage);
        }
    }

}

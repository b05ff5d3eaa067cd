/*
 * When the player enters this trigger, it sets chasePlayer on every shark in the array.
 */
using UnityEngine;

public class SharkAttack : MonoBehaviour {

    public sharksMovement[] sharkmovement1;

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
        {
            print("attacking");
            for (int i = 0; i < sharkmovement1.Length; i++)
            {
                sharkmovement1[i].chasePlayer = true;
            }
        }
    }

}

/*
 * Runs a one-time pickup when a collider tagged "Punch" touches this object. The item leaves the
 * minimap, the objective count drops and the level is checked. The object then rides along with
 * the collider and is destroyed two seconds later.
 */
using UnityEngine;
using System.Collections;

public class CollectGarbage : MonoBehaviour {

    bool oncePick = true;

	void OnTriggerEnter (Collider col) {
        if(col.CompareTag("Punch")&&oncePick)
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            GameManager.Instance.Objectives--;
            GameManager.Instance.LevelCheck();
            // Stops repeated trigger contacts during the two-second delay from counting the pickup
            // again.
            oncePick = false;
            this.gameObject.transform.parent = col.transform;
            StartCoroutine(DestroySelf());
        }
	}

    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
    }
}

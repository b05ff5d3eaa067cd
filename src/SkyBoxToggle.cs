/*
 * Switches to the underwater skybox while a Robot-tagged collider is inside the trigger, and
 * restores the normal skybox when it leaves.
 */
using UnityEngine;

public class SkyBoxToggle : MonoBehaviour {

	public Material underwaterSkyBox;
	public Material normalSkyBox;
	
    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Robot"))
        {
			RenderSettings.skybox = underwaterSkyBox;
        }
    }

	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Robot"))
		{
			RenderSettings.skybox = normalSkyBox;
		}
	}

}

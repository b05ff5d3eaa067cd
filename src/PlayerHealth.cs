/*
 * Drains a health bar by fill amount and reports a loss to the GameManager once the bar is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

	public Image health;
    
    public void HealthDeduction(float deductorValue)
	{
		// Loss is reported on the first hit taken at zero fill, and the status check stops any
		// later hit from reporting it again.
		if (health.fillAmount > 0) {
			health.fillAmount = health.fillAmount - deductorValue;
		} else if (GameManager.Instance.GameStatus != "Loose") {
			GameManager.Instance.GameStatus = "Loose";
			GameManager.Instance.LevelCheck ();
		}
	}
}

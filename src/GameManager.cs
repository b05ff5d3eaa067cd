using UnityEngine;

/// <summary>
/// The state of the level in play. A plain class, so its one Instance outlives scene loads.
/// </summary>
public class GameManager {

	public static GameManager Instance = new GameManager ();

	public int CurrentLevel = 1;
	public int Objectives;
	// A null status means the level is in progress, and "Loose" marks a loss.
	public string GameStatus;
	public bool playingBoatSound;
	public int stonebroke;

	// Hands on to the scene's LevelManager, which shows the result once the level is won or lost.
	public void LevelCheck ()
	{
		foreach (LevelManager manager in Object.FindObjectsOfType (typeof(LevelManager))) {
			manager.OnLevelCheck ();
		}
	}
}

/*
 * Runs one level. Start reads GameManager.Instance.CurrentLevel and sets up the skybox, scenery,
 * controls and buttons for it. It then places the player, activates the level's Level_Data entry
 * and pauses on the instruction panel. In time-based levels, GameTimer ticks once per second and
 * sets a loss at zero. OnLevelCheck plays the result sound when the status is "Loose" or no
 * objectives remain. Two seconds later, OnLevelStatus shows the result panel, unlocks the next
 * level on a win and freezes time. Current is 1-based, so every lookup reads Levels[Current - 1].
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Game_Dialogues
{
    public GameObject LoadingScreen;
    public GameObject Timer;
    public Text Timer_txt;
    public GameObject LevelComplete, FinalComplete, LevelFailed;
    public GameObject PauseScreen,Instruction_Panel,GameExit;
    public Text InstructionText;
}

[System.Serializable]
public class SFX_Objects
{
    public AudioSource FXAudioSource;
    public GameObject CoundDownSFX, Background_SFX;
    public AudioClip LevelCompleteSFX, LevelFailedSFX;
}

public class LevelManager : MonoBehaviour {

    [Header("Main Player", order = 1)]
    public GameObject PlayerMain;

    [Header("Game Dialogues")]
    public Game_Dialogues Game_Elements;

    [Header("SFX Objects")]
    public SFX_Objects SFX_Elements;

    [Header("Game Levels")]
    public Level_Data[] Levels;

    private int Current;
    private bool isTimerEnabled;
    
    //timer variables
    public float LevelTime;
    
    public GameObject playerHolder;
    public GameObject playerControls;
    public GameObject boatControl;
    
    public GameObject boat;
    
    public bl_MiniMap minimap;
    
    public GameObject spearButton;
    public GameObject fightButton;
    public GameObject inPlayerSpear;
    public GameObject boatSwimmers;
    
    public GameObject basket;
    
    public CanvasGroup joystick;
    public Material underwaterSkyBox;
    public Material normalSkyBox;
    
    public GameObject garbageButton;
    
    public GameObject beach;
    public GameObject underwater;
    
    public GameObject[] bubbleParticle;

    public GameObject jumpButton;
    public GameObject boatMiniMapTarget;
    public GameObject playerMiniMapTarget;

    #region Level Start

    [Range (1, 10)]
    [Header("Debug Values")]
    public int StartLevel = 1;

    void Start () {

        //update sound state
        GameManager.Instance.playingBoatSound = false;

        // Levels 1 and 6 show the beach and hide the underwater scenery; every other level leaves
        // both as they are in the scene.
        switch (GameManager.Instance.CurrentLevel)
        {
            case 1:
                beach.SetActive(true);
                underwater.SetActive(false);
                break;
            case 6:
                beach.SetActive(true);
                underwater.SetActive(false);
                break;
        }

        // Every level except 1 and 6 switches to the underwater skybox; those two keep the skybox
        // the scene already has.
        switch (GameManager.Instance.CurrentLevel)
        {
            case 2:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 3:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 4:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 5:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 7:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 8:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 9:
                RenderSettings.skybox = underwaterSkyBox;
                break;
            case 10:
                RenderSettings.skybox = underwaterSkyBox;
                break;
        }

        // Cleared at every level start, together with GameStatus further down.
        GameManager.Instance.stonebroke = 0;

        // Sets controls per level. Levels 1 and 6 drive the boat; 2 to 5 and 8 swim with the spear
        // button. Level 7 shows the garbage button and basket, and 10 shows the spear button and
        // boat swimmers without switching controls. Level 9 is handled after the switch.
        switch (GameManager.Instance.CurrentLevel)
        {
            case 1:
                jumpButton.SetActive(true);
                bubbleParticle[0].SetActive(false);
                bubbleParticle[1].SetActive(false);


            ActivateBoat();
            
            
            break;

            case 2:
            ActivatePlayer();
            // This check runs inside cases 2 to 5 and 8. So levels 2 and 5 keep the held spear
            // hidden, while 3, 4 and 8 show it.
            if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 2)
            {
                
            }  
            else
            {
                    inPlayerSpear.SetActive(true);
            }
            spearButton.SetActive(true);
            fightButton.SetActive(false);


            break;
            case 3:
            ActivatePlayer();
            if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 2)
            {

            }
            else
            {
                    inPlayerSpear.SetActive(true);
            }
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            break;
            case 4:
            ActivatePlayer();
            if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 2)
            {

            }
            else
            {
                    inPlayerSpear.SetActive(true);
            }
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            break;
            case 5:
            ActivatePlayer();
            if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 2)
            {

            }
            else
            {
                    inPlayerSpear.SetActive(true);
            }
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            break;
            case 7:
            garbageButton.SetActive(true);
            fightButton.SetActive(false);
                basket.SetActive(true);
            break;
            case 6:
            ActivateBoat();
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            boatSwimmers.SetActive(true);
            break;
            case 8:
            ActivatePlayer();
            if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 2)
            {

            }
            else
            {
                    inPlayerSpear.SetActive(true);
            }
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            break;
            case 10:
            spearButton.SetActive(true);
            fightButton.SetActive(false);
            boatSwimmers.SetActive(true);
            break;
        }

        if (GameManager.Instance.CurrentLevel == 9)
        {
            spearButton.SetActive(true);
            fightButton.SetActive(false);
        }


        // The Player lookup comes after the control switch, because FindGameObjectWithTag only
        // returns active objects and ActivatePlayer or ActivateBoat may have just changed which
        // are active.
        PlayerMain = GameObject.FindGameObjectWithTag("Player");

		// GameStatus lives on the shared GameManager, so a "Loose" left over from the previous
		// level is cleared before any timer tick or check reads it.
		GameManager.Instance.GameStatus = null;

		Current = GameManager.Instance.CurrentLevel;

		// Example: CurrentLevel 3 reads Levels[2]; its isTimeBased flag decides whether the timer
		// UI and countdown run at all.
		if (Levels [Current - 1].isTimeBased) {
			isTimerEnabled = true;
			Game_Elements.Timer.SetActive (true);
		} else {
			isTimerEnabled = false;
			Game_Elements.Timer.SetActive (false);
		}

		// Order matters here. SpawnPlayer needs PlayerMain and Current, and ActivateLevel loads
		// Objectives and LevelTime before the first timer tick reads them.
		SpawnPlayer ();

		ActivateLevel ();

		ShowInstruction ();

		if (isTimerEnabled) {
			// InvokeRepeating runs on scaled time, so its repeats wait while ShowInstruction holds
			// timeScale at 0 until HideInstruction restores it.
			InvokeRepeating ("GameTimer", 0.0f, 1.0f);
		}

		//Hide Banner
		ConsoliAds.Instance.HideBanner();

        ConsoliAds.Instance.LogScreen("Current Level" + Current);
    }

    public void ActivateBoat()
    {
        playerHolder.SetActive(false);
        boat.SetActive(true);
        // The joystick stays in the hierarchy and is shown or hidden through its CanvasGroup.
        // Alpha, raycast blocking and interactable are switched together, so a hidden stick also
        // ignores touches.
        joystick.alpha = 1;
        joystick.blocksRaycasts = true;
        joystick.interactable = true;
        playerControls.SetActive(false);

        minimap.m_Target = boatMiniMapTarget;
    }

    public void ActivatePlayer()
    {
        // Mirror of ActivateBoat: shows the on-foot holder and controls, hides the boat and
        // joystick, and points the minimap at the player.
        playerHolder.SetActive(true);
        boat.SetActive(false);
        joystick.alpha = 0;
        joystick.blocksRaycasts = false;
        joystick.interactable = false;
        playerControls.SetActive(true);

        minimap.m_Target = playerMiniMapTarget;
    }

    #endregion

    void Update()
    {
        // The check runs only on Android. GetKey stays true for every frame the key is held, so
        // the exit dialog is set active again each of those frames.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Game_Elements.GameExit.SetActive(true);
            }

        }
    }

	void SpawnPlayer()
	{
		PlayerMain.transform.position = Levels [Current-1].SpawnPoint.position;
		PlayerMain.transform.rotation = Levels [Current-1].SpawnPoint.rotation;
	}

	void ActivateLevel()
	{
		// Besides the level object, this loads the objective count that other scripts decrement;
		// CollectGarbage takes one per pickup, and OnLevelCheck treats 0 as a win.
		Levels [Current - 1].LevelObject.SetActive (true);
		GameManager.Instance.Objectives = Levels [Current - 1].Objective;
		LevelTime = Levels [Current - 1].LevelTime;
	}

	/// <summary>
	/// Pauses both audio and game time so nothing runs behind the panel; HideInstruction undoes
	/// both and clears the panel.
	/// </summary>
	public void ShowInstruction()
	{
        //disable sounds
        AudioListener.pause = true;

        Game_Elements.InstructionText.text = Levels [Current - 1].Instruction;
		Game_Elements.Instruction_Panel.SetActive (true);

		Time.timeScale = 0.0f;
	}

	public void HideInstruction()
	{
        //enable sounds
        AudioListener.pause = false;

		Time.timeScale = 1.0f;
		Game_Elements.Instruction_Panel.SetActive (false);
	}

	void GameTimer()
	{
		// Once the status is "Loose", the value stays put, so the timer freezes where the loss
		// happened.
		if (LevelTime >= 0 && GameManager.Instance.GameStatus != "Loose") {
			LevelTime--;
		}
		// Example: LevelTime 75 gives 1 minute and 15 seconds, shown as "01:15".
		int minutes = (int)LevelTime / 60;
		int seconds = (int)LevelTime % 60;

		Game_Elements.Timer_txt.text = string.Format ("{0:00}:{1:00}", minutes, seconds);

		// In the last 15 seconds the text turns red and the countdown sound object is switched on.
		// At exactly 0 the level is marked lost only once, the countdown sound is turned off and
		// the GameManager is asked to check the level.
		if (LevelTime <= 15 && LevelTime > 0) {
			Game_Elements.Timer_txt.color = Color.red;
			SFX_Elements.CoundDownSFX.SetActive (true);
		} else if (LevelTime == 0 && GameManager.Instance.GameStatus != "Loose") {
			GameManager.Instance.GameStatus = "Loose";
			SFX_Elements.CoundDownSFX.SetActive (false);
			GameManager.Instance.LevelCheck ();
		}
	}

	public void OnLevelCheck()
	{
		// A loss leaves the repeating timer scheduled until OnLevelStatus cancels it; the "Loose"
		// status already keeps it from counting or reporting again.
		if (GameManager.Instance.GameStatus == "Loose") {
			SFX_Elements.Background_SFX.SetActive (false);
			// Disables every AudioSource in the scene but FXAudioSource, which plays the result clip.
			AudioSource[] allAudios = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
			for (int i = 0; i < allAudios.Length; i++)
			{
				allAudios[i].enabled = allAudios[i] == SFX_Elements.FXAudioSource;
				
			}
			SFX_Elements.FXAudioSource.PlayOneShot (SFX_Elements.LevelFailedSFX);
			// The coroutine waits before showing the panel, so the result clip plays first.
			StartCoroutine (OnLevelStatus ());

		} else if (GameManager.Instance.Objectives == 0) {
			// A win stops the timer at once, so that it can't mark a loss before the result shows.
			CancelInvoke ();
			SFX_Elements.Background_SFX.SetActive (false);
			AudioSource[] allAudios = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
			for (int i = 0; i < allAudios.Length; i++)
			{
				allAudios[i].enabled = allAudios[i] == SFX_Elements.FXAudioSource;
			}
			SFX_Elements.FXAudioSource.PlayOneShot (SFX_Elements.LevelCompleteSFX);
			StartCoroutine (OnLevelStatus ());
		}
	}

	IEnumerator OnLevelStatus()
	{
		// WaitForSeconds uses scaled time, so this delay only passes while the game is unpaused.
		yield return new WaitForSeconds (2.0f);
		// Cancels GameTimer for both outcomes and silences the countdown, in case the level ended
		// inside the last 15 seconds.
		CancelInvoke ();
		SFX_Elements.CoundDownSFX.SetActive (false);

		if (GameManager.Instance.GameStatus == "Loose") {
			Game_Elements.LevelFailed.SetActive (true);
			// Ad ids used in this class: 2 on pause, 3 after a loss, 4 after a win.
			ShowAds (3);
		} else {
			UpdateLevel ();
			// Winning the last entry in Levels shows the final panel instead of the normal one.
			if (Current == Levels.Length) {
				Game_Elements.FinalComplete.SetActive (true);
			} else {
				Game_Elements.LevelComplete.SetActive (true);
			}
			ShowAds (4);
		}

		// Freezes the game behind the result panel; only the button handlers below move on from
		// here.
		Time.timeScale = 0.0f;
	}

	void UpdateLevel()
	{
		// Unlocks only from the highest unlocked level and never past the last one. Example: with
		// 10 levels and Preferences.Instance.Level 3, winning level 3 sets it to 4. Winning level
		// 2 again, or winning level 10, leaves it unchanged.
		if (Current == Preferences.Instance.Level && Current < Levels.Length) {
			Preferences.Instance.Level++;
		}
	}

	void ShowAds(int adId)
	{
		// No ad is shown once RemoveAds is nonzero.
		if (Preferences.Instance.RemoveAds == 0) {
			ConsoliAds.Instance.ShowAd (adId);
		} 
	}

    #region Button Controls

    public void PauseGame()
    {
        // Pausing also requests ad 2, then stops game time and audio until ResumeGame restores
        // both.
        ShowAds(2);
        Time.timeScale = 0.0f;

        //disable sounds
        AudioListener.pause = true;
    }

	public void ResumeGame()
	{
		Time.timeScale = 1.0f;

        //enable sounds
        AudioListener.pause = false;
    }

	public void RetryLevel()
	{
        Game_Elements.LoadingScreen.SetActive(true);
		// Reloads the scene that is open now, so the level starts over with the same CurrentLevel.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void NextLevel()
	{
		// On the last level nothing happens, which keeps CurrentLevel within Levels. Otherwise the
		// level number goes up by one before scene index 3 loads.
		if (Current != Levels.Length) {
			GameManager.Instance.CurrentLevel = GameManager.Instance.CurrentLevel + 1;
            Game_Elements.LoadingScreen.SetActive(true);
			Application.LoadLevel(3);
		}
	}

	public void MainMenu()
	{
        Game_Elements.LoadingScreen.SetActive(true);
        Application.LoadLevel (1);
	}

    #endregion

}

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Owns the HUD, tutorial and game-over panels of a level and the handlers wired to their buttons.
/// </summary>
public class GameplayUIController : MonoBehaviour 
{
	#region FIELDS SET THROUGH INSPECTOR
	[Header("TUTORIAL PANEL")]
	public RectTransform tutorialPanel;
	[SpaceAttribute(25)]

	[Header("Game hud UI")]
	public RectTransform gameHudPanel;
	public Text numberOfProjectileLeftText;
	[SpaceAttribute(25)]
	
	[Header("Game over UI")]
	public RectTransform gameOverPanel;
	public Text gameOverText;
	public Button nextLevelButton;
	public Button rateButton;
	public Button continueButton;										//allow the player to continue the game
	public RectTransform starsHolder;									//parent of the stars images, used to be enable/disable
	[SpaceAttribute(20)]
	
	[Header("Stars")]
	public Image firstStarImage;										//reference to its image
	public Image secondStarImage;										//reference to its image
	public Image thirdStarImage;										//reference to its image
	private List<Image> starsImagesList = new List<Image>();			//because we cannot manage images from the Inspector, we populate a list instead
	[SpaceAttribute(20)]
	
	[Header("Game lost/won string")]
	public string gameLostString = "Y O U  L O S T";						//i18n
	public string gameWonString = "G O O D  J O B";						//i18n
	public string gameCompletedString = "G A M E  C O M P L E T E";
	#endregion

	#region INTERNAL FIELDS
	public static GameplayUIController singleton {get; private set;}
	#endregion

	#region MONOBEHAVIOUR METHODS
	private void Awake()
	{
		if (singleton == null)								//Initialize our singleton the first time
		{
			singleton = this;
		}
		else
		{
			DestroyImmediate(gameObject);			
		}
		
		// Order matters: star j is shown when j is below the star count, so the count must stay
		// within 0 to 3 or the indexing fails.
		starsImagesList.Clear();							//reset the list before adding anything on it
		starsImagesList.Add(firstStarImage);
		starsImagesList.Add(secondStarImage);
		starsImagesList.Add(thirdStarImage);
	}

	private void Start()
	{
		// Panels are switched only when GameplayManager found a camera and a target. Otherwise
		// they stay as authored.
		if (GameplayManager.singleton.everythingSet)
		{
			gameHudPanel.gameObject.SetActive(true);
			gameOverPanel.gameObject.SetActive(false);
		}
	}
	#endregion

	#region GAMEPLAY UI METHODS
	public void ResetPanels()
	{
		// Reusing Start shows the HUD again and hides the game-over panel after a continue.
		Start();															//because everything was set to active in Awake, we only use the values in Start again
	}

	public void SetTutorialPanel(bool state)
	{
		tutorialPanel.gameObject.SetActive(state);
	}

	//update gameHud UI stuff
	public void UpdateNumberOfProjectilesText(int value)
	{
		numberOfProjectileLeftText.text = value.ToString();
	}

	//update game over panel stuff
	public void UpdateGameOverPanel(bool gameWon, int numberOfStars)
	{
		// Later steps override earlier ones. LevelManager's answer, when it exists, replaces the
		// next-level state taken from gameWon. The completed text replaces the won/lost text on a
		// finished last level. The continued/won check replaces the connection-based continue
		// state.
		gameHudPanel.gameObject.SetActive(false);
		gameOverPanel.gameObject.SetActive(true);
		//i18n
		gameOverText.text = gameWon ? gameWonString : gameLostString;		//if we won, show the won string, else show the lost string
		//if we have internet connection, we enable some buttons
		rateButton.interactable = continueButton.interactable = Utilities.CheckIfInternetConnection(); //do we have connection?
		nextLevelButton.interactable = gameWon;								//enable the next level button only if we won. We should also check if there is a connection available, because we then assure that the button will be enabled forever, no matter the condition set to gameWon in GameplayManager
		starsHolder.gameObject.SetActive(gameWon);							//if we won, show the stars panel
		
		//PLAYER WON - UPDATE STARS
		if (starsImagesList.Count > 0)
		{
			//stars are set only if the player has won
			//set every star to inactive
			for (int i = 0; i < starsImagesList.Count; i++)
			{
				// Every star is hidden first, then the first numberOfStars are shown, so a repeat
				// call leaves no stale star lit.
				starsImagesList[i].gameObject.SetActive(false);
			}
			//activate the stars according to their number
			for (int j = 0; j < numberOfStars; j++)
			{
				starsImagesList[j].gameObject.SetActive(true);
			}
		}

		//enable or disable the continue button. Enable only if we lost, and haven't continued the game
		continueButton.interactable = !GameplayManager.singleton.continuedGame && !gameWon;

		if (GamePreferences.singleton != null)
		{
			//enable continue button only if we allow unity ads
			continueButton.gameObject.SetActive(GamePreferences.singleton.ENABLE_UNITY_ADS);
			//enable rate button only if we allow it
			rateButton.gameObject.SetActive(GamePreferences.singleton.ENABLE_RATE_BUTTON);
		}
		else
		{
			Debug.LogError("We couldn't find the GamePreferences. Either you didn't start from the SplashScene, where it initializes, either you didn't create one.\nWe will use our default values.");
		}

		//if we use level manager to play all levels, then we enable next level set
		if (LevelManager.singleton != null)
		{
			//NEXT LEVELS
			//by default, we won't enable the next level button because the player must unlock the next level first
			bool nextLevelCondition = LevelManager.singleton.CheckIfCurrentLevelIsFinished();
			// Next level stays locked until the current level is marked finished, so a loss on a
			// new level leaves it disabled.
			nextLevelButton.interactable = nextLevelCondition;
			//disable the button if we have played all levels to not show next
			bool lastLevelCondition = LevelManager.singleton.CheckIfCurrentLevelIsLastLevel();
			// Hidden entirely on the last level.
			nextLevelButton.gameObject.SetActive(!lastLevelCondition);

			//if we finished current level and it is the last level, then show game completed earlier then game lost/won
			if (nextLevelCondition && lastLevelCondition)
			{
				gameOverText.text = gameCompletedString;
			}
		}
		//default values: no continue without the preferences
		continueButton.gameObject.SetActive(GamePreferences.singleton != null && GamePreferences.singleton.ENABLE_UNITY_ADS);
	}

	//method that executes if we press the continue button
	public void UIButton_ContinueGame()
	{
		GameplayManager.singleton.ContinueGame();
		Debug.LogError("You have tried to show an ad without the AdsManager in scene.");
	}

	public void UIButton_RetryGame()
	{
		GameplayManager.singleton.RetryGame();
		
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}
	
	public void UIButton_GoToMenu()
	{
		GameplayManager.singleton.GoToMenu();
		
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}
	
	//rate this game in the internet
	public void UIButton_RateGame()
	{
		if (GamePreferences.singleton != null)
		{
			Application.OpenURL(GamePreferences.singleton.URL_ANDROID_GAME);
		}
		else
		{
			Debug.LogError("You don't have the game preferences singleton in this scene. Please make sure that you start from the SplashScene. We will use the default settings from GameSettings class.");
			Application.OpenURL(GameSettings.URL_ANDROID_GAME);
		}

		//ad sound
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void UIButton_NextLevel()
	{
		//we can play the level only if we have unlocked it. the player can access a next level only by winning in this one
		//to disable the next level call multiple taps
		nextLevelButton.interactable = false;
		
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}


		
		if (LevelManager.singleton != null)
		{
			//always instantiate the next level from the currently used level
			LevelManager.singleton.SelectLevel(LevelManager.singleton.currentLevelIndex + 1);
		}
		else
		{
			Debug.LogError("You can't continue with the next level if you aren't coming from the menu scene.");
		}
		Debug.Log("Next level button pressed");
	}

	public void UIButton_CloseTutorial()
	{
		tutorialPanel.gameObject.SetActive(false);
		// Clearing the flag is what lets Update accept taps again. Hiding the panel alone does
		// not.
		GameplayManager.singleton.SetTutorialOff();

		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}
	#endregion
}

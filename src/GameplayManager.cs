using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one level. It turns taps into launches, counts shots, decides won or lost and drives the
/// game-over UI. Other scripts reach it through singleton.
/// </summary>
public class GameplayManager : MonoBehaviour 
{
	#region FIELDS SET THROUGH INSPECTOR
	[Tooltip("Number of shots the player has for this level.")]
	public int numberOfProjectilesForLevel = 3;
	[Tooltip("The target around which the player will make the structures.")]
	public Target target;
	[Tooltip("If the player is using a main camera, then please assign it here.")]
	public Camera mainCamera;
	[Tooltip("The projectile that will be shot by the player.")]
	public Projectile projectile;
	[Tooltip("Amount of force we add to the projectile. The larger the number, the faster it will be shot.")]
	public float forceToApply = 1000f;
	[Tooltip("Force mode to be applied on the projectile.")]
	public ForceMode forceMode;
	[Tooltip("Is there an object that we will rotate according to where the player touched the screen?")]
	public bool hasObjectToRotate;
	[Tooltip("The point of starting our projectile. It can be the gun, a catapult...")]
	public Transform projectileStartPoint;
	[Tooltip("The object to rotate when the bullet is shot.")]
	public Transform objectToRotate;
	[Tooltip("The duration it takes to rotate to a direction. The smaller the number the faster the object is rotated. This value is linear.")]
	public float objectRotationDuration = 0.5f;
	#endregion

	#region INTERNAL FIELDS
	public static GameplayManager singleton{get; private set;}
	public bool everythingSet = false;							//is everything set fine so that we can key in the game?
	public bool gameOver = false;
	public bool gameWon = false;
	public bool continuedGame = false;							//if false, the player hasn't continued yet
	private int currentNumberOfProjectiles;
	private bool finishedRotation = true;						//did the object rotate towards the desired location?
	public float waitForLastShootSeconds = 4f;
	public float minVelocityForTargetToCheck = 0.2f;			//if the target reaches this velocity by the change, then game won
	private bool canShoot = true;								//marker used to disable the player from shooting, either when the game is not supposed to, either because we are still waiting for last shoot results
	private bool isTutorialOn = false;
	#endregion

	#region MONOBEHAVIOUR METHODS
	/// <summary>
	/// Checks inspector references and fills gaps from the scene. everythingSet ends false when no
	/// camera or no target is found, and that keeps Update from accepting taps.
	/// </summary>
	private void Awake()
	{
		if (singleton == null)																	//Initialize our singleton the first time and if it is not already in the scene
		{
			singleton = this;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
		
		everythingSet = true;

		if (mainCamera == null)																	//if we aren't using the main camera, then set it here
		{
			mainCamera = Camera.main;															//if we haven't set one, we will try to use the main camera in scene
			Debug.LogWarning("Main camera isn't assigned in inspector. Trying to get the main camera of the scene.");
			
			if (mainCamera == null)																//we stop if we don't have a camera in the scene
			{
				everythingSet = false;
				Debug.LogError("We couldn't find a camera. Please assign it in the inspector");
			}
		}
		
		if (projectileStartPoint == null)														//if we didn't set the starting position where we launch our projectile, then we will try to use the camera
		{
			Debug.LogWarning("You haven't set a projectile start position. We will use the camera position instead.");
			// Relies on mainCamera having been resolved above.
			projectileStartPoint = mainCamera.transform;
		}
		
		if (objectToRotate == null)																//if we haven't attached an object to rotate, we won't use any
		{
			Debug.LogWarning("You set the that you have an object to rotate, but it is not set in the inspector.");
			hasObjectToRotate = false;
		}

		// Projectiles spawn at this position, so an enabled collider here would sit in their path.
		var projectileStartPointCollider = projectileStartPoint.GetComponent<Collider>();		//if we can find a collider, let's remove it
		if (projectileStartPointCollider != null)
		{
			projectileStartPointCollider.enabled = false;
			Debug.LogWarning("We've found that you had a collider attached to the projectiles start position. We will disable it, so the projectiles won't get stuck.");
		}

		//check the target
		if (target == null)
		{
			Debug.LogWarning("You haven't set the target in the Editor. Please make sure that you do this. I will try to get it from the scene.");
			target = FindObjectOfType<Target>();
			if (target == null)
			{
				everythingSet = false;
				Debug.LogError("You don't have a target in this level. We can't start the game without a target. We will declare the level as won.");
				// With no target the level counts as won straight from Awake. No shot has been
				// fired, so completion is 1 and three stars are awarded.
				GameWon();
			}
		}
	}
	
	private void Start()
	{	
		//reset all our values in case they changed from inspector
		currentNumberOfProjectiles = 0;
		gameOver = gameWon = continuedGame = false;
		canShoot = true;
		finishedRotation = true;
		GameplayUIController.singleton.UpdateNumberOfProjectilesText(numberOfProjectilesForLevel - currentNumberOfProjectiles);
		
		//check if the player is playing for the first time the game
		int gamesPlayed = SaveSystemManager.GetNumberOfGamesPlayed();
		// The tutorial shows only when the saved games-played count is exactly 1. While it is up,
		// taps are ignored until SetTutorialOff.
		isTutorialOn = gamesPlayed == 1;
		GameplayUIController.singleton.SetTutorialPanel(isTutorialOn);
		
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlayBackgroundMusic(SoundManager.singleton.gameBackgroundMusic);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}
	
	//here we will check if the player shoots
	private void Update()
	{
		// GetMouseButtonDown is true only on the frame the press starts, so holding the button
		// does not fire repeatedly.
		if (everythingSet && !gameWon && !gameOver && canShoot && !isTutorialOn && Input.GetMouseButtonDown(0))	//only new touchs
		{
			Shoot();
		}
	}

	private void OnDrawGizmos()
	{
		if (projectileStartPoint != null)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(projectileStartPoint.position, 0.3f);
		}
	}
	#endregion

	#region MAIN ACTIONS
	//here we will compute our direction and shoot
	private void Shoot()
	{
		//TAP POSITION
		Vector3 tapLocation = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f);		//we will use z = 10 as the distance between the screen and the scene/game
		// The tap is projected 10 units in front of the camera (the z set above). The projectile
		// aims from the start point toward that world point.
		Vector3 launchPosition = mainCamera.ScreenToWorldPoint(tapLocation);

		//LAUNCH OUR PROJECTILE
		if (hasObjectToRotate)																		//we rotate the object and only then we throw the bullet
		{
			// A tap during a rotation returns before the shot is counted, so it costs nothing.
			// Once a rotation starts, the shot is counted at once, although the launch happens
			// only when the rotation ends.
			if (finishedRotation)
			{
				StartCoroutine(RotateObject(launchPosition));
			}
			else
			{
				return;																				//wait until we finish rotating to throw this bullet
			}
		}
		else
		{
			LaunchProjectile(launchPosition);
		}

		// Count first, then check: CheckIfGameOver blocks further taps as soon as the count
		// reaches the level's total, so the counter never passes it.
		++currentNumberOfProjectiles;	//increment the number of projectiles
		CheckIfGameOver();

		GameplayUIController.singleton.UpdateNumberOfProjectilesText(numberOfProjectilesForLevel - currentNumberOfProjectiles);
	}

	//after we compute everything, we just need to launch the projectile
	private void LaunchProjectile(Vector3 positionToShoot)
	{
		var shootedProjectile = Instantiate(projectile,
											projectileStartPoint.position,
											Quaternion.identity);				//create the projectile from the fiels and assign it to a new variable. We are spawning them in the gun start position
		// The direction is normalized, so launch strength depends only on forceToApply and not on
		// how far away the tap landed.
		Vector3 directionToShoot = (positionToShoot - projectileStartPoint.position).normalized;//The direction is the difference between two positions
		shootedProjectile.ApplyForce(directionToShoot * forceToApply, forceMode);				//apply the force on the projectile

		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.shootSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	//rotates the object in the desired direction, so it looks realistically
	private IEnumerator RotateObject(Vector3 launchPosition)
	{
		finishedRotation = false;
		Vector3 positionToRotate = launchPosition - objectToRotate.position;						//get the direction by where we have to rotate the object
		Quaternion startingRotation = objectToRotate.rotation;
		Quaternion desiredRotation = Quaternion.LookRotation(positionToRotate, Vector3.up);
		float slerpPercentage = 0f;																//used for lerping between the two rotations
		// Progress per second. A duration of 0.5 gives a rate of 2, so the slerp completes after
		// about 0.5 seconds at any frame rate.
		float rate = 1f / objectRotationDuration;
		
		while (slerpPercentage < 1f)															//here we lerp to make the rotation more realistic to the player
		{
			slerpPercentage = slerpPercentage + (Time.deltaTime * rate);
			objectToRotate.rotation = Quaternion.Slerp(startingRotation, desiredRotation, slerpPercentage);			
			yield return null;
		}
		
		finishedRotation = true;
		LaunchProjectile(launchPosition);
	}
	
	//after we have run out of projectiles, we need to check if the player won the game
	private void CheckIfGameOver()
	{
		// Equality is enough because shooting is disabled the moment it holds.
		if (currentNumberOfProjectiles == numberOfProjectilesForLevel)
		{
			canShoot = false;																	//we disable shooting because the player ran out of projectiles for this level and we will wait until get the results before allowing him to make another move
			StartCoroutine(WaitForLastShoot(waitForLastShootSeconds));
		}
	}

	//here we will check after 3-4 seconds whether the last shoot is status won or game over
	private IEnumerator WaitForLastShoot(float checkDelay)
	{
		yield return new WaitForSeconds(checkDelay);						//wait for our target to fall or not...
		Debug.Log("We've waited for " + checkDelay + " seconds to see if the target touched the ground.");
		// GameWon may set gameWon during the wait. In that case no result is applied here.
		if (!gameWon)														//if we haven't won by chance in a previous wait...
		{
			Debug.Log("Target velocity: " + Mathf.Abs(target.myRigidbody.velocity.y));

			// The target is still moving vertically faster than the threshold, so check again
			// after another checkDelay. This repeats until it settles or the level is won.
			if (Mathf.Abs(target.myRigidbody.velocity.y) > minVelocityForTargetToCheck)
			{
				Debug.Log("The target didn't fall and its velocity is bigger than 0 so lets wait for a bit more.");
				StopCoroutine("WaitForLastShoot");
				StartCoroutine(WaitForLastShoot(checkDelay));				//continue the check after 3-4 seconds because the target didn't fall and its velocity is not small enough
			}
			else
			{
				Debug.Log("The target didn't fall and its velocity is 0 so we go to game over.");
				GameOver();													//the target didn't fell. let's go to game over scenario
			}
		}
	}
	#endregion

	#region GAME STATUS METHODS
	//UI stuff
	public void GameOver()
	{
		Debug.Log("Game Over. Game won: " + gameWon);
		GameplayUIController.singleton.UpdateGameOverPanel(gameWon, 0);
		ShowSimpleAd();

		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.gameOverSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void GameWon()
	{
		Debug.Log("Game Won");
		gameWon = true;
		
		//CHECK STARS FOR THE PLAYER
		//compute the completion rate of this level
		float completionRate = 1f - (float)currentNumberOfProjectiles / numberOfProjectilesForLevel;
		int numberOfStars = 0;
		if (completionRate >= 0)
		{
			numberOfStars++;
		}
		if (completionRate > 0.34f)
		{
			numberOfStars++;
		}
		if (completionRate > 0.66f)
		{
			numberOfStars++;
		}
		
		//save the stars and mark the level completion. Only when we finish the level for the first time
		if (LevelManager.singleton != null)
		{
			LevelManager.singleton.FinishNewLevel(numberOfStars);
		}
		else
		{
			Debug.LogWarning("You are probably testing the game in the editor, so we won't save anything to level manager.");
		}
		
		Debug.Log("Completion rate for level: " + completionRate.ToString("f3") + " Stars won: " + numberOfStars);
		GameplayUIController.singleton.UpdateGameOverPanel(gameWon, numberOfStars);

		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.gameWonSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}

		ShowSimpleAd();
	}

	/// <summary>
	/// Works once per level. It gives back one shot, clears won and lost, re-enables shooting and
	/// restores the HUD.
	/// </summary>
	public void ContinueGame()
	{
		if (!continuedGame)
		{
			//we may have activated that the player can continue the game, so we need to reactivate some things
			--currentNumberOfProjectiles;
			gameOver = gameWon = false;
			canShoot = true;
			continuedGame = true;
			GameplayUIController.singleton.ResetPanels();						//resets ui stuff
			GameplayUIController.singleton.UpdateNumberOfProjectilesText(numberOfProjectilesForLevel - currentNumberOfProjectiles);
		}
	}
	#endregion

	#region MENU BUTTONS METHODS
	public void RetryGame()
	{
		//load again the scene we currently are in
		SaveSystemManager.AddGamesPlayedPlayerData(1);
		if (FadeScreenManager.singleton != null)
		{
			FadeScreenManager.singleton.FadeIntoScene(SceneManager.GetActiveScene().name);
		}
		else
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
	
	public void GoToMenu()
	{
		// Fades if a fader exists, otherwise loads directly. The menu scene name comes from
		// LevelManager when present, else from the GameSettings default.
		if (FadeScreenManager.singleton != null)
		{
			if (LevelManager.singleton != null)
			{
				FadeScreenManager.singleton.FadeIntoScene(LevelManager.singleton.MENU_SCENE_NAME);
			}
			else
			{															
				FadeScreenManager.singleton.FadeIntoScene(GameSettings.MENU_SCENE);
			}
		}
		else
		{
			if (LevelManager.singleton != null)
			{
				SceneManager.LoadScene(LevelManager.singleton.MENU_SCENE_NAME);			//use the string stored in LevelManager
			}
			else
			{
				SceneManager.LoadScene(GameSettings.MENU_SCENE);						//use default string
			}
		}
	}
	#endregion

	#region ADS METHODS
	//ads stuff goes here
	private void ShowSimpleAd()
	{
		if (GamePreferences.singleton != null)
		{
			if (GamePreferences.singleton.ENABLE_UNITY_ADS)
			{
				if (SaveSystemManager.GetNumberOfGamesPlayed() % GamePreferences.singleton.SHOW_ADS_AFTER_NUMBER_OF_GAMES == 0 && !SaveSystemManager.GetPaidForRemoveAds() && !continuedGame)
				{
				}
			}
			else
			{
				Debug.LogWarning("You set the unity ads off in the GamePreferences class.");
			}
		}
		else
		{
			Debug.LogError("We couldn't find the GamePreferences. Either you didn't start from the SplashScene, where it initializes, either you didn't create one.\nWe will use our default values.");
			if (SaveSystemManager.GetNumberOfGamesPlayed() % GameSettings.SHOW_ADS_AFTER_NUMBER_OF_GAMES == 0 && !SaveSystemManager.GetPaidForRemoveAds() && !continuedGame)
			{
			}
		}
	}
	#endregion

	public void SetTutorialOff()
	{
		isTutorialOn = false;
	}
}

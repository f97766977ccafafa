/*
 * Plays the shooter game through scripted clicks, buttons and waits, then checks the HUD texts,
 * active scene, printed audio and messages, stars and PlayerPrefs. Level1 closes the tutorial, Hit
 * knocks the target down, and the miss strings spend shots without hitting. The tests chain them
 * to reach a win, a loss or the next level. A few steps call the game's managers directly or set
 * fields, such as the target's velocity or the ads flag, to reach a case that clicks alone do not.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ShooterTests
{
    /// <summary>
    /// The tutorial is shown 1.5 s into the level and must be closed before a tap can shoot.
    /// </summary>
    const string Level1 = "wait 1.5\nbutton CloseTutorial\n";
    /// <summary>
    /// Two seconds after the intro, a tap at (960, 493) aims at the target; 3 s lets it fall.
    /// </summary>
    const string Hit = "click 960 493\nwait 3\n";
    const string TwoMisses = "click 100 1000\nwait 0.6\nclick 1800 1000\nwait 0.6\n";
    const string ThreeMisses = TwoMisses + "click 100 100\nwait 0.6\n";

    /// <summary>
    /// Find gives null for an inactive object, so this throws if the named text is hidden.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void S1_ALevelStartsWithShotsTutorialAndMusic()
    {
        string output = Start("shooter", "wait 1.5\nshow");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Contains("GameplayUI/Hud/ShotsLeft at (0, 0): text \"3\"", output);
        Assert.Contains("GameplayUI/Tutorial/CloseTutorial at (0, 0): button", output);
        Assert.Contains("Audio: background music (pitch 1, loop)", output);
    }

    [Fact]
    public void S1_ALevelWithNoTargetIsWon()
    {
        Start("shooter", "wait 1.5");
        // Registers a level with no target under a new scene name; the load takes effect in the
        // next Host.Run frame.
        Host.scenes["Empty"] = () => Scenes.Level(false, false);
        SceneManager.LoadScene("Empty");
        Assert.Contains("Game Won", Capture(() => Host.Run(0.1f)));
        Assert.Equal("G O O D  J O B", Text("GameOverText"));
        Assert.NotNull(Find("Star3"));
    }

    [Fact]
    public void S2_S3_ClosingTheTutorialLetsATapTurnTheGunThenShoot()
    {
        Assert.DoesNotContain("shoot", Start("shooter", "wait 1.5\nclick 960 493\nwait 1"));
        Assert.Equal("3", Text("ShotsLeft"));
        // After closing the tutorial, the tap turns the gun within 0.2 s but fires nothing yet.
        Assert.DoesNotContain("shoot", Type("button CloseTutorial\nclick 960 493\nwait 0.2"));
        Assert.NotEqual(Quaternion.identity, Find("Gun").transform.rotation);
        Assert.Null(Find("Projectile(Clone)"));
        // By 0.6 s after the tap the shot has gone: the clip plays, a projectile exists, and one
        // shot is spent.
        Assert.Contains("Audio: shoot (pitch 1)", Type("wait 0.4"));
        Assert.NotNull(Find("Projectile(Clone)"));
        Assert.Equal("2", Text("ShotsLeft"));
    }

    [Fact]
    public void S4_KnockingTheTargetDownWinsAndSavesTheStars()
    {
        string output = Start("shooter", Level1 + Hit);
        Assert.Contains("Stars won: 3", output);
        Assert.Equal("G O O D  J O B", Text("GameOverText"));
        Assert.NotNull(Find("Star3"));
        Assert.True(Find("Next").GetComponent<Button>().interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_FINISHED_Level1"));
        // The three stars saved for Level1 are still there after a further FinishNewLevel(1) call.
        LevelManager.singleton.FinishNewLevel(1);
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_STARS_Level1"));
    }

    [Fact]
    public void StarsFollowTheShotsUsed()
    {
        Start("shooter", Level1 + TwoMisses);
        Capture(GameplayManager.singleton.GameWon);
        // Two shots spent before the win leave one star.
        Assert.NotNull(Find("Star1"));
        Assert.Null(Find("Star2"));
        Assert.Contains("Stars won: 1", Start("shooter", Level1 + TwoMisses + Hit));
    }

    [Fact]
    public void S5_OutOfShotsItWaitsWhileTheTargetMovesThenLoses()
    {
        Start("shooter", Level1 + ThreeMisses + "wait 3");
        // With all shots spent, a moving target holds off the loss until it settles.
        Get<Target>().myRigidbody.velocity = new Vector3(0, 5, 0);
        string output = Type("wait 1");
        Assert.Contains("lets wait for a bit more", output);
        Assert.Null(Find("GameOver"));
        Assert.Contains("Y O U  L O S T", Type("wait 4\nshow"));
        Assert.False(Find("Next").GetComponent<Button>().interactable);
    }

    [Fact]
    public void S6_ContinueGivesOneShotBackOnce()
    {
        Start("shooter", Level1 + ThreeMisses + "wait 5");
        // With ads disabled, Continue only prints that it is not active.
        Assert.Contains("not active", Type("button Continue"));
        GamePreferences.singleton.ENABLE_UNITY_ADS = true;
        Assert.DoesNotContain("not active", Type("button Retry\nwait 1.5\n" + ThreeMisses + "wait 5\nbutton Continue"));
        // After the ads flag is set and the level is lost again, continuing gives back one shot
        // and hides GameOver.
        Capture(GameplayUIController.singleton.UIButton_ContinueGame);
        Assert.Equal("1", Text("ShotsLeft"));
        Assert.Null(Find("GameOver"));
    }

    [Fact]
    public void S7_RetryCountsAGameAndPlaysTheLevelAgainWithoutTutorial()
    {
        Start("shooter", Level1 + ThreeMisses + "wait 5");
        // Retry neither restarts the music nor shows the tutorial again, but counts a second game
        // played.
        Assert.DoesNotContain("background music", Type("button Retry\nwait 1.5"));
        Assert.Equal(2, SaveSystemManager.GetNumberOfGamesPlayed());
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("3", Text("ShotsLeft"));
        Assert.Null(Find("CloseTutorial"));
    }

    [Fact]
    public void S8_S9_MenuLoadsTheMenuAndRateOpensTheStore()
    {
        string output = Start("shooter", Level1 + Hit + "button Rate\nbutton Menu\nwait 1.5");
        Assert.Contains("OpenURL: " + GameSettings.URL_ANDROID_GAME, output);
        Assert.Equal(GameSettings.MENU_SCENE, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void S10_NextLevelThenTheLastLevelCompletesTheGame()
    {
        // Next loads Level2; a hit there wins the last level, so the text reads complete and there
        // is no Next button.
        Start("shooter", Level1 + Hit + "button Next\nwait 1.5");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Type(Hit);
        Assert.Equal("G A M E  C O M P L E T E", Text("GameOverText"));
        Assert.Null(Find("Next"));
    }
}

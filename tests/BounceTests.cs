/*
 * Plays the bounce game through the scripted commands of Game.Start and Game.Type, then checks
 * what it printed, the live objects, Time.timeScale and PlayerPrefs. Each Start begins on a fresh
 * prefs file with Random seeded to 1, so the rolls repeat from run to run. Type goes on in the
 * same session, so a check can follow a first run and then continue it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class BounceTests
{
    /// <summary>
    /// Waits for the intro, starts with Space, and waits 0.4 s; B4 shows that this is enough for
    /// the first landing, scored 1.
    /// </summary>
    const string StartAndLand = "wait 0.2\npress Space\nwait 0.4\n";

    [Fact]
    public void B1_TheSceneFitsTheCameraShowsTheBestAndBounces()
    {
        string shown = Start("bounce", "wait 0.75\nshow");
        // With a 1080 by 1920 screen the aspect is 0.5625, so the expected size is 6 * 1.05 /
        // 0.5625 / 2 = 5.6.
        Assert.Equal(6 * 1.05f / (1080f / 1920) / 2, Camera.main.orthographicSize, 3);
        Assert.Contains("Intro/Best at (0, 0): text \"Best: 0\"", shown);
        // After 0.75 s the player is somewhere in its bounce, so only a range is checked.
        Assert.InRange(Find("Player").transform.position.y, -1.9f, 3.3f);
    }

    [Fact]
    public void B2_AKeyStartsOnDesktopAndTheStartButtonOnMobile()
    {
        // On desktop any key starts, and the Start button is never shown (Find gives null for a
        // missing or inactive object).
        string shown = Start("bounce", "wait 0.2\npress A\nwait 1.2\nshow");
        Assert.True(Get<GameManager>().isStarted);
        Assert.DoesNotContain("Intro", shown);
        Assert.Contains("InGame at (0, 0): group alpha 1", shown);
        Assert.Null(Find("Start"));

        // On mobile the same key press leaves the game unstarted, and only the Start button starts
        // it.
        Start("bounce --mobile", "wait 0.2\npress A\nwait 0.2");
        Assert.False(Get<GameManager>().isStarted);
        Type("button Start\nwait 0.1");
        Assert.True(Get<GameManager>().isStarted);
    }

    [Fact]
    public void B3_ArrowsAndTouchesSteerAndReleaseStops()
    {
        Start("bounce", "wait 0.2\npress Space\nwait 0.1\npress LeftArrow\nwait 0.3\nrelease LeftArrow\nwait 0.5");
        float x = Find("Player").transform.position.x;
        Assert.True(x < -0.5f, "moved left: " + x);
        Type("wait 0.3");
        // Precision 1 compares to one decimal place, so the player must not drift once the arrow
        // is released.
        Assert.Equal(x, Find("Player").transform.position.x, 1);

        // x = 1000 lies in the right half of the 1080 px wide screen, so the touch steers right.
        Start("bounce --mobile", "wait 0.2\nbutton Start\ntouch 1000 500\nwait 0.3\nuntouch\nwait 0.1");
        Assert.True(Find("Player").transform.position.x > 0.5f);
    }

    [Fact]
    public void B4_ALandingScoresWithSpeedSoundEffectAndSinking()
    {
        string output = Start("bounce", StartAndLand + "wait 0.3\nshow");
        // The first landing plays the point clip at pitch 1.04 and raises timeScale by 1/300.
        Assert.Contains("Audio: point (pitch 1.04)", output);
        Assert.Contains("InGame/Score at (0, 0): text \"1\"", output);
        Assert.Equal(1 + 1 / 300f, Time.timeScale, 5);
        Assert.NotNull(Find("Background(Clone)"));
        // The platform just landed on has sunk below -2.5 within 0.3 s.
        Assert.True(Find("Platform 2").transform.position.y < -2.5f);
    }

    [Fact]
    public void B5_AMissSavesTheScoresPlaysGameOverAndReloadsWithTheNewBest()
    {
        Start("bounce", StartAndLand);
        // Two seconds with no second press is a miss: the scores are saved and the scene reloads
        // showing the new best.
        string output = Type("wait 2\nshow");
        Assert.Contains("Audio: game over (pitch 1)", output);
        Assert.Equal(1, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_SCORE"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEOVER_COUNT"));
        Assert.Contains("Best: 1", output);
        Assert.False(Get<GameManager>().isStarted);

        Start("bounce", "wait 0.52\npress Space\nwait 0.1");
        // The player is moved to (5, 0) just after starting; a further second must pass with no
        // exception text and the game still started.
        Find("Player").transform.position = new Vector3(5, 0);
        Assert.DoesNotContain("Exception", Type("wait 1"));
        Assert.True(Get<GameManager>().isStarted);
    }

    [Fact]
    public void B6_B7_TheLeaderboardAndUrlButtonsPrintTheirOutputs()
    {
        string output = Start("bounce", "wait 0.1\nbutton Leaderboard\nbutton Url");
        Assert.Contains("OnClickedOpenLeaderboard : works only on mobile", output);
        Assert.Contains("ExternalEval: window.open('http://games-studio.example')", output);
    }

    [Fact]
    public void PenaltiesAreNotRolledAtALowScore()
    {
        Start("bounce", "wait 0.1");
        var platform = Get<Platform>();
        // At point 2 neither penalty is rolled, and at 6 both are, while x2 turns up at either
        // over 300 rolls.
        foreach (int point in new[] { 2, 6 })
        {
            Get<GameManager>().point = point;
            var types = Enumerable.Range(0, 300).Select(i => { platform.MoveUp(); return platform.platformType; }).ToList();
            Assert.Contains(PlatformType.x2, types);
            Assert.Equal(point > 5, types.Contains(PlatformType.minus5));
            Assert.Equal(point > 2, types.Contains(PlatformType.minus1));
        }
    }

    [Fact]
    public void TheGameOverCounterResetsAtItsThreshold()
    {
        Start("bounce", "wait 0.1");
        var gm = Get<GameManager>();
        // Four calls count up to 4 without an ad; the fifth shows it and puts the counter back to
        // 0.
        string output = Capture(() => { for (int i = 0; i < 4; i++) gm.ShowAds(); });
        Assert.Equal(4, PlayerPrefs.GetInt("GAMEOVER_COUNT"));
        Assert.DoesNotContain("Warning", output);
        Assert.Contains("Warning: Very Simple Ad", Capture(gm.ShowAds));
        Assert.Equal(0, PlayerPrefs.GetInt("GAMEOVER_COUNT"));
    }

    [Fact]
    public void ALowerScoreLeavesTheBest()
    {
        Start("bounce");
        // The best is only raised: 5 then 3 leaves best 5 and last 3.
        Util.SetLastScore(5);
        Util.SetLastScore(3);
        Assert.Equal(5, Util.GetBestScore());
        Assert.Equal(3, PlayerPrefs.GetInt("LAST_SCORE"));
    }
}

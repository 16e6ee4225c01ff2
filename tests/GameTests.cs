using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-ins and the scene keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the player does and the rules it rests on, through the example's scene and the stand-in's frames.
/// </summary>
public class GameTests {
	
	/// <summary>
	/// A prefix joined to item names to build the purchase pref keys the tests set.
	/// </summary>
	private const string Paid = "com.bratevex.zombinladen.";
	
	/// <summary>
	/// A new scene after its first frame; each of the prefs is set to 1 before it starts.
	/// </summary>
	private static GameScene Play(float fZombieWait, string sGameMode = "Endless", params string[] arrPrefs) {
		// Without this reset, objects from an earlier test would stay in Host's lists and would
		// still get Start and Update, and the clock would keep counting from where it stopped.
		Host.Reset();
		BCFG.BCFGAds.Popups = 0;
		OpenFeintController.HighScores.Clear();
		OpenFeintController.Achievements.Clear();
		// Prefs are set before the scene is built and before its first frame, so Start reads them.
		// For example, "Best Score Endless" = 1 shows as "Best:1".
		foreach (string sPref in arrPrefs) {
			PlayerPrefs.SetInt(sPref, 1);
		}
		GameScene gsScene = new GameScene(sGameMode);
		// The wait is set between construction and the first frame, and that frame's Update starts
		// every free grave with it.
		gsScene.GraveController.ZombieWait = fZombieWait;
		gsScene.Run(GameScene.FrameTime);
		return gsScene;
	}
	
	private static string LastClip(GameScene gsScene) {
		// Throws when no clip has been played yet.
		return gsScene.SoundEffects.Played[gsScene.SoundEffects.Played.Count - 1].name;
	}
	
	private static int Played(GameScene gsScene, string sClip) {
		return gsScene.SoundEffects.Played.FindAll(acAux => acAux.name == sClip).Count;
	}
	
	private static string LastLabel() {
		// FindLast returns the newest label, because GameObject's constructor appends to
		// Host.Objects.
		return Host.Objects.FindLast(goAux => goAux.name == "Points(Clone)").GetComponent<SpriteText>().Text;
	}
	
	private static int LivesLost(GameScene gsScene) {
		int iLives;
		return gsScene.LivesLost(out iLives);
	}
	
	private static void Miss(GameScene gsScene, int iTimes) {
		for (int i = 0; i < iTimes; i++) {
			// Calls addError directly, so a life is lost without any grave going back.
			gsScene.ScoreController.addError(Vector3.zero);
		}
	}
	
	private static bool Rises(Grave gGrave, Utils.eZOMBIE_TYPE eType, string sSprite) {
		// Restarts the grave up to 200 times and reports whether that sprite ever showed; false
		// means it never did in 200 starts.
		for (int i = 0; i < 200; i++) {
			gGrave.StartGrave(eType, 0f);
			if (GameScene.ShownSprite(gGrave).name == sSprite) {
				return true;
			}
		}
		return false;
	}
	
	[Fact]
	public void RiseByType_ShowsASpriteOfTheTypeThatRisesWithItsVoice() {
		GameScene gsScene = Play(0f);
		Grave gGrave = gsScene.GraveController.ListGraves[0];
		gGrave.StartOsama(0f);
		Assert.Equal("Osama", GameScene.ShownSprite(gGrave).name);
		Assert.StartsWith("zombie", LastClip(gsScene));
		
		Assert.True(Rises(gGrave, Utils.eZOMBIE_TYPE.EASY, "Cowboy"));
		Assert.Equal("cowboy voice", LastClip(gsScene));
		// 0.5 s is 15 frames. By then the zombie has finished rising and stands about 5 units
		// above its grave.
		gsScene.Run(0.5f);
		Assert.False(gGrave.isEntering());
		Assert.InRange(gGrave.Zombie.transform.position.y - gGrave.transform.position.y, 4.8f, 5.2f);
	}
	
	[Fact]
	public void RiseByType_LastSpecialOnlyOnceUnlocked() {
		GameScene gsScene = Play(0f);
		Grave gGrave = gsScene.GraveController.ListGraves[0];
		// Without the unlock pref, that sprite never shows in 200 starts.
		Assert.False(Rises(gGrave, Utils.eZOMBIE_TYPE.SPECIAL, "Stiv"));
		PlayerPrefs.SetInt(Paid + "stivworks", 1);
		Assert.True(Rises(gGrave, Utils.eZOMBIE_TYPE.SPECIAL, "Stiv"));
		Assert.Equal("Stiv voice", LastClip(gsScene));
	}
	
	[Fact]
	public void RiseByIndex_ShowsThatSpriteWithItsVoiceAndImmortalRefusesHits() {
		GameScene gsScene = Play(0f);
		Grave gGrave = gsScene.GraveController.ListGraves[0];
		// The index follows ShownSprite's order: 0 is the first sprite, 1 to 8 the easy list (so 2
		// is the second easy sprite), 9 to 11 medium, 12 to 14 hard, 15 and 16 bonus, and 17 = 1 +
		// 8 + 3 + 3 + 2 the first special sprite.
		gGrave.StartGrave(2, 0f);
		Assert.Equal("Cowboy", GameScene.ShownSprite(gGrave).name);
		Assert.Equal("cowboy voice", LastClip(gsScene));
		gGrave.StartGrave(17, 0f);
		Assert.Equal("Beethoven", GameScene.ShownSprite(gGrave).name);
		Assert.Equal("Beethoven melody", LastClip(gsScene));
		
		// The third argument makes the zombie immortal with a 1 s wait. The touch at 0.5 s scores
		// nothing; after 1.5 s more it has gone back, cost a life and lost its immortality.
		gGrave.StartGrave(5, 1f, true);
		gsScene.Run(0.5f);
		gGrave.Zombie.Touch();
		Assert.Equal(0, gsScene.ScoreController.Score);
		Assert.True(gGrave.wasAlive());
		gsScene.Run(1.5f);
		Assert.False(gGrave.Immortal);
		Assert.Equal(1, LivesLost(gsScene));
		
		// The kill reports the type of the index, not that of an earlier start by type.
		gGrave.StartGrave(Utils.eZOMBIE_TYPE.BONUS, 0f);
		// Had the bonus type stuck, this kill would win back the lost life and LivesLost would
		// drop to 0.
		gGrave.StartGrave(2, 0f);
		gGrave.Zombie.Touch();
		Assert.Equal(1, LivesLost(gsScene));
	}
	
	[Fact]
	public void GoBack_AfterItsWaitCostsALifeOrPointsWhenTimed() {
		GameScene gsScene = Play(0f);
		Grave gGrave = gsScene.GraveController.ListGraves[0];
		gGrave.StartGrave(Utils.eZOMBIE_TYPE.MEDIUM, 1f);
		// With a 1 s wait the grave has not yet gone back at 1.2 s; by 1.8 s it has, costing one
		// life.
		gsScene.Run(1.2f);
		Assert.Equal(0, LivesLost(gsScene));
		gsScene.Run(0.6f);
		Assert.Equal(1, LivesLost(gsScene));
		Assert.Equal(1, Played(gsScene, "error"));
		Assert.Contains(Host.Objects, goAux => goAux.name == "ClickError(Clone)");
		// The others were started with no wait and stay.
		Assert.DoesNotContain(gsScene.GraveController.ListGraves, gAux => gAux.isFree() || gAux.isLeaving());
		
		gsScene = Play(0f, "Timed");
		gsScene.ScoreController.addScore(new ScoreArgs(100, Vector3.zero));
		gsScene.GraveController.ListGraves[0].StartGrave(Utils.eZOMBIE_TYPE.MEDIUM, 1f);
		gsScene.Run(1.8f);
		// In timed mode, going back takes 50 of the 100 points instead of a life, and no error
		// sound plays.
		Assert.Equal(50, gsScene.ScoreController.Score);
		Assert.Equal(0, Played(gsScene, "error"));
	}
	
	[Fact]
	public void Hit_ScoresOnceAndMoreTheQuickerItWas() {
		GameScene gsScene = Play(0f);
		List<Grave> listGraves = gsScene.GraveController.ListGraves;
		gsScene.Run(0.4f);
		listGraves[0].Zombie.Touch();
		int iQuick = gsScene.ScoreController.Score;
		// The label is Color.yellow's ToString text followed directly by the points.
		Assert.Equal(Color.yellow + "" + iQuick, LastLabel());
		Assert.Equal("Dead", GameScene.ShownSprite(listGraves[0]).Animation);
		Assert.Equal("hit", LastClip(gsScene));
		gsScene.Run(1f);
		listGraves[1].FastKill = true;
		listGraves[1].Zombie.Touch();
		// GraveController.ZombieKilled gives 100 − 50 × seconds stood, at least 10. For example,
		// 1.4 s gives 100 − 70 = 30, inside the 10 to 60 asserted here and below the quicker kill.
		Assert.True(iQuick > gsScene.ScoreController.Score - iQuick);
		Assert.InRange(gsScene.ScoreController.Score - iQuick, 10, 60);
		
		// The fast kill sinks in 0.3 s and its grave rises again; the other sinks for longer.
		gsScene.Run(0.4f);
		Assert.True(listGraves[1].wasAlive());
		Assert.Equal(0, LivesLost(gsScene));
		listGraves[2].Zombie.Touch();
		gsScene.Run(0.4f);
		Assert.False(listGraves[2].wasAlive());
	}
	
	[Fact]
	public void Hit_IsRefusedWhenFreeDeadPausedOrAfterGameOver() {
		GameScene gsScene = Play(0f);
		List<Grave> listGraves = gsScene.GraveController.ListGraves;
		// The touches hit, in turn, a freed grave, a paused one, a kill and a repeat on the same
		// dead zombie, and a grave after the third miss has ended the game; only the kill counts.
		listGraves[1].Restart();
		listGraves[1].Zombie.Touch();
		gsScene.GraveController.Pause();
		listGraves[2].Zombie.Touch();
		gsScene.GraveController.Resume();
		listGraves[0].Zombie.Touch();
		listGraves[0].Zombie.Touch();
		Miss(gsScene, 3);
		listGraves[3].Zombie.Touch();
		Assert.Equal(1, Played(gsScene, "hit"));
		Assert.Single(Host.Objects, goAux => goAux.name == "Points(Clone)");
	}
	
	[Fact]
	public void BonusKill_WinsBackALifeAndTwoUnlockAnAchievement() {
		GameScene gsScene = Play(0f);
		Grave gGrave = gsScene.GraveController.ListGraves[0];
		// Two lives are lost first, so each bonus kill brings the count down by one: 2 to 1, then
		// 1 to 0.
		Miss(gsScene, 2);
		for (int i = 1; i <= 2; i++) {
			gGrave.StartGrave(Utils.eZOMBIE_TYPE.BONUS, 0f);
			gGrave.Zombie.Touch();
			Assert.Equal(2 - i, LivesLost(gsScene));
			Assert.Equal(i == 2, OpenFeintController.Achievements.Contains(1227942));
		}
		Assert.Equal("Off", gsScene.ScoreController.ListErrorSpriteAds[0].Animation);
	}
	
	[Fact]
	public void Pause_FreezesTheWaitAndTheClock() {
		GameScene gsScene = Play(1f);
		gsScene.Run(0.5f);
		// With a 1 s wait, the zombie is still waiting at 0.5 s. Three paused seconds must leave
		// its position, and the time it has waited, unchanged.
		Vector3 v3Zombie = gsScene.GraveController.ListGraves[0].Zombie.transform.position;
		gsScene.GraveController.Pause();
		gsScene.Run(3f);
		Assert.Equal(v3Zombie, gsScene.GraveController.ListGraves[0].Zombie.transform.position);
		gsScene.GraveController.Resume();
		gsScene.Run(0.5f);
		Assert.Equal(0, LivesLost(gsScene));
		gsScene.Run(1f);
		// The remaining 0.5 s of wait runs after Resume, and then three lives are lost.
		Assert.Equal(3, LivesLost(gsScene));
		
		gsScene = Play(0f, "Timed");
		gsScene.GraveController.Pause();
		gsScene.Run(3f);
		// The clock holds at "1:00" through three paused seconds and shows "0:59" only 1.05 s
		// after Resume.
		Assert.Equal("1:00", gsScene.ScoreController.TimeTextAds.Text);
		gsScene.GraveController.Resume();
		gsScene.Run(1.05f);
		Assert.Equal("0:59", gsScene.ScoreController.TimeTextAds.Text);
	}
	
	[Fact]
	public void Points_LabelShowsTheGainInYellowOrALossInRedThenGoes() {
		GameScene gsScene = Play(0f);
		// Instantiate redirects the Points clone's SpriteText field to the clone's own component,
		// so the prefab's text stays null.
		GameObject goPoints = (GameObject)Object.Instantiate(gsScene.ScoreController.PointsPrefab, Vector3.zero, Quaternion.identity);
		goPoints.SendMessage("setScore", 120);
		Assert.Equal(Color.yellow + "120", goPoints.GetComponent<SpriteText>().Text);
		Assert.Null(gsScene.ScoreController.PointsPrefab.GetComponent<SpriteText>().Text);
		gsScene.Run(2.1f);
		// The label destroys itself within 2.1 s, and Host drops it at the end of that frame.
		Assert.DoesNotContain(goPoints, Host.Objects);
		goPoints = (GameObject)Object.Instantiate(gsScene.ScoreController.PointsPrefab, Vector3.zero, Quaternion.identity);
		goPoints.SendMessage("setScore", -30);
		Assert.Equal(Color.red + "-30", goPoints.GetComponent<SpriteText>().Text);
	}
	
	[Fact]
	public void Score_CapsAtTheTopStopsAtZeroAndPlaysTheBestSoundOnce() {
		GameScene gsScene = Play(0f);
		ScoreController scScore = gsScene.ScoreController;
		PlayerPrefs.SetInt("Best Score Endless", 500);
		// Restart makes the score read the best of 500 just set. 400 stays below it, 600 passes
		// it, and the sound plays only once even as the score climbs further.
		scScore.Restart();
		scScore.addScore(new ScoreArgs(400, Vector3.zero));
		Assert.Equal(0, Played(gsScene, "best score passed"));
		scScore.addScore(new ScoreArgs(200, Vector3.zero));
		scScore.addScore(new ScoreArgs(998400, Vector3.zero));
		Assert.Equal(1, Played(gsScene, "best score passed"));
		
		scScore.addScore(new ScoreArgs(2000, Vector3.zero));
		// The score was 400 + 200 + 998400 = 999000, so adding 2000 caps at 999999 and the label
		// shows the 999 actually gained.
		Assert.Equal(999999, scScore.Score);
		Assert.Equal("999999", scScore.ScoreSpriteAds.Text);
		Assert.Equal(Color.yellow + "999", LastLabel());
		scScore.subScore(new ScoreArgs(1000500, Vector3.zero));
		Assert.Equal(0, scScore.Score);
		// The loss stops at zero, and the label shows the 999999 actually taken, not the 1000500
		// asked for.
		Assert.Equal(Color.red + "-999999", LastLabel());
	}
	
	[Fact]
	public void Lives_EachMissLightsTheNextLifeAndTheThirdEndsTheGame() {
		GameScene gsScene = Play(0f);
		Miss(gsScene, 1);
		// The first miss lights index 0 in both HUD lists at once.
		Assert.Equal("On", gsScene.ScoreController.ListErrorSprite[0].Animation);
		Assert.Equal("On", gsScene.ScoreController.ListErrorSpriteAds[0].Animation);
		Assert.Equal("error", LastClip(gsScene));
		Assert.Contains(Host.Objects, goAux => goAux.name == "ClickError(Clone)");
		gsScene.Run(1.1f);
		// The error mark clone is gone within 1.1 s.
		Assert.DoesNotContain(Host.Objects, goAux => goAux.name == "ClickError(Clone)");
		Miss(gsScene, 1);
		Assert.Equal(0, Played(gsScene, "game over"));
		Miss(gsScene, 1);
		Assert.Equal(1, Played(gsScene, "game over"));
	}
	
	[Fact]
	public void Hud_LivesAndLayoutFollowThePurchases() {
		int iLives;
		GameScene gsScene = Play(0f, "Endless", "Best Score Endless");
		Assert.Equal("Best:1", gsScene.ScoreController.BestScoreTextAds.Text);
		Assert.Null(GameObject.Find("ScoreUI"));
		Assert.NotNull(GameObject.Find("ScoreLiteUI"));
		gsScene.LivesLost(out iLives);
		Assert.Equal(3, iLives);
		// The number of lives follows the purchase prefs: none gives 3, one gives 4, both give 5.
		Play(0f, "Endless", Paid + "extralife1").LivesLost(out iLives);
		Assert.Equal(4, iLives);
		Play(0f, "Endless", Paid + "extralife1", Paid + "extralife2").LivesLost(out iLives);
		Assert.Equal(5, iLives);
		gsScene = Play(0f, "Endless", Paid + "noads");
		// The no-ads pref swaps the active HUD, and three misses still end the game.
		Assert.NotNull(GameObject.Find("ScoreUI"));
		Assert.Null(GameObject.Find("ScoreLiteUI"));
		Miss(gsScene, 3);
		Assert.Equal(1, Played(gsScene, "game over"));
	}
	
	[Fact]
	public void GameOver_SavesTheBestSubmitsItAndBringsInThePanel() {
		GameScene gsScene = Play(0f);
		// The timed best is kept under a separate key, so the endless best becomes 25000 although
		// 45000 is stored there.
		PlayerPrefs.SetInt("Best Score Timed", 45000);
		gsScene.ScoreController.addScore(new ScoreArgs(25000, Vector3.zero));
		Miss(gsScene, 3);
		Assert.Equal(25000, PlayerPrefs.GetInt("Best Score Endless"));
		Assert.Equal("25000", gsScene.ScoreController.FinalBestScoreText.Text);
		Assert.Contains("905707:25000", OpenFeintController.HighScores);
		Assert.Equal(new List<int> { 1227892, 1227832 }, OpenFeintController.Achievements);
		Assert.Contains("Match", FlurryAndroid.EndedEvents);
		
		// The panel comes in between 2.9 s and 3.1 s after game over, and the graves are freed
		// when it does.
		gsScene.Run(2.9f);
		Assert.Null(gsScene.UIManager.CurrentPanel);
		Assert.DoesNotContain(gsScene.GraveController.ListGraves, gAux => gAux.isFree());
		gsScene.Run(0.2f);
		Assert.Equal("Game Over Panel", gsScene.UIManager.CurrentPanel);
		Assert.All(gsScene.GraveController.ListGraves, gAux => Assert.True(gAux.isFree()));
		gsScene.Run(1.1f);
		// About 1.1 s after the panel, the new-best mark has grown to a scale of 0.5 and its sound
		// has played once.
		Assert.Equal(0.5f, gsScene.ScoreController.NewBestScore.localScale.x, 3);
		Assert.Equal(1, Played(gsScene, "new best score"));
		Assert.Equal(1, BCFG.BCFGAds.Popups);
	}
	
	[Fact]
	public void Ads_ShowAtMostTwiceAndTenMinutesApart() {
		GameScene gsScene = Play(0f);
		// The first round shows it; the next, sooner than 600 s, does not; one 600 s on does; then none.
		float[] arrGaps = { 0f, 0f, 600f, 600f };
		int[] arrPopups = { 1, 1, 2, 2 };
		for (int i = 0; i < arrGaps.Length; i++) {
			// One frame of the gap's length moves the clock forward by that much in a single step.
			Host.Frame(arrGaps[i]);
			gsScene.GraveController.Restart();
			Miss(gsScene, 3);
			// Waits past the game-over delay and 1.1 s more, the time at which a popup would
			// appear.
			gsScene.Run(gsScene.ScoreController.GameOverTime + 1.1f);
			Assert.Equal(arrPopups[i], BCFG.BCFGAds.Popups);
		}
	}
	
	[Fact]
	public void Timed_ClockCountsDownAndEndsTheGameAtZero() {
		GameScene gsScene = Play(0f, "Timed");
		Assert.Equal("1:00", gsScene.ScoreController.TimeTextAds.Text);
		gsScene.Run(1.05f);
		Assert.Equal("0:59", gsScene.ScoreController.TimeTextAds.Text);
		// 1.05 + 58.5 = 59.55 s is still short of the 60 s round; one more second ends it.
		gsScene.Run(58.5f);
		Assert.Equal(0, Played(gsScene, "game over"));
		gsScene.Run(1f);
		Assert.Equal("0:00", gsScene.ScoreController.TimeText.Text);
		Assert.Equal(1, Played(gsScene, "game over"));
	}
	
	[Fact]
	public void PlayAgain_ResetsTheRoundAndShowsTheNewBest() {
		GameScene gsScene = Play(0f);
		gsScene.ScoreController.addScore(new ScoreArgs(300, Vector3.zero));
		Miss(gsScene, 3);
		gsScene.Run(4.5f);
		// By 4.5 s after game over the panel is up. Restart must clear the score, the lives and
		// the new-best mark, and keep the best of 300.
		gsScene.GraveController.Restart();
		Assert.Equal("0", gsScene.ScoreController.ScoreSpriteAds.Text);
		Assert.Equal("Best:300", gsScene.ScoreController.BestScoreTextAds.Text);
		Assert.Equal(0, LivesLost(gsScene));
		Assert.Equal(0f, gsScene.ScoreController.NewBestScore.localScale.x);
		gsScene.Run(0.1f);
		// With ZombieWait 0, every grave is rising again within one tenth of a second.
		Assert.All(gsScene.GraveController.ListGraves, gAux => Assert.True(gAux.isEntering()));
		
		gsScene = Play(0f, "Timed");
		gsScene.Run(5f);
		gsScene.GraveController.Restart();
		// A timed restart sets the clock back to the full minute.
		Assert.Equal("1:00", gsScene.ScoreController.TimeTextAds.Text);
		gsScene.Run(1.05f);
		Assert.Equal("0:59", gsScene.ScoreController.TimeTextAds.Text);
	}
}

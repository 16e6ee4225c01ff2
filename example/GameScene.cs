using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's scene as the engine would load it: the sound effects, the controllers, both HUDs,
/// four graves and the prefabs, wired together. Art and sound are blank placeholders: names only.
/// </summary>
public class GameScene {
	
	/// <summary>
	/// Run divides by this, so Run(1f) gives Math.Round(30) = 30 frames and Run(0.4f) gives 12.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	
	public ScoreController ScoreController;
	public GraveController GraveController;
	public UIPanelManager UIManager;
	public AudioSource SoundEffects;
	
	/// <summary>
	/// Only the exact string "Timed" selects the timed rules; any other mode name gets lives.
	/// </summary>
	public GameScene(string sGameMode) {
		SoundEffects = new GameObject("Sound Effects").AddComponent<AudioSource>();
		// AddComponent runs any Awake at once, before the fields below are assigned. Start waits
		// for the first Host.Frame, and by then all the wiring is done.
		ScoreController = new GameObject("ScoreController").AddComponent<ScoreController>();
		GraveController = new GameObject("GraveController").AddComponent<GraveController>();
		// GraveController's Start calls StartGame on this reference, and its kill and free
		// handlers use it too, so it must be set before the first frame.
		GraveController.ScoreController = ScoreController;
		UIManager = new GameObject("UIPanelManager").AddComponent<UIPanelManager>();
		
		ScoreController scScore = ScoreController;
		scScore.UIManager = UIManager;
		scScore.GameMode = sGameMode;
		scScore.Timed = sGameMode == "Timed";
		scScore.TimeInSeconds = 60;
		// It starts at zero scale; Describe shows the new-best line only once its x grows above
		// zero.
		scScore.NewBestScore = new GameObject("New Best Score").transform;
		scScore.NewBestScore.localScale = Vector3.zero;
		scScore.FinalScoreText = Text("Final Score");
		scScore.FinalBestScoreText = Text("Final Best Score");
		scScore.ErrorSound = new AudioClip("error");
		scScore.GameOverSound = new AudioClip("game over");
		scScore.GetLifeSound = new AudioClip("life won back");
		scScore.BestScoreSound = new AudioClip("best score passed");
		scScore.HitSound = new AudioClip("new best score");
		
		// These objects have no components and matter only by name, because UsesAdsHud finds
		// "ScoreLiteUI" with GameObject.Find.
		new GameObject("ScoreUI");
		scScore.ScoreSprite = Text("Score");
		scScore.BestScoreText = Text("Best Score");
		new GameObject("ScoreLiteUI");
		scScore.ScoreSpriteAds = Text("Score Ads");
		scScore.BestScoreTextAds = Text("Best Score Ads");
		// In timed mode both lists stay empty, so LivesLost reports 0 of 0.
		scScore.ListErrorSprite = new List<PackedSprite>();
		scScore.ListErrorSpriteAds = new List<PackedSprite>();
		// The timed mode has no lives: its scene holds the clock instead.
		if (scScore.Timed) {
			scScore.TimeText = Text("Time");
			scScore.TimeTextAds = Text("TimeAds");
		}
		else {
			new GameObject("Errors");
			new GameObject("ErrorsAds");
			// Each HUD gets five error sprites, and index i in one list matches index i in the
			// other.
			for (int i = 1; i <= 5; i++) {
				scScore.ListErrorSprite.Add(new GameObject("Error " + i).AddComponent<PackedSprite>());
				scScore.ListErrorSpriteAds.Add(new GameObject("Error Ads " + i).AddComponent<PackedSprite>());
			}
		}
		
		// Prefabs are kept inactive, out of the scene; their clones are active.
		GameObject goPoints = Prefab("Points");
		// The field points at the prefab's own SpriteText, and Instantiate redirects such fields
		// to the clone's component, so each clone writes its own label.
		goPoints.AddComponent<Points>().SpriteText = goPoints.AddComponent<SpriteText>();
		scScore.PointsPrefab = goPoints;
		GameObject goClickError = Prefab("ClickError");
		// The prefab is stored as its PackedSprite, and Instantiate given a component returns the
		// matching component of the clone.
		scScore.ClickErrorPrefab = goClickError.AddComponent<PackedSprite>();
		goClickError.AddComponent<ClickError>();
		GameObject goPOW = Prefab("POW");
		
		// These clips are created once, outside the loop, so all four graves share the same clip
		// and list instances.
		AudioClip acHit = new AudioClip("hit");
		List<AudioClip> listCop = Clips("cop voice");
		List<AudioClip> listCowboy = Clips("cowboy voice");
		List<AudioClip> listEinstein = Clips("Einstein voice");
		List<AudioClip> listGeneral = Clips("zombie groan", "zombie moan");
		List<AudioClip> listBonus = Clips("bonus zombie voice");
		List<AudioClip> listNinja = Clips("ninja voice");
		List<AudioClip> listPirate = Clips("pirate voice");
		List<AudioClip> listStiv = Clips("Stiv voice");
		List<AudioClip> listMelody = Clips("Beethoven melody", "Marilyn melody");
		
		GraveController.ListGraves = new List<Grave>();
		for (int i = 1; i <= 4; i++) {
			Grave gGrave = new GameObject("Grave " + i).AddComponent<Grave>();
			// x = 3i − 7.5 places the graves at −4.5, −1.5, 1.5 and 4.5: three units apart,
			// centred on zero, at y = −3.
			Vector3 v3Position = new Vector3(3f * i - 7.5f, -3f, 0f);
			gGrave.transform.position = v3Position;
			gGrave.Zombie = new GameObject("Zombie " + i).AddComponent<UIButton>();
			gGrave.Zombie.transform.position = v3Position;
			// Touch sends KillZombie to the grave's GameObject, and SendMessage calls it on every
			// component of that object that has such a method.
			gGrave.Zombie.ScriptWithMethodToInvoke = gGrave;
			gGrave.Zombie.MethodToInvoke = "KillZombie";
			// Markers sit above the grave: the error mark 2 units up, the POW mark 5 and the
			// points mark 6, all at z = −1.
			gGrave.ErrorPosition = Place("Error Position " + i, v3Position + new Vector3(0f, 2f, -1f));
			gGrave.PointsPosition = Place("Points Position " + i, v3Position + new Vector3(0f, 6f, -1f));
			gGrave.POWPosition = Place("POW Position " + i, v3Position + new Vector3(0f, 5f, -1f));
			gGrave.POWPrefab = goPOW;
			
			// Every grave builds its own sprite objects, so the same sprite names appear four
			// times in the scene.
			gGrave.OsamaSprite = new GameObject("Osama").AddComponent<PackedSprite>();
			gGrave.ListEasyZombies = Sprites("Easy Zombie", "Cowboy", "Cop", "Farmer", "Nurse", "Pirate", "Ninja", "Chef");
			gGrave.ListMediumZombies = Sprites("Medium Zombie 1", "Medium Zombie 2", "Medium Zombie 3");
			gGrave.ListHardZombies = Sprites("Hard Zombie 1", "Hard Zombie 2", "Hard Zombie 3");
			gGrave.ListBonusZombies = Sprites("Bonus Zombie", "Bonus Ghost");
			gGrave.ListSpecialZombies = Sprites("Beethoven", "Einstein", "Marilyn", "Stiv");
			
			gGrave.HitSound = acHit;
			gGrave.ListCopSound = listCop;
			gGrave.ListCowboySound = listCowboy;
			gGrave.ListEinsteinSound = listEinstein;
			gGrave.ListGeneralSound = listGeneral;
			gGrave.ListHitlerSound = listBonus;
			gGrave.ListNinjaSound = listNinja;
			gGrave.ListPirateSound = listPirate;
			gGrave.ListStivSound = listStiv;
			gGrave.ListMelodySound = listMelody;
			// List index 0 to 3 holds Grave 1 to 4; Program maps "hit N" to index N − 1.
			GraveController.ListGraves.Add(gGrave);
		}
	}
	
	/// <summary>
	/// Runs frames of FrameTime for that much game time.
	/// </summary>
	public void Run(float fSeconds) {
		// A time of zero, a negative time or less than half a frame runs no frame at all.
		for (int i = (int)Math.Round(fSeconds / FrameTime); i > 0; i--) {
			Host.Frame(FrameTime);
		}
	}
	
	/// <summary>
	/// The sprite a grave shows, or null.
	/// </summary>
	public static PackedSprite ShownSprite(Grave gGrave) {
		// The search order is the first sprite, then the easy, medium, hard, bonus and special
		// lists. If several sprites are shown, the earliest in that order wins; if all are hidden,
		// Find returns null.
		List<PackedSprite> listAll = new List<PackedSprite> { gGrave.OsamaSprite };
		listAll.AddRange(gGrave.ListEasyZombies);
		listAll.AddRange(gGrave.ListMediumZombies);
		listAll.AddRange(gGrave.ListHardZombies);
		listAll.AddRange(gGrave.ListBonusZombies);
		listAll.AddRange(gGrave.ListSpecialZombies);
		return listAll.Find(psAux => !psAux.Hidden);
	}
	
	/// <summary>
	/// Lives lit in the HUD in use, and how many it has.
	/// </summary>
	public int LivesLost(out int iLives) {
		// The return value counts the sprites whose animation is "On"; iLives is the list's Count
		// at the moment of the call.
		List<PackedSprite> listLives = UsesAdsHud() ? ScoreController.ListErrorSpriteAds : ScoreController.ListErrorSprite;
		iLives = listLives.Count;
		return listLives.FindAll(psAux => psAux.Animation == "On").Count;
	}
	
	/// <summary>
	/// ScoreController.Start hides one of the two HUDs.
	/// </summary>
	private static bool UsesAdsHud() {
		// Find skips inactive and destroyed objects, so this is true only while "ScoreLiteUI" is
		// active.
		return GameObject.Find("ScoreLiteUI") != null;
	}
	
	/// <summary>
	/// What the screen shows.
	/// </summary>
	public string Describe() {
		ScoreController scScore = ScoreController;
		StringBuilder sbScreen = new StringBuilder(string.Format("time {0:0.00} s\n", Time.time));
		foreach (Grave gGrave in GraveController.ListGraves) {
			// The order of the tests decides the label: a grave that is leaving reads "going back"
			// even when its zombie was killed, and "dead" applies only to a grave that is neither
			// free, rising nor leaving.
			string sState = gGrave.isFree() ? "free" : gGrave.isEntering() ? "rising" : gGrave.isLeaving() ? "going back" : !gGrave.wasAlive() ? "dead" : "standing";
			// A grave that is not free must show a sprite here, because a null from ShownSprite
			// has no name to read.
			sbScreen.Append("  " + gGrave.name + ": " + (gGrave.isFree() ? "" : ShownSprite(gGrave).name + ", ") + sState + "\n");
		}
		bool bAds = UsesAdsHud();
		sbScreen.Append("  HUD" + (bAds ? " (ads)" : "") + ": score " + (bAds ? scScore.ScoreSpriteAds : scScore.ScoreSprite).Text + ", " + (bAds ? scScore.BestScoreTextAds : scScore.BestScoreText).Text);
		if (scScore.Timed) {
			sbScreen.Append(", time " + (bAds ? scScore.TimeTextAds : scScore.TimeText).Text);
		}
		else {
			int iLives;
			int iLost = LivesLost(out iLives);
			sbScreen.Append(", lives lost " + iLost + " of " + iLives);
		}
		sbScreen.Append("\n  panel: " + (UIManager.CurrentPanel ?? "none"));
		if (UIManager.CurrentPanel != null) {
			// The final texts are read only while a panel is up; "NEW BEST SCORE" follows the
			// scale of NewBestScore.
			sbScreen.Append(", final score " + scScore.FinalScoreText.Text + ", best " + scScore.FinalBestScoreText.Text + (scScore.NewBestScore.localScale.x > 0f ? ", NEW BEST SCORE" : ""));
		}
		return sbScreen.ToString();
	}
	
	private static SpriteText Text(string sName) {
		SpriteText stText = new GameObject(sName).AddComponent<SpriteText>();
		// Every HUD text starts as "0". SpriteTexts added directly, such as the one on the Points
		// prefab, keep a null text.
		stText.Text = "0";
		return stText;
	}
	
	private static GameObject Prefab(string sName) {
		GameObject goPrefab = new GameObject(sName);
		// While the prefab is inactive, Host neither Starts nor Updates it and GameObject.Find
		// skips it; clones made by Instantiate are active.
		goPrefab.active = false;
		return goPrefab;
	}
	
	private static Transform Place(string sName, Vector3 v3Position) {
		Transform tPlace = new GameObject(sName).transform;
		tPlace.position = v3Position;
		return tPlace;
	}
	
	private static List<PackedSprite> Sprites(params string[] arrNames) {
		// One GameObject is created per name, in the order given, and the list index follows that
		// order.
		return new List<string>(arrNames).ConvertAll(sName => new GameObject(sName).AddComponent<PackedSprite>());
	}
	
	private static List<AudioClip> Clips(params string[] arrNames) {
		return new List<string>(arrNames).ConvertAll(sName => new AudioClip(sName));
	}
}

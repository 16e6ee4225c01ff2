/*
 * Tracks score, error slots and an optional countdown for one match, shows them on two parallel
 * HUD sets (one used when a stored no-ads flag is 0, the other otherwise), and runs the game-over
 * sequence. Start picks the HUD set and trims error slots by stored extra-life flags. Gameplay
 * code calls addScore, subScore, addError and removeError. endGame runs when the error slots fill
 * up or the timer reaches zero, and Update shows the results panel GameOverTime seconds later.
 * Restart resets the match state, and in timed mode StartGame starts the countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour {
	
	public UIPanelManager UIManager;
	public float GameOverTime = 3.0f;
	public GameObject PointsPrefab;
	public SpriteText ScoreSprite;
	public SpriteText ScoreSpriteAds;
	public string GameMode;
	public SpriteText BestScoreText;
	public SpriteText BestScoreTextAds;
	public SpriteText FinalScoreText;
	public SpriteText FinalBestScoreText;
	public Transform NewBestScore;
	public List<PackedSprite> ListErrorSprite;
	public List<PackedSprite> ListErrorSpriteAds;
	public PackedSprite ClickErrorPrefab;
	public AudioClip ErrorSound;
	public AudioClip GameOverSound;
	public AudioClip GetLifeSound;
	public AudioClip BestScoreSound;
	public AudioClip HitSound;

	// Timed Game Mode
	public bool Timed = false;
	public int TimeInSeconds;
	public SpriteText TimeText;
	public SpriteText TimeTextAds;
	
	private bool m_bResultsScreen;
	private int m_iScore;
	private int m_iBestScore;
	private int m_iError;
	private int m_iQtdError;
	private bool m_bLose;
	private float m_fGameOverTimer;
	private int m_iGameTimer;
	private float m_fStartGameTime;
	private bool m_bTimerStarted;
	private bool m_bPaused;
	private bool m_bNewHighScore;
	
	public int Errors { get { return m_iError; } }
	public int Score { get { return m_iScore; } }
	public bool isHighScore { get { return m_bNewHighScore; } }
	
	public void Start()
	{
		BCFG.BCFGAds.startPopup();
		
		m_bResultsScreen = false;
		m_iError = 0;
		m_iQtdError = 0;
		m_iScore = 0;
		m_bLose = false;
		// The best score is stored per mode under "Best Score " plus GameMode, so each mode keeps
		// its own record, and endGame sums four of these keys.
		m_iBestScore = PlayerPrefs.GetInt("Best Score " + GameMode ,0);
		
		BestScoreText.Text = "Best:" + m_iBestScore;
		BestScoreTextAds.Text = "Best:" + m_iBestScore;
		
		// Timed game mode
		if (Timed)
		{
			TimeText.Text = "" + parseTime(TimeInSeconds);
			TimeTextAds.Text = ""  + parseTime(TimeInSeconds);
		}
		m_bPaused = false;
		m_bTimerStarted = false;
		
		// New Best Score
		m_bNewHighScore = false;
		
		// A stored value of 0 selects the ads layout: the plain HUD objects are turned off and the
		// "Ads" variants stay visible. Otherwise the reverse happens.
		if(PlayerPrefs.GetInt("com.bratevex.zombinladen.noads", 0) == 0)
		{
			// Ativa os Scores Ads
			GameObject.Find("ScoreUI").active = false;
			GameObject.Find("Best Score").active = false;
			GameObject.Find("Score").active = false;
			if (Timed)
				GameObject.Find("Time").active = false;			
			
			if(!Timed)
			{
				GameObject.Find("Errors").active = false;
				GameObject.Find("Error 1").active = false;
				GameObject.Find("Error 2").active = false;
				GameObject.Find("Error 3").active = false;
				GameObject.Find("Error 4").active = false;
				GameObject.Find("Error 5").active = false;
			}
			
			////// Extra Life ////////////////////
			if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife1", 0) == 0 && !Timed)
			{
				// Only the Ads list is trimmed in this branch. addError ends the game when either
				// list is full, so the shorter list sets the number of lives.
				ListErrorSpriteAds.RemoveAt(4);
				GameObject ErrorAds5 = GameObject.Find("Error Ads 5");
				Destroy(ErrorAds5);
				
				if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife2", 0) == 0 && !Timed)
				{
					ListErrorSpriteAds.RemoveAt(3);
					GameObject ErrorAds4 = GameObject.Find("Error Ads 4");
					Destroy(ErrorAds4);
					
					// Move os Scores
					GameObject.Find("Score Ads").transform.Translate(0f,1f,0f);
					GameObject.Find("Best Score Ads").transform.Translate(0f,1f,0f);
				}
			}
			else if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife2", 0) == 0 && !Timed)
			{
				ListErrorSpriteAds.RemoveAt(4);
				GameObject ErrorAds5 = GameObject.Find("Error Ads 5");
				Destroy(ErrorAds5);
			}
		}
		else
		{
			// Tira os Scores Ads
			GameObject.Find("ScoreLiteUI").active = false;
			GameObject.Find("Best Score Ads").active = false;
			GameObject.Find("Score Ads").active = false;
			if (Timed)
				GameObject.Find("TimeAds").active = false;
			
			if(!Timed)
			{
				GameObject.Find("ErrorsAds").active = false;
				GameObject.Find("Error Ads 1").active = false;
				GameObject.Find("Error Ads 2").active = false;
				GameObject.Find("Error Ads 3").active = false;
				GameObject.Find("Error Ads 4").active = false;
				GameObject.Find("Error Ads 5").active = false;
			}
			
			////// Extra Life //////////////////
			if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife1", 0) == 0 && !Timed)
			{
				ListErrorSprite.RemoveAt(4);
				GameObject Error5 = GameObject.Find("Error 5");
				Destroy(Error5);
				// Move os Errors
				GameObject.Find("Errors").transform.Translate(-1.3f,0f,0f);
				
				if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife2", 0) == 0 && !Timed)
				{
					ListErrorSprite.RemoveAt(3);
					GameObject Error4 = GameObject.Find("Error 4");
					Destroy(Error4);
					// Move os Errors
					GameObject.Find("Errors").transform.Translate(-1.3f,0f,0f);
					
				}
			}
			else if(PlayerPrefs.GetInt("com.bratevex.zombinladen.extralife2", 0) == 0 && !Timed)
			{
				ListErrorSprite.RemoveAt(4);
				GameObject Error5 = GameObject.Find("Error 5");
				Destroy(Error5);
				// Move os Errors
				GameObject.Find("Errors").transform.Translate(-1.3f,0f,0f);
				
			}
		}
		
	}

	public void Update()
	{
		// m_bResultsScreen makes this block run once per loss. The panel appears only after
		// GameOverTime seconds have passed since endGame stamped m_fGameOverTimer.
		if(!m_bResultsScreen && m_bLose && Time.time - m_fGameOverTimer >= GameOverTime)
		{
			GameObject.Find("GraveController").SendMessage("ShowScore");
			UIManager.BringInImmediate("Game Over Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			
			// New Best Score  - Animation
			if (m_bNewHighScore)
			{
				iTween.ScaleTo(NewBestScore.gameObject, iTween.Hash("scale",new Vector3(0.5f,0.5f,0.5f),"time",0.3f,"delay",0.5f,"easetype",iTween.EaseType.easeOutBack));
				Invoke("NewBestScoreSound",0.5f);
			}
			
			
			Invoke("ShowBFCGAds",1.0f);
			
			m_bResultsScreen = true;
		}

		if (m_bPaused)
		{
			// While paused, the reference time moves forward with each frame, so Time.time -
			// m_fStartGameTime stops growing and the countdown freezes.
			m_fStartGameTime += Time.deltaTime;
		}
		
		// Timed game mode
		if (Timed && m_bTimerStarted && !m_bLose && (Time.time - m_fStartGameTime) > 1.0f)
		{
			m_fStartGameTime++;
			m_iGameTimer--;
			
			TimeText.Text = "" + parseTime(m_iGameTimer);
			TimeTextAds.Text = "" + parseTime(m_iGameTimer);
		 	
		 	if (m_iGameTimer <= 0)
		 	{
		 		// The counter is clamped to zero. m_bLose then blocks this branch, so endGame runs
		 		// only once from the timer.
		 		m_iGameTimer = 0;
		 		endGame();
		 	}
		}
	}
	
	/// <summary>
	/// Plays the new best score sound.
	/// </summary>
	public void NewBestScoreSound() {
		
		GameObject.Find("Sound Effects").audio.PlayOneShot(HitSound);
		
	}
	
	/// <summary>
	/// Shows the BFCG ads.
	/// </summary>
	public void ShowBFCGAds()
	{
		
		// The popup is shown at most twice in total, as counted in PlayerPrefs, and only when at
		// least 600 seconds of Time.time separate it from the stored time. The -600 default lets
		// the first check pass as soon as Time.time is above zero.
		if(PlayerPrefs.GetInt("com.bratevex.zombinladen.noads",0) == 0 && PlayerPrefs.GetInt("BFCGAds",0) < 2)
		{
			if(Time.time > PlayerPrefs.GetFloat("BFCGAds Time",-600) + 600)
			{
				PlayerPrefs.SetFloat("BFCGAds Time",Time.time);
				int contador = PlayerPrefs.GetInt("BFCGAds",0);
				PlayerPrefs.SetInt("BFCGAds",contador+1);
				BCFG.BCFGAds.showPopup();
			}
		}
	}
	
	/// <summary>
	/// Adds the score.
	/// </summary>
	/// <param name='saScore'>
	/// Sa score.
	/// </param>
	public void addScore(ScoreArgs saScore)
	{
		// The amount is added before the cap check so the overshoot can be measured.
		m_iScore += saScore.Score;
		
		if(m_iScore >= 999999)
		{
			// Reduces the ScoreArgs amount to what was actually added, so the floating points show
			// only the gain up to the 999999 cap. Example: score 999000 plus 2000 gives 1001000,
			// the amount becomes 2000 - 1001000 + 999999 = 999, and the score is set to 999999.
			saScore.Score -= m_iScore - 999999;
			m_iScore = 999999;
		}
		
		ScoreSprite.Text = "" + m_iScore;
		ScoreSpriteAds.Text = "" + m_iScore;
		
		GameObject pPoint;
		pPoint = (GameObject)GameObject.Instantiate(PointsPrefab, saScore.Position, Quaternion.identity);
		// The floating points object gets the amount actually added after capping.
		pPoint.SendMessage("setScore", saScore.Score);
		
		// The best-score sound plays once when the score first passes the stored best. subScore
		// clears the flag if the score falls back below the best.
		if (m_iScore > m_iBestScore && !m_bNewHighScore)
		{
			GameObject.Find("Sound Effects").audio.PlayOneShot(BestScoreSound);
			m_bNewHighScore = true;
		}
	}
	
	/// <summary>
	/// Subs the score.
	/// </summary>
	/// <param name='saScore'>
	/// Sa score.
	/// </param>
	public void subScore(ScoreArgs saScore)
	{
		m_iScore -= saScore.Score;
		
		// The negative remainder is added back to the amount, so the amount becomes what was
		// really removed. For example, a score of 300 minus 500 gives -200, the amount becomes 500
		// - 200 = 300, and the score is set to 0.
		if(m_iScore <= 0)
		{
			saScore.Score += m_iScore;
			m_iScore = 0;
		}
		
		ScoreSprite.Text = "" + m_iScore;
		ScoreSpriteAds.Text = "" + m_iScore;
		
		GameObject pPoint;
		pPoint = (GameObject)GameObject.Instantiate(PointsPrefab, saScore.Position, Quaternion.identity);
		pPoint.SendMessage("setScore", -saScore.Score);
		
		// The new-record flag follows the score downward, so Update plays the record animation
		// only if the score still beats the best.
		if (m_iScore < m_iBestScore)
		{
			m_bNewHighScore = false;
		}
	}
	
	/// <summary>
	/// Adds the error.
	/// </summary>
	public void addError(Vector3 errorPosition)
	{
		// The index of the next slot to light is m_iError, so slots fill from the first one.
		// m_iQtdError records the count right after this latest addition.
		if (m_iError < ListErrorSprite.Count) 
		{
			ListErrorSprite[m_iError].PlayAnim("On");
			ListErrorSpriteAds[m_iError].PlayAnim("On");
			
			iTween.PunchScale(ListErrorSprite[m_iError].gameObject,iTween.Hash("amount",new Vector3(1.5f,1.5f,1.5f),"time",1f));
			iTween.PunchScale(ListErrorSpriteAds[m_iError].gameObject,iTween.Hash("amount",new Vector3(1.5f,1.5f,1.5f),"time",1f));
			
			m_iError++;
			m_iQtdError = m_iError;
		}
		
		// The game ends when the count reaches the length of either list. The !m_bLose test keeps
		// endGame from running twice.
		if ((!m_bLose && m_iError >= ListErrorSprite.Count) || (!m_bLose && m_iError >= ListErrorSpriteAds.Count))
		{
			endGame();
		}
		
		// The sound and the click marker play even when no slot is left to light.
		GameObject.Find("Sound Effects").audio.PlayOneShot(ErrorSound);
		showError(errorPosition);
	}
	
	/// <summary>
	/// Shows the error.
	/// </summary>
	/// <param name='errorPosition'>
	/// Error position.
	/// </param>
	public void showError(Vector3 errorPosition)
	{
		Instantiate(ClickErrorPrefab, errorPosition, Quaternion.identity);
	}
	
	/// <summary>
	/// Removes the error.
	/// </summary>
	public void removeError()
	{
		if (m_iError > 0) 
		{
			// The count is decremented before indexing, so the most recently lit slot is switched
			// off.
			m_iError--;
			ListErrorSprite[m_iError].PlayAnim("Off");
			ListErrorSpriteAds[m_iError].PlayAnim("Off");
			GameObject.Find("Sound Effects").audio.PlayOneShot(GetLifeSound);
			
			// The achievement unlocks when two lives have been recovered since the last error. For
			// example, 3 errors followed by two calls leaves m_iError at 1, and 3 - 1 == 2.
			if (m_iQtdError - m_iError == 2)
			{
				OpenFeintController.UnlockAchievement(1227942);
			}
		}
		
	}	
	
	public void Restart()
	{
		m_bResultsScreen = false;
		m_iError = 0;
		m_iQtdError = 0;
		m_iScore =  0;
		m_bLose = false;
		m_bNewHighScore = false;
		
		foreach(PackedSprite item in ListErrorSprite)
		{
			item.PlayAnim("Off");
		}
		
		foreach(PackedSprite item in ListErrorSpriteAds)
		{
			item.PlayAnim("Off");
		}
		
		ScoreSprite.Text = "" + m_iScore;
		ScoreSpriteAds.Text = "" + m_iScore;
		
		// No default is passed here, so a missing key reads as 0.
		m_iBestScore = PlayerPrefs.GetInt("Best Score " + GameMode);
		BestScoreText.Text = "Best:" + m_iBestScore;
		BestScoreTextAds.Text = "Best:" + m_iBestScore;

		// Timed game mode
		if (Timed) 
		{
			TimeText.Text = "" + parseTime(TimeInSeconds);
			TimeTextAds.Text = ""  + parseTime(TimeInSeconds);
			// In timed mode the countdown restarts at once. Untimed modes leave the timer state
			// unchanged.
			StartGame();	
			m_bPaused = false;
		}
		
		// The record badge is hidden at zero scale. Update scales it up with iTween when a new
		// record is shown.
		NewBestScore.localScale = Vector3.zero;
	}
	
	public void StartGame()
	{
		// The reference time for the one-second steps in Update. m_bTimerStarted gates the
		// countdown until this method is called.
		m_fStartGameTime = Time.time;
		m_iGameTimer = TimeInSeconds;
		m_bTimerStarted = true;
		
	}
	
	public void RestartText()
	{
		TimeText.Text = "" + parseTime(TimeInSeconds);
		TimeTextAds.Text = ""  + parseTime(TimeInSeconds);
		ScoreSprite.Text = "0";
		ScoreSpriteAds.Text = "0";
		
	}
	
	/// <summary>
	/// Formats seconds as minutes and two-digit seconds. For example, 125 gives "2:05", and 0 gives
	/// "0:00".
	/// </summary>
	private string parseTime(int iTimeInSeconds)
	{
		int Minutes = (iTimeInSeconds / 60);
		int Seconds = (iTimeInSeconds % 60);
		
		return "" + Minutes  + ":" + string.Format("{0:00}",Seconds); 		
	}
	
	/// <summary>
	/// Ends the game.
	/// </summary>
	private void endGame()
	{
		UIManager.DismissImmediate();
		
		GameObject.Find("Sound Effects").audio.PlayOneShot(GameOverSound);
			
		// Setting m_bLose and the timestamp starts the delay that Update waits out before showing
		// the results panel.
		m_bLose = true;
		m_fGameOverTimer = Time.time;
		
		FinalScoreText.Text = "" + m_iScore;
		
		// The stored best is overwritten only on a strict improvement. m_iBestScore itself stays
		// unchanged until Start or Restart reads it again.
		if (m_iScore > m_iBestScore)
		{
		   FinalBestScoreText.Text = "" + m_iScore;
		   PlayerPrefs.SetInt("Best Score " + GameMode, m_iScore);
		}
		else
		{
			FinalBestScoreText.Text = "" + m_iBestScore;
		}

		FlurryAndroid.endTimedEvent("Match");
		
		/////////////// OPEN FEINT //////////////
		switch(GameMode)
		{
			case "Endless":
				if(m_iScore > 0)
					OpenFeintController.SubmitHighScore(m_iScore,"905707");
				
				if(m_iScore >= 20000)
					OpenFeintController.UnlockAchievement(1227892);
				break;
				
			case "Timed":
				if(m_iScore > 0)
					OpenFeintController.SubmitHighScore(m_iScore,"905717");
				if(m_iScore >= 11000)
					OpenFeintController.UnlockAchievement(1227902);
				break;
				
			case "Wanted":
				if(m_iScore > 0)
					OpenFeintController.SubmitHighScore(m_iScore,"905727");
				if(m_iScore >= 3000)
					OpenFeintController.UnlockAchievement(1227912);
				break;
				
			case "Memory":
				if(m_iScore > 0)
				OpenFeintController.SubmitHighScore(m_iScore,"905737");
				if(m_iScore >= 27000)
					OpenFeintController.UnlockAchievement(1227922);
				break;
				
			case "Fun":
				if(m_iScore > 0)
				OpenFeintController.SubmitHighScore(m_iScore,"947046");
				break;
				
			default:
				break;
		}
		// The best scores of four modes are summed, leaving out "Fun". This runs after the SetInt
		// above, so a record set in this match counts toward the total.
		if(PlayerPrefs.GetInt("Best Score Endless",0) + PlayerPrefs.GetInt("Best Score Timed",0) + PlayerPrefs.GetInt("Best Score Wanted",0) + PlayerPrefs.GetInt("Best Score Memory",0) >= 70000)
			OpenFeintController.UnlockAchievement(1227832);
		
		GameObject.Find("GraveController").SendMessage("GameOver");
	}
	
	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		m_bPaused = true;
	}
	
	/// <summary>
	/// Resume this instance.
	/// </summary>
	public void Resume()
	{
		m_bPaused = false;
	}
}

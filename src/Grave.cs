/*
 * Runs one grave's zombie. A StartGrave overload picks a sprite from OsamaSprite and five sprite
 * lists, plays an arrival sound and tweens the Zombie object up, and FinishEnter then starts a
 * looping bob and the stay timer. Update sinks the zombie once its wait time passes. KillZombie
 * reports a hit to the GraveController object, plays the Dead animation and sinks the zombie
 * early. Both sinks end in FinishBack, which frees the grave and sends GraveFree. The state field
 * gates each step, Pause and Resume save and restore it, and GameOver blocks kills until Restart.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grave: MonoBehaviour {
	
	/// <summary>
	/// States run FREE, ENTER, STAY, then BACK on timeout or DEAD on a hit, and both of those end
	/// in FREE; PAUSED keeps the prior state in m_eLastState.
	/// </summary>
	public enum eGRAVE_STATE {FREE, ENTER, STAY, BACK, DEAD, PAUSED};
	
	/// <summary>
	/// Chooses which arrival sound list plays; DEFAULT uses ListGeneralSound.
	/// </summary>
	public enum eZOMBIE_SPRITE { DEFAULT, COWBOY, COP, PIRATE, NINJA, BEETHOVEN, EISNTEN, MARILYN, HITLER, STIV};
	
	private eGRAVE_STATE m_eCurrentState;
	private eGRAVE_STATE m_eLastState;
	/// <summary>
	/// Time the current stay began. Update holds it at Time.time during ENTER and shifts it forward
	/// while PAUSED, and KillZombie reports it.
	/// </summary>
	private float m_fWaitTime;
	/// <summary>
	/// How long the zombie stays up before sinking; zero or less keeps it up until it is killed or
	/// sent back.
	/// </summary>
	private float m_fZombieWait;
	private Utils.eZOMBIE_TYPE m_eZombieType;
	private PackedSprite m_psCurrentSprite;
	private bool m_bIsGameOver;
	/// <summary>
	/// When set, KillZombie ignores hits; FinishBack clears it.
	/// </summary>
	private bool m_bImmortal;
	/// <summary>
	/// Selects a fixed 0.3-second sink after a kill instead of a speed-4 sink whose length depends
	/// on the distance.
	/// </summary>
	private bool m_bFastKill;
	/// <summary>
	/// False once the zombie has been killed, and true again on each StartGrave.
	/// </summary>
	private bool m_bWasAlive;
	
	public UIButton Zombie;
	public Transform ErrorPosition;
	public Transform PointsPosition;
	public Transform POWPosition;
	public GameObject POWPrefab;
	public PackedSprite OsamaSprite;
	public System.Collections.Generic.List<PackedSprite> ListEasyZombies;
	public System.Collections.Generic.List<PackedSprite> ListMediumZombies;
	public System.Collections.Generic.List<PackedSprite> ListHardZombies;
	public System.Collections.Generic.List<PackedSprite> ListBonusZombies;
	public System.Collections.Generic.List<PackedSprite> ListSpecialZombies;
	
	//Sound List
	public AudioClip HitSound;
	public System.Collections.Generic.List<AudioClip> ListCopSound;
	public System.Collections.Generic.List<AudioClip> ListCowboySound;
	public System.Collections.Generic.List<AudioClip> ListEinsteinSound;
	public System.Collections.Generic.List<AudioClip> ListGeneralSound;
	public System.Collections.Generic.List<AudioClip> ListHitlerSound;
	public System.Collections.Generic.List<AudioClip> ListNinjaSound;
	public System.Collections.Generic.List<AudioClip> ListPirateSound;
	public System.Collections.Generic.List<AudioClip> ListStivSound;
	public System.Collections.Generic.List<AudioClip> ListMelodySound;
	
	private eZOMBIE_SPRITE m_eZombie_Sprite;
	
	private int iRand;
	
	public bool isFree() {
		return m_eCurrentState == eGRAVE_STATE.FREE;
	}
	
	public bool isEntering() {
		return m_eCurrentState == eGRAVE_STATE.ENTER;
	}

	public bool isLeaving() {
		return m_eCurrentState == eGRAVE_STATE.BACK;
	}
	
	public bool wasAlive() {
		return m_bWasAlive;
	}
	
	/// <summary>
	/// Counts every list slot plus one for OsamaSprite, which matches the index range 0 to count
	/// minus one that StartGrave(int, float) accepts.
	/// </summary>
	public int NumberOfZombies {
		get { 
			return ListEasyZombies.Count +
					ListMediumZombies.Count +
					ListHardZombies.Count +
					ListBonusZombies.Count +
					ListSpecialZombies.Count + 1;
		}
	}
	
	public bool Immortal {
		get {
			return m_bImmortal;
		}
		
		set {
			m_bImmortal = value;
		}
	}
	
	public bool FastKill {
		get {
			return m_bFastKill;
		}
		
		set {
			m_bFastKill = value;
		}
	}
	
	public Utils.eZOMBIE_TYPE ZombieType {
		get {
			return m_eZombieType;
		}
	}
	
	void Awake() {
		// Set here rather than in Start, so a FastKill value that another script assigns before
		// this Start runs is kept.
		m_bFastKill = false;
	}
	
	void Start () {
		m_eCurrentState = eGRAVE_STATE.FREE;
		m_bIsGameOver = false;
		m_bImmortal = false;
		m_bWasAlive	= true;
		
		RestartZombieSprites();
		
		Instantiate(POWPrefab, new Vector3(0f, 0f, -100f), Quaternion.identity);
		
		m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
	}
	
	void Update () {
		switch(m_eCurrentState) {
		case eGRAVE_STATE.FREE:
			break;
		case eGRAVE_STATE.ENTER:
			// Held at the current time while the zombie rises, so the stay is measured from the
			// end of the rise.
			m_fWaitTime = Time.time;
			break;
		case eGRAVE_STATE.STAY:
			// Example: a wait of 2 with the stay starting at 10.0 sinks the zombie on the first
			// frame after Time.time passes 12.0.
			if (m_fZombieWait > 0.0f && (Time.time - m_fWaitTime) > m_fZombieWait) {
				SendZombieBackToGrave();
			}
			break;
		case eGRAVE_STATE.BACK:
			break;
		case eGRAVE_STATE.DEAD:
			break;
		case eGRAVE_STATE.PAUSED:
			// Adding each paused frame's delta pushes the start forward, so paused time does not
			// count toward m_fZombieWait.
			m_fWaitTime += Time.deltaTime;
			break;
		}
	}
	
	public void StartOsama(float fWaitTime) {
		StartGrave(Utils.eZOMBIE_TYPE.OSAMA, fWaitTime);
	}
	
	/// <summary>
	/// Immortal set here is cleared only by FinishBack or by the Immortal setter.
	/// </summary>
	public void StartGrave(int iZombie, float fWaitTime, bool bImmortal) {
		m_bImmortal = bImmortal;
		StartGrave(iZombie, fWaitTime);
	}
	
	
	/// <summary>
	/// Takes a flat index over OsamaSprite followed by the easy, medium, hard, bonus and special
	/// lists, the same order listAllZombies uses.
	/// </summary>
	public void StartGrave(int iZombie, float fWaitTime) {
		m_bWasAlive = true;
		m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
		m_eCurrentState = eGRAVE_STATE.ENTER;
		m_fZombieWait = fWaitTime;
		
		// The type is that of the list the index falls in, counted in the order below.
		int iListStart = 0;
		m_eZombieType = Utils.eZOMBIE_TYPE.OSAMA;
		// Each threshold the index reaches adds one step to the type. With 8 easy sprites, index 5
		// passes threshold 1 but not 9, so the type ends one step past OSAMA, while index 0 stays
		// OSAMA. Thresholds only grow, so once one fails the rest fail too.
		foreach(int iCount in new int[] {1, ListEasyZombies.Count, ListMediumZombies.Count, ListHardZombies.Count, ListBonusZombies.Count}) {
			iListStart += iCount;
			if(iZombie >= iListStart) {
				m_eZombieType++;
			}
		}
		
		// Hides every sprite and resets it to Normal, so only the sprite shown next is visible.
		RestartZombieSprites();
		
		List<PackedSprite> listAllZombies = new List<PackedSprite>();
		listAllZombies.Add(OsamaSprite);
		listAllZombies.AddRange(ListEasyZombies);
		listAllZombies.AddRange(ListMediumZombies);
		listAllZombies.AddRange(ListHardZombies);
		listAllZombies.AddRange(ListBonusZombies);
		listAllZombies.AddRange(ListSpecialZombies);
		
		// An index at or beyond NumberOfZombies throws here.
		m_psCurrentSprite = listAllZombies[iZombie];		
		m_psCurrentSprite.Hide(false);
		// Rises 5 units in 0.3 seconds, then iTween calls FinishEnter on this object.
		iTween.MoveBy(Zombie.gameObject, iTween.Hash("y", 5, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine, "onComplete", "FinishEnter", "onCompleteTarget", gameObject));
		
		//Decide which sound
		if(iZombie == 2) {
			//Should be: COWBOY
			m_eZombie_Sprite = eZOMBIE_SPRITE.COWBOY;
		}
		
		if(iZombie == 3) { 
			//Should be: COP
			m_eZombie_Sprite = eZOMBIE_SPRITE.COP;
		}
		
		if(iZombie == 6) {
			//Should be: PIRATE
			m_eZombie_Sprite = eZOMBIE_SPRITE.PIRATE;	
		}
		
		if(iZombie == 7) {
			//Should be: NINJA
			m_eZombie_Sprite = eZOMBIE_SPRITE.NINJA;	
		}
		
		if(iZombie == 15) { 
			//Should be: Hitler
			m_eZombie_Sprite = eZOMBIE_SPRITE.HITLER;	
		}
		
		if(iZombie == 17) {
			//Should be: Beethoven
			m_eZombie_Sprite = eZOMBIE_SPRITE.BEETHOVEN;	
		}
		
		if(iZombie == 18) {
			//Should be: Einstein
			m_eZombie_Sprite = eZOMBIE_SPRITE.EISNTEN;	
		}
		
		if(iZombie == 19) {
			//Should be: Marilyn
			m_eZombie_Sprite = eZOMBIE_SPRITE.MARILYN;	
		}
		
		if(iZombie == 20) {
			//Should be: Stiv
			m_eZombie_Sprite = eZOMBIE_SPRITE.STIV;	
		}		
		
		// Random.Range with int bounds excludes the upper bound, so each pick stays inside a
		// non-empty list.
		switch (m_eZombie_Sprite)
		{
			case eZOMBIE_SPRITE.DEFAULT:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListGeneralSound[Random.Range(0, ListGeneralSound.Count)]);
				break;
			case eZOMBIE_SPRITE.COP:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListCopSound[Random.Range(0, ListCopSound.Count)]);
				break;
			case eZOMBIE_SPRITE.PIRATE:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListPirateSound[Random.Range(0, ListPirateSound.Count)]);
				break;
			case eZOMBIE_SPRITE.NINJA:
				GameObject.Find("Sound Effects").audio.PlayOneShot(ListNinjaSound[Random.Range(0, ListNinjaSound.Count)]);
				break;
			case eZOMBIE_SPRITE.HITLER:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListHitlerSound[Random.Range(0, ListHitlerSound.Count)]);
				break;
			case eZOMBIE_SPRITE.COWBOY:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListCowboySound[Random.Range(0, ListCowboySound.Count)]);
				break;
			case eZOMBIE_SPRITE.EISNTEN:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListEinsteinSound[Random.Range(0, ListEinsteinSound.Count)]);
				break;
			case eZOMBIE_SPRITE.STIV:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListStivSound[Random.Range(0, ListStivSound.Count)]);
				break;
			case eZOMBIE_SPRITE.MARILYN:

			// Melody clips are fixed by position: MARILYN uses clip 1 and BEETHOVEN clip 0, so
			// ListMelodySound needs at least two clips.
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[1]);
				break;
			case eZOMBIE_SPRITE.BEETHOVEN:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[0]);
				break;			
		}		
	}
	
	/// <summary>
	/// Draws a random sprite from the list for the given type instead of taking a fixed index; the
	/// sound follows the drawn list position.
	/// </summary>
	public void StartGrave(Utils.eZOMBIE_TYPE eZombieType, float fWaitTime) {
		m_bWasAlive = true;
		m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
		m_eZombieType = eZombieType;
		m_eCurrentState = eGRAVE_STATE.ENTER;
		m_fZombieWait = fWaitTime;
		
		RestartZombieSprites();
		
		switch(m_eZombieType) {
		case Utils.eZOMBIE_TYPE.OSAMA:
			m_psCurrentSprite = OsamaSprite;
			break;
		// Any type without its own case, placed here ahead of the named cases, draws from
		// ListEasyZombies.
		default:
			iRand = Random.Range(0, ListEasyZombies.Count);
			m_psCurrentSprite = ListEasyZombies[iRand];
			
			// Easy positions 1, 2, 5 and 6 get their own sound; other easy sprites and all medium
			// and hard ones keep DEFAULT.
			if(iRand == 1) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.COWBOY;
			}
			
			if(iRand == 2) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.COP;
			}
			
			if(iRand == 5) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.PIRATE;
			}
			
			if(iRand == 6) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.NINJA;
			}
			
			break;
		case Utils.eZOMBIE_TYPE.MEDIUM:
			iRand = Random.Range(0, ListMediumZombies.Count);
			m_psCurrentSprite = ListMediumZombies[iRand];
			break;
		case Utils.eZOMBIE_TYPE.HARD:
			iRand = Random.Range(0, ListHardZombies.Count);
			m_psCurrentSprite = ListHardZombies[iRand];
			break;
		case Utils.eZOMBIE_TYPE.BONUS:
			iRand = Random.Range(0, ListBonusZombies.Count);
			m_psCurrentSprite = ListBonusZombies[iRand];
			
			if(iRand == 0) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.HITLER;
			}
			break;
		case Utils.eZOMBIE_TYPE.SPECIAL:
			int iSpecialCount = ListSpecialZombies.Count;
			
			//if Stiv was not unlocked, then don't include him as an option.
			if(PlayerPrefs.GetInt("com.bratevex.zombinladen.stivworks", 0) == 0) {
				iSpecialCount--;
			}
			
			iRand = Random.Range(0, iSpecialCount);
			m_psCurrentSprite = ListSpecialZombies[iRand];
			
			if(iRand == 0) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.BEETHOVEN;
			}
			
			if(iRand == 1) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.EISNTEN;
			}
			
			if(iRand == 2) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.MARILYN;
			}
			
			if(iRand == 3) {
				m_eZombie_Sprite = eZOMBIE_SPRITE.STIV;
			}
			break;
		}
		// Shows the chosen sprite and rises the same way as the index overload.
		m_psCurrentSprite.Hide(false);
		iTween.MoveBy(Zombie.gameObject, iTween.Hash("y", 5, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine, "onComplete", "FinishEnter", "onCompleteTarget", gameObject));
	

		switch (m_eZombie_Sprite)
		{
			case eZOMBIE_SPRITE.DEFAULT:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListGeneralSound[Random.Range(0, ListGeneralSound.Count)]);
				break;
			case eZOMBIE_SPRITE.COP:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListCopSound[Random.Range(0, ListCopSound.Count)]);
				break;
			case eZOMBIE_SPRITE.PIRATE:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListPirateSound[Random.Range(0, ListPirateSound.Count)]);
				break;
			case eZOMBIE_SPRITE.NINJA:
				GameObject.Find("Sound Effects").audio.PlayOneShot(ListNinjaSound[Random.Range(0, ListNinjaSound.Count)]);
				break;
			case eZOMBIE_SPRITE.HITLER:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListHitlerSound[Random.Range(0, ListHitlerSound.Count)]);
				break;
			case eZOMBIE_SPRITE.COWBOY:
			GameObject.Find("Sound Effects").audio.PlayOneShot(ListCowboySound[Random.Range(0, ListCowboySound.Count)]);
				break;
			case eZOMBIE_SPRITE.EISNTEN:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListEinsteinSound[Random.Range(0, ListEinsteinSound.Count)]);
				break;
			case eZOMBIE_SPRITE.STIV:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListStivSound[Random.Range(0, ListStivSound.Count)]);
				break;
			case eZOMBIE_SPRITE.MARILYN:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[1]);
				break;
			case eZOMBIE_SPRITE.BEETHOVEN:

			GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[0]);
				break;
		}	
	}
	
	/// <summary>
	/// Stops the idle bob on the Zombie object before the sink tween starts there; FinishBack fires
	/// when the sink ends.
	/// </summary>
	public void SendZombieBackToGrave() {
		iTween.Stop(Zombie.gameObject, true);
		// Switching to BACK first stops Update from calling this again on every frame.
		m_eCurrentState = eGRAVE_STATE.BACK;
		// Sinks to the grave's own position in 0.3 seconds, and FinishBack runs at the end.
		iTween.MoveTo(Zombie.gameObject, iTween.Hash("position", transform, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine, "onComplete", "FinishBack", "onCompleteTarget", gameObject));
	}
	
	private void RestartZombieSprites() {
		OsamaSprite.Hide(true);
		OsamaSprite.PlayAnim("Normal");
		foreach(PackedSprite psAux in ListEasyZombies) {
			psAux.Hide(true);
			psAux.PlayAnim("Normal");
		}
		foreach(PackedSprite psAux in ListMediumZombies) {
			psAux.Hide(true);
			psAux.PlayAnim("Normal");
		}
		foreach(PackedSprite psAux in ListHardZombies) {
			psAux.Hide(true);
			psAux.PlayAnim("Normal");
		}
		foreach(PackedSprite psAux in ListBonusZombies) {
			psAux.Hide(true);
			psAux.PlayAnim("Normal");
		}
		foreach(PackedSprite psAux in ListSpecialZombies) {
			psAux.Hide(true);
			psAux.PlayAnim("Normal");
		}
	}
	
	public void FinishEnter() {
		m_eCurrentState = eGRAVE_STATE.STAY;
		// Stops the rise, then bobs up by 0.05 to 0.2 units at a speed of 0.1 to 1.0 in a
		// ping-pong loop until the zombie is hit or sent back.
		iTween.Stop(Zombie.gameObject, true);
		iTween.MoveBy(Zombie.gameObject, iTween.Hash("y", Random.Range(0.05f, 0.2f), "speed", Random.Range(0.1f,1.0f), "easeType", iTween.EaseType.easeInOutQuad, "loopType", iTween.LoopType.pingPong));
		// Starts the stay timer that Update compares with m_fZombieWait.
		m_fWaitTime = Time.time;
	}
	
	/// <summary>
	/// Though private, iTween still reaches it by name through Unity messaging.
	/// </summary>
	private void FinishBack() {
		m_eCurrentState = eGRAVE_STATE.FREE;
		// Immortal is cleared before the controller learns the grave is FREE, so the next start is
		// mortal unless the three-argument overload sets it.
		m_bImmortal = false;
		iTween.Stop(Zombie.gameObject, true);
		GameObject.Find("GraveController").SendMessage("GraveFree", this);
	}
	
	public void KillZombie() {
		// Hits count during ENTER, STAY and BACK, so a sinking zombie can still be hit, while DEAD
		// blocks a second hit on the same zombie.
		if(!m_bIsGameOver && m_eCurrentState != eGRAVE_STATE.DEAD && m_eCurrentState != eGRAVE_STATE.FREE && m_eCurrentState != eGRAVE_STATE.PAUSED && !m_bImmortal) {
			// The message carries the stay start time, read before the state changes.
			GameObject.Find("GraveController").SendMessage("ZombieKilled", 
				new KilledZombie(this, m_eZombieType, m_fWaitTime));
			
			m_eCurrentState = eGRAVE_STATE.DEAD;
			m_bWasAlive = false;
		
			// Stops the bob or the rise so the sink tween takes over.
			iTween.Stop(Zombie.gameObject, true);
			if (!m_bFastKill) {
				iTween.MoveTo(Zombie.gameObject, iTween.Hash("position", transform, "speed", 4.0f, "easeType", iTween.EaseType.easeOutSine, "onComplete", "FinishBack", "onCompleteTarget", gameObject));
			}
			else {
				iTween.MoveTo(Zombie.gameObject, iTween.Hash("position", transform, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine, "onComplete", "FinishBack", "onCompleteTarget", gameObject));
			}
			GameObject.Find("Sound Effects").audio.PlayOneShot(HitSound);
			// A POW effect appears at POWPosition with a random rotation of 0 to 360 degrees
			// around z.
			Instantiate(POWPrefab, POWPosition.position, Quaternion.Euler(0f, 0f, Random.Range(0.0f, 360.0f)));
			m_psCurrentSprite.PlayAnim("Dead");
		}
	}
	
	public void Pause() {
		// Freezes the Zombie tweens and keeps the state so Resume can restore it; Update shifts
		// the stay start in the meantime.
		iTween.Pause (Zombie.gameObject);
		m_eLastState = m_eCurrentState;
		m_eCurrentState = eGRAVE_STATE.PAUSED;
	}
	
	public void Resume() {
		iTween.Resume (Zombie.gameObject);
		m_eCurrentState = m_eLastState;
	}
	
	public void GameOver() {
		m_bIsGameOver = true;
	}
	
	public void Restart() {
		// Snaps the Zombie back to the grave and stops its tweens without calling FinishBack, so
		// no GraveFree message is sent.
		Zombie.transform.position = transform.position;
		m_eCurrentState = eGRAVE_STATE.FREE;
		m_bIsGameOver = false;
		iTween.Stop(Zombie.gameObject, true);
		m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
	}
	
	public void OnDrawGizmos() {
		// Draws the spawn.png icon at the grave in the scene view.
		Gizmos.DrawIcon(this.transform.position, "spawn.png");
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the object named "GraveController": starts a zombie in each free grave, and receives the
/// graves' and the score's messages.
/// </summary>
public class GraveController: MonoBehaviour {
	
	public ScoreController ScoreController;
	public List<Grave> ListGraves;
	public float ZombieWait = 2.0f;
	
	private bool m_bIsGameOver;
	
	void Start() {
		m_bIsGameOver = false;
		ScoreController.StartGame();
	}
	
	void Update() {
		if(m_bIsGameOver) {
			return;
		}
		foreach(Grave gAux in ListGraves) {
			if(gAux.isFree()) {
				gAux.StartGrave((Utils.eZOMBIE_TYPE)Random.Range(0, System.Enum.GetValues(typeof(Utils.eZOMBIE_TYPE)).Length), ZombieWait);
			}
		}
	}
	
	/// <summary>
	/// 100 points less 50 for each second the zombie stood, never below 10; a bonus zombie also
	/// wins back a life outside the timed mode.
	/// </summary>
	public void ZombieKilled(KilledZombie kzZombie) {
		int iPoints = System.Math.Max(10, (int)(100 - 50 * (Time.time - kzZombie.WaitTime)));
		ScoreController.addScore(new ScoreArgs(iPoints, kzZombie.Grave.PointsPosition.position));
		
		if(kzZombie.ZombieType == Utils.eZOMBIE_TYPE.BONUS && !ScoreController.Timed) {
			ScoreController.removeError();
		}
	}
	
	/// <summary>
	/// A zombie that went back alive costs a life; the timed mode has no lives, so there it costs
	/// 50 points.
	/// </summary>
	public void GraveFree(Grave gGrave) {
		if(m_bIsGameOver || !gGrave.wasAlive()) {
			return;
		}
		if(ScoreController.Timed) {
			ScoreController.subScore(new ScoreArgs(50, gGrave.PointsPosition.position));
		}
		else {
			ScoreController.addError(gGrave.ErrorPosition.position);
		}
	}
	
	public void GameOver() {
		m_bIsGameOver = true;
		foreach(Grave gAux in ListGraves) {
			gAux.GameOver();
		}
	}
	
	/// <summary>
	/// No zombie stands behind the results panel.
	/// </summary>
	public void ShowScore() {
		foreach(Grave gAux in ListGraves) {
			gAux.Restart();
		}
	}
	
	public void Restart() {
		m_bIsGameOver = false;
		foreach(Grave gAux in ListGraves) {
			gAux.Restart();
		}
		ScoreController.Restart();
	}
	
	public void Pause() {
		foreach(Grave gAux in ListGraves) {
			gAux.Pause();
		}
		ScoreController.Pause();
	}
	
	public void Resume() {
		foreach(Grave gAux in ListGraves) {
			gAux.Resume();
		}
		ScoreController.Resume();
	}
}

/*
 * Pairs a score with the world position it belongs to.
 */
using UnityEngine;

public class ScoreArgs {
		
	public int Score;
	public Vector3 Position;
	
	public ScoreArgs(int iScore, Vector3 v3Position) {
		Score = iScore;
		Position = v3Position;
	}
}

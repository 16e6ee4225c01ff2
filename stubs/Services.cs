// Stand-ins for the ad, leaderboard and analytics services, which are not rebuilt: each keeps and
// prints what it is asked, and nothing more.
using System;
using System.Collections.Generic;

namespace BCFG {
	public static class BCFGAds {
		public static int Popups;
		
		public static void startPopup() {
			Console.WriteLine("  ads: popup prepared");
		}
		
		public static void showPopup() {
			Popups++;
			Console.WriteLine("  ads: popup shown");
		}
	}
}

public static class OpenFeintController {
	public static List<string> HighScores = new List<string>();
	public static List<int> Achievements = new List<int>();
	
	public static void SubmitHighScore(int iScore, string sLeaderboard) {
		HighScores.Add(sLeaderboard + ":" + iScore);
		Console.WriteLine("  leaderboard " + sLeaderboard + ": " + iScore);
	}
	
	public static void UnlockAchievement(int iAchievement) {
		Achievements.Add(iAchievement);
		Console.WriteLine("  achievement unlocked: " + iAchievement);
	}
}

public static class FlurryAndroid {
	public static List<string> EndedEvents = new List<string>();
	
	public static void endTimedEvent(string sEvent) {
		EndedEvents.Add(sEvent);
		Console.WriteLine("  analytics: " + sEvent + " ended");
	}
}

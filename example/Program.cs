using System;
using System.Globalization;

/// <summary>
/// Does the engine's part: builds the scene, runs the frames and passes on the player's commands,
/// one a line, until "quit" or the end of input. After each it prints what the screen shows.
/// </summary>
public static class Program {
	
	private const string Commands = "commands: wait S (seconds) | hit N (grave 1 to 4) | pause | resume | restart | quit";
	
	public static void Main(string[] arrArgs) {
		GameScene gsScene = new GameScene(arrArgs.Length > 0 ? arrArgs[0] : "Endless");
		Console.WriteLine(Commands);
		gsScene.Run(GameScene.FrameTime);
		Console.WriteLine(gsScene.Describe());
		
		string sLine;
		while ((sLine = Console.ReadLine()) != null && (sLine = sLine.Trim()) != "quit") {
			string[] arrWords = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float fSeconds;
			int iGrave;
			Console.WriteLine("> " + sLine);
			if (arrWords.Length == 2 && arrWords[0] == "wait" && float.TryParse(arrWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds)) {
				gsScene.Run(fSeconds);
			}
			else if (arrWords.Length == 2 && arrWords[0] == "hit" && int.TryParse(arrWords[1], out iGrave) && iGrave >= 1 && iGrave <= gsScene.GraveController.ListGraves.Count) {
				gsScene.GraveController.ListGraves[iGrave - 1].Zombie.Touch();
			}
			else if (sLine == "pause") {
				gsScene.GraveController.Pause();
			}
			else if (sLine == "resume") {
				gsScene.GraveController.Resume();
			}
			else if (sLine == "restart") {
				// The Game Over Panel's play-again button takes the panel away.
				gsScene.UIManager.DismissImmediate();
				gsScene.GraveController.Restart();
			}
			else {
				Console.WriteLine(Commands);
				continue;
			}
			Console.WriteLine(gsScene.Describe());
		}
	}
}

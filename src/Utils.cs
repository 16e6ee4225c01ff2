/// <summary>
/// Types shared by the game's scripts.
/// </summary>
public class Utils {
	
	public enum eZOMBIE_TYPE {OSAMA, EASY, MEDIUM, HARD, BONUS, SPECIAL};
}

/*
 * Shows a floating score label: setScore fills the text, and Start moves it up 2 units while
 * fading it out over 2 seconds, then destroys it.
 */
using UnityEngine;

public class Points : MonoBehaviour {
	
	public SpriteText SpriteText;
	
	public void setScore(int iScore) {
		SpriteText.text = string.Empty;
		
		if (iScore > 0) {
			SpriteText.Text = Color.yellow + string.Empty + iScore;
		}
		else if (iScore < 0) {
			SpriteText.Text = Color.red + string.Empty + iScore;
		}
	}
	
	public void Start() {
		iTween.MoveBy(gameObject, iTween.Hash("y", 2.0f, "time", 2.0f, "onComplete", "FinishTween", "onCompleteTarget", gameObject));
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", 2.0f));
	}
	
	public void FinishTween() {
		Destroy(gameObject);
	}
}

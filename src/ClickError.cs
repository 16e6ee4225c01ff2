/*
 * Punches its object's scale by 1.5 over one second, then destroys the object when the punch ends.
 */
using UnityEngine;

public class ClickError : MonoBehaviour {
	
	public void Start() {
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1.5f,1.5f,1.5f), "time", 1.0f, "onComplete", "FinishError", "onCompleteTarget", gameObject));
	}
	
	public void FinishError() {
		Destroy(gameObject);
	}
}

// Stand-in for the iTween tween library: a small working replacement. Each tween is a component
// added to the object it changes, so the frame loop runs it; it changes position or scale linearly
// over its time, then removes itself and sends "onComplete" to "onCompleteTarget".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween: MonoBehaviour {
	
	public enum EaseType {easeOutSine, easeInOutQuad, easeOutBack};
	
	public enum LoopType {pingPong};
	
	private enum eTWEEN_KIND {MOVE, SCALE, FADE};
	
	private eTWEEN_KIND m_eKind;
	private Vector3 m_v3From;
	private Vector3 m_v3To;
	private float m_fTime;
	private float m_fDelay;
	private float m_fElapsed;
	private bool m_bPingPong;
	private bool m_bPaused;
	private string m_sOnComplete;
	private GameObject m_goOnCompleteTarget;
	
	/// <summary>
	/// Pairs of key and value; keys match whatever their case.
	/// </summary>
	public static Hashtable Hash(params object[] arrArgs) {
		Hashtable htArgs = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < arrArgs.Length; i += 2) {
			htArgs[arrArgs[i]] = arrArgs[i + 1];
		}
		return htArgs;
	}
	
	public static void MoveBy(GameObject goTarget, Hashtable htArgs) {
		Vector3 v3From = goTarget.transform.position;
		Launch(goTarget, htArgs, eTWEEN_KIND.MOVE, v3From, v3From + new Vector3(Number(htArgs, "x"), Number(htArgs, "y"), Number(htArgs, "z")));
	}
	
	public static void MoveTo(GameObject goTarget, Hashtable htArgs) {
		object oPosition = htArgs["position"];
		Vector3 v3To = oPosition is Transform ? ((Transform)oPosition).position : (Vector3)oPosition;
		Launch(goTarget, htArgs, eTWEEN_KIND.MOVE, goTarget.transform.position, v3To);
	}
	
	/// <summary>
	/// The scale jumps by the amount and returns to where it was over the time.
	/// </summary>
	public static void PunchScale(GameObject goTarget, Hashtable htArgs) {
		Vector3 v3Scale = goTarget.transform.localScale;
		Launch(goTarget, htArgs, eTWEEN_KIND.SCALE, v3Scale + (Vector3)htArgs["amount"], v3Scale);
	}
	
	public static void ScaleTo(GameObject goTarget, Hashtable htArgs) {
		Launch(goTarget, htArgs, eTWEEN_KIND.SCALE, goTarget.transform.localScale, (Vector3)htArgs["scale"]);
	}
	
	/// <summary>
	/// Nothing here has an alpha: the fade only takes its time.
	/// </summary>
	public static void FadeTo(GameObject goTarget, Hashtable htArgs) {
		Launch(goTarget, htArgs, eTWEEN_KIND.FADE, Vector3.zero, Vector3.zero);
	}
	
	public static void Stop(GameObject goTarget, bool bIncludeChildren) {
		foreach (iTween itAux in Tweens(goTarget)) {
			Destroy(itAux);
		}
	}
	
	public static void Pause(GameObject goTarget) {
		SetPaused(goTarget, true);
	}
	
	public static void Resume(GameObject goTarget) {
		SetPaused(goTarget, false);
	}
	
	private static void SetPaused(GameObject goTarget, bool bPaused) {
		foreach (iTween itAux in Tweens(goTarget)) {
			itAux.m_bPaused = bPaused;
		}
	}
	
	private static List<iTween> Tweens(GameObject goTarget) {
		return goTarget.m_listComponents.FindAll(cAux => cAux is iTween).ConvertAll(cAux => (iTween)cAux);
	}
	
	private static float Number(Hashtable htArgs, string sKey) {
		return htArgs.ContainsKey(sKey) ? Convert.ToSingle(htArgs[sKey]) : 0f;
	}
	
	/// <summary>
	/// A new move tween replaces the move tween running on the same object.
	/// </summary>
	private static void Launch(GameObject goTarget, Hashtable htArgs, eTWEEN_KIND eKind, Vector3 v3From, Vector3 v3To) {
		if (eKind == eTWEEN_KIND.MOVE) {
			foreach (iTween itAux in Tweens(goTarget).FindAll(itAux => itAux.m_eKind == eTWEEN_KIND.MOVE)) {
				Destroy(itAux);
			}
		}
		iTween itTween = goTarget.AddComponent<iTween>();
		itTween.m_eKind = eKind;
		itTween.m_v3From = v3From;
		itTween.m_v3To = v3To;
		itTween.m_fTime = htArgs.ContainsKey("time") ? Number(htArgs, "time") : (v3To - v3From).magnitude / Number(htArgs, "speed");
		itTween.m_fDelay = Number(htArgs, "delay");
		itTween.m_bPingPong = LoopType.pingPong.Equals(htArgs["loopType"]);
		itTween.m_sOnComplete = (string)htArgs["onComplete"];
		itTween.m_goOnCompleteTarget = (GameObject)htArgs["onCompleteTarget"] ?? goTarget;
	}
	
	void Update() {
		if (m_bPaused) {
			return;
		}
		m_fElapsed += Time.deltaTime;
		float fProgress = m_fTime > 0f ? Math.Clamp((m_fElapsed - m_fDelay) / m_fTime, 0f, 1f) : 1f;
		Vector3 v3Value = m_v3From + (m_v3To - m_v3From) * fProgress;
		if (m_eKind == eTWEEN_KIND.MOVE) {
			transform.position = v3Value;
		}
		else if (m_eKind == eTWEEN_KIND.SCALE) {
			transform.localScale = v3Value;
		}
		if (fProgress < 1f) {
			return;
		}
		if (m_bPingPong) {
			m_v3To = m_v3From;
			m_v3From = v3Value;
			m_fElapsed = m_fDelay;
			return;
		}
		Destroy(this);
		if (m_sOnComplete != null) {
			m_goOnCompleteTarget.SendMessage(m_sOnComplete);
		}
	}
}

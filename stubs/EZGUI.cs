// Stand-in for the EZ GUI kit: texts, sprites, buttons and panels that only keep their state, so
// that the example can print it and the tests can read it. Nothing is drawn.
using UnityEngine;

public class SpriteText: MonoBehaviour {
	public string text;
	
	public string Text {
		get { return text; }
		set { text = value; }
	}
}

public class PackedSprite: MonoBehaviour {
	public bool Hidden { get; private set; }
	public string Animation { get; private set; }
	
	public void Hide(bool bHide) {
		Hidden = bHide;
	}
	
	public void PlayAnim(string sName) {
		Animation = sName;
	}
}

/// <summary>
/// A touch sends MethodToInvoke to the object of ScriptWithMethodToInvoke, as the scene wires it.
/// </summary>
public class UIButton: MonoBehaviour {
	public MonoBehaviour ScriptWithMethodToInvoke;
	public string MethodToInvoke;
	
	public void Touch() {
		ScriptWithMethodToInvoke.gameObject.SendMessage(MethodToInvoke);
	}
}

public class UIPanelManager: MonoBehaviour {
	public enum MENU_DIRECTION {Forwards};
	
	public string CurrentPanel { get; private set; }
	
	public void BringInImmediate(string sPanel, MENU_DIRECTION eDirection) {
		CurrentPanel = sPanel;
	}
	
	public void DismissImmediate() {
		CurrentPanel = null;
	}
}

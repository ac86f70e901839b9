// Stand-in for 2D Toolkit (the tk2d types the game uses and doesn't hold): sprites and text meshes as
// state, UI items that send their method names to a target when pressed and released, toggle buttons,
// and scrollable areas that move their content. The host presses items by path (see host/).
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {}

/// <summary>A sprite's definition: its name and its size in the collection.</summary>
public class tk2dSpriteDefinition {
	public string name;
	internal Vector2 size = new Vector2(64, 64);
	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0)); }
}

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string spriteName = "";
	public Vector2 spriteSize = new Vector2(64, 64);
	public bool FlipX, FlipY;
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName, size = spriteSize }; } }
	public void SetSprite(string name) { spriteName = name; }
	public void SetSprite(tk2dSpriteCollectionData collection, string name) { spriteName = name; }
}
public class tk2dSprite : tk2dBaseSprite {}
public class tk2dAnimatedSprite : tk2dSprite {}
public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions = new Vector2(64, 64);
	public float borderTop = 0.25f, borderBottom = 0.25f, borderLeft = 0.25f, borderRight = 0.25f;
}
public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int wordWrapWidth;
	/// <summary>Glyph cell of the font, in its own units.</summary>
	public Vector2 glyphSize = new Vector2(20, 40);

	/// <summary>Estimated from the text's length and line breaks (wrapped at wordWrapWidth), scaled.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string s) {
		int columns = 0, lines = 0;
		foreach (string line in (s ?? "").Split('\n')) {
			int perLine = wordWrapWidth > 0 ? Math.Max(1, (int)(wordWrapWidth / glyphSize.x)) : Math.Max(1, line.Length);
			lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			columns = Math.Max(columns, Math.Min(line.Length, perLine));
		}
		Vector3 size = new Vector3(columns * glyphSize.x * scale.x, lines * glyphSize.y * scale.y, 0);
		return new Bounds(new Vector3(size.x / 2, -size.y / 2, 0), size);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	readonly Dictionary<string, float> clips = new Dictionary<string, float>();
	string playing;
	float clipTime;
	public void AddClip(string name, float length) { clips[name] = length; }
	public void Play(string name) { if (clips.ContainsKey(name)) { playing = name; clipTime = 0; } }
	public bool IsPlaying(string name) { return playing == name; }
	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }
	protected void UpdateAnimation(float dt) {
		if (playing == null) return;
		clipTime += dt;
		if (clipTime >= clips[playing]) playing = null;
	}
}

public class tk2dCamera : MonoBehaviour {}

/// <summary>A pressable UI item: sends its method names, with itself, to sendMessageTarget.</summary>
public class tk2dUIItem : MonoBehaviour {
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "", SendMessageOnClickMethodName = "";
	public object optionalData3;
	public event Action OnClick;
	public bool IsPressed { get; private set; }
	public object getOptionalData3() { return optionalData3; }

	public void Press() {
		IsPressed = true;
		Send(SendMessageOnDownMethodName);
	}
	/// <summary>Releases it; a release over the item is a click.</summary>
	public void Release() {
		if (!IsPressed) return;
		IsPressed = false;
		if (OnClick != null) OnClick();
		Send(SendMessageOnClickMethodName);
	}
	void Send(string method) {
		if (sendMessageTarget != null && !string.IsNullOrEmpty(method)) sendMessageTarget.SendMessage(method, this);
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour {
	public tk2dUIItem uiItem;
	public GameObject sendMessageTarget;
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl {
	public string SendMessageOnToggleMethodName = "";
	bool isOn;
	public bool IsOn { get { return isOn; } set { isOn = value; } }
	void Awake() { if (uiItem != null) uiItem.OnClick += Toggle; }
	void Toggle() {
		IsOn = !IsOn;
		if (sendMessageTarget != null && SendMessageOnToggleMethodName != "") sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this);
	}
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float scrollBarLength;
}
public class tk2dUIMask : MonoBehaviour {}

/// <summary>Keeps Value (0 to 1) and moves its contentContainer up by that share of what doesn't fit.</summary>
public class tk2dUIScrollableArea : MonoBehaviour {
	public GameObject contentContainer;
	public tk2dUIScrollbar scrollBar;
	public float ContentLength, VisibleAreaLength;
	float value;
	public float Value { get { return value; } set { SetScrollPercentWithoutEvent(value); } }
	public void SetScrollPercentWithoutEvent(float percent) {
		value = Mathf.Clamp01(percent);
		if (contentContainer == null) return;
		Vector3 p = contentContainer.transform.localPosition;
		contentContainer.transform.localPosition = new Vector3(p.x, value * Mathf.Max(0, ContentLength - VisibleAreaLength), p.z);
	}
}

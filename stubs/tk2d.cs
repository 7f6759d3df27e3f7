// Stands in for 2D Toolkit (tk2d): sprites (blank art: a sprite is its name), text, frame
// animations with event frames, UI buttons hit by the engine's ray test, and camera anchors.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData { }

public class tk2dFontData { }

public class tk2dSprite : Component
{
	public string spriteName = "";
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	/// <summary>
	/// Only stores the name; tk2d's SetSprite looks the sprite up in its collection and rebuilds
	/// the mesh.
	/// </summary>
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : Component
{
	public string text = "";
	public tk2dFontData font;
}

public class tk2dSpriteAnimationClip
{
	public string name;
	/// <summary>
	/// Every clip here runs six frames at 10 fps unless set; in tk2d the frames and the rate come
	/// from the clip's own data.
	/// </summary>
	public float fps = 10;
	public int frames = 6;
	public bool loop;
	public int[] eventFrames = new int[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
	public int defaultClip;
	public bool playAutomatically;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	float clock;
	int frame;

	void Start()
	{
		if (playAutomatically) Play();
	}

	public void Play() { Begin(clips[defaultClip], 0); }
	public void Play(string name) { PlayFromFrame(name, 0); }
	public void PlayFromFrame(int frame) { Begin(CurrentClip ?? clips[defaultClip], frame); }
	public void PlayFromFrame(string name, int frame) { Begin(Array.Find(clips, c => c.name == name), frame); }
	public void Stop() { Playing = false; }

	void Begin(tk2dSpriteAnimationClip clip, int from)
	{
		CurrentClip = clip;
		frame = from;
		clock = from / clip.fps;
		Playing = true;
	}

	void Update()
	{
		tk2dSpriteAnimationClip clip = CurrentClip;
		if (!Playing) return;
		clock += Time.deltaTime;
		while (Playing && CurrentClip == clip && frame + 1 <= clock * clip.fps + 1e-4f)
		{
			frame++;
			if (frame >= clip.frames && clip.loop)
			{
				frame = 0;
				clock -= clip.frames / clip.fps;
			}
			else if (frame >= clip.frames)
			{
				frame = clip.frames - 1;
				Playing = false;
				Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> completed = AnimationCompleted;
				if (completed != null) Engine.Safe(() => completed(this, clip));
				return;
			}
			Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> triggered = AnimationEventTriggered;
			int at = frame;
			if (triggered != null && Array.IndexOf(clip.eventFrames, at) >= 0) Engine.Safe(() => triggered(this, clip, at));
		}
	}
}

/// <summary>A button: a press whose ray hits its collider first, then the release over it.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnClickMethodName = "";
	static tk2dUIItem pressed;

	internal static void Poll()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressed = Hit();
			if (pressed) pressed.Fire(pressed.OnDownUIItem, pressed.SendMessageOnDownMethodName);
		}
		if (Input.GetMouseButtonUp(0))
		{
			tk2dUIItem item = Hit();
			if (item && item == pressed) item.Fire(item.OnClickUIItem, item.SendMessageOnClickMethodName);
			pressed = null;
		}
	}

	static tk2dUIItem Hit()
	{
		RaycastHit hit;
		if (!Camera.main || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) return null;
		tk2dUIItem item = hit.collider.GetComponent<tk2dUIItem>();
		return item && item.enabled ? item : null;
	}

	void Fire(Action<tk2dUIItem> handlers, string message)
	{
		if (handlers != null) Engine.Safe(() => handlers(this));
		if (sendMessageTarget && message != "") sendMessageTarget.SendMessage(message);
	}
}

/// <summary>Keeps its object at a corner or edge of the camera's view, offset in design pixels
/// (100 to a world unit, as in the 1152x768 design view).</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
	public enum Anchor { UpperLeft, UpperRight, LowerCenter }

	public Anchor AnchorPoint;
	public Camera AnchorCamera;
	public Vector2 AnchorOffsetPixels;

	public void ForceUpdateTransform()
	{
		Camera cam = AnchorCamera ? AnchorCamera : Camera.main;
		float x = AnchorPoint == Anchor.UpperLeft ? 0 : AnchorPoint == Anchor.UpperRight ? Screen.width : Screen.width / 2f;
		float y = AnchorPoint == Anchor.LowerCenter ? 0 : Screen.height;
		Vector3 p = cam.ScreenToWorldPoint(new Vector3(x, y, 0));
		transform.position = new Vector3(p.x + AnchorOffsetPixels.x / 100, p.y + AnchorOffsetPixels.y / 100, transform.position.z);
	}

	void Update() { ForceUpdateTransform(); }
}

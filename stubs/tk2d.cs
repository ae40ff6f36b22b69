// Stand-in for 2D Toolkit (tk2d), which can't be had here: only the members the game and the
// example use. Nothing is drawn; the show command prints what each part holds.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraResolutionOverride[] resolutionOverride;

	public override string Describe ()
	{
		return "fit " + resolutionOverride [0].autoScaleMode;
	}
}

public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode { None, FitWidth, FitHeight }

	public AutoScaleMode autoScaleMode;
}

// A button: a click raises OnClick, then sends the method name to the message target.
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public event Action OnClick;

	public void Click ()
	{
		if (OnClick != null) {
			OnClick ();
		}
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "") {
			sendMessageTarget.SendMessage (SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public override string Describe ()
	{
		return "text \"" + text + "\"";
	}
}

public class tk2dSpriteCollectionData
{
	public string[] spriteNames;
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;

	public int GetSpriteIdByName (string name)
	{
		return Array.IndexOf (Collection.spriteNames, name);
	}

	public override string Describe ()
	{
		return "sprite " + Collection.spriteNames [spriteId];
	}
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect;

	public override string Describe ()
	{
		return "clip x " + ClipRect.x;
	}
}

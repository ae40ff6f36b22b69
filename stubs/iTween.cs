// Stand-in for iTween, which can't be had here: only the calls the game makes. Each tween is a
// component that moves its object a step every frame, linearly, then removes itself.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;
	Vector3 from, to;
	float start, time;
	Action<Vector3> apply;

	static void Add (GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
	{
		iTween t = target.AddComponent<iTween> ();
		t.from = from;
		t.to = to;
		t.time = time;
		t.start = Time.time;
		t.apply = apply;
	}

	void Update ()
	{
		float t = Math.Min (1, (Time.time - start) / time);
		apply (Vector3.Lerp (from, to, t));
		if (t >= 1) {
			Destroy (this);
		}
	}

	public static void MoveTo (GameObject target, Vector3 position, float time)
	{
		Add (target, target.transform.position, position, time, v => target.transform.position = v);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		Add (target, target.transform.localScale, scale, time, v => target.transform.localScale = v);
	}

	public static void RotateAdd (GameObject target, Vector3 amount, float time)
	{
		Vector3 from = target.transform.eulerAngles;
		Add (target, from, from + amount, time, v => target.transform.eulerAngles = v);
	}

	// Ends every tween in the scene, on active objects or not.
	public static void Stop ()
	{
		foreach (GameObject g in Engine.Objects (true)) {
			g.components.RemoveAll (c => c is iTween);
		}
	}

	public static GameObject CameraFadeAdd (Texture2D texture)
	{
		cameraFade = new GameObject ("CameraFade");
		cameraFade.AddComponent<CameraFade> ();
		return cameraFade;
	}

	public static void CameraFadeTo (float amount, float time)
	{
		CameraFade fade = cameraFade.GetComponent<CameraFade> ();
		Add (cameraFade, new Vector3 (fade.amount, 0, 0), new Vector3 (amount, 0, 0), time, v => fade.amount = v.x);
	}
}

// The overlay that CameraFadeAdd makes: how dark the screen is, 0 to 1.
public class CameraFade : Component
{
	public float amount;

	public override string Describe ()
	{
		return "fade " + Math.Round (amount, 2);
	}
}

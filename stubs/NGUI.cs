// Stand-in for the NGUI UI kit: only the members the game's scripts call. Each keeps what it is given
// so that it can be read back; nothing is drawn or animated. The start program taps a button
// through onClick, or holds and lets go of it through onPress and onRelease.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public Action onClick { get; set; }
	public Action onPress { get; set; }
	public Action onRelease { get; set; }
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

public class TypewriterEffect : MonoBehaviour { }

public class TweenAlpha : MonoBehaviour
{
	public float alpha;

	/// <summary>Starts a fade of the object to alpha; the stand-in keeps the target alpha.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.alpha = alpha;
		return tween;
	}
}

// Stand-in for 2D Toolkit: sprites keep their name and scale; the animator plays a blank clip of a fixed
// length of game time, then raises AnimationCompleted(animator, clip); the progress bar keeps its Value.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName = "";
	public Vector3 scale = Vector3.one;
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSpriteAnimationClip { }

public class tk2dSpriteAnimator : MonoBehaviour
{
	public const float ClipLength = 0.5f;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip current;
	float endTime;


	public void Play(string name)
	{
		current = new tk2dSpriteAnimationClip();
		endTime = Time.time + ClipLength;
	}

	public void Stop() { current = null; }

	void Update()
	{
		if (current == null || Time.time < endTime) return;
		tk2dSpriteAnimationClip clip = current;
		current = null;
		if (AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}

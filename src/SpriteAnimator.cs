/*
 * Plays frame-by-frame sprite animations on the object's SpriteRenderer. Awake indexes the
 * Inspector-set animations by name and can start the first one. Play or ForcePlay then set the
 * current animation, its delay and its start and end frames. Update advances one frame whenever
 * the speed-scaled accumulated time reaches the delay. Flip state is cached and written to the
 * renderer only on change, and enabling or disabling the component toggles pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteAnimator : MonoBehaviour
{

	[System.Serializable]
	public class SprAnimation
	{
		public string name;
		public Sprite[] frames;
		public int fps = 60;
		public bool isLoop = true;

		public int frameCount
		{
			get
			{
				return frames.Length;
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////////
	public SprAnimation[] allAnimation;

	public SprAnimation currentAnimation { get; private set; }

	SpriteRenderer spriteRenderer;

	private bool _isPlaying = false;
	public bool isPlaying
	{
		get
		{
			return _isPlaying && !isPause;
		}
	}
	public bool isPause { get; set; }

	private bool isLoop;

	private bool isPlayNewAnimation;

	private bool isFlipX;
	private bool isFlipY;

	public bool playOnAwake = true;

	public int currentFrame { get; private set; }

	public float speedMultiplier = 1;

	/// <summary>
	/// A cycle runs from _startFrame to the last frame, wraps to 0 and ends at _endFrame, the frame
	/// just before the start.
	/// </summary>
	private int _startFrame;
	private int _endFrame;
	private int _frameCount;

	/// <summary>
	/// Seconds per frame, set from fps by ForcePlay; _timer accumulates scaled delta time against
	/// it.
	/// </summary>
	private float _delay = 1;
	private float _timer;

	private Dictionary<string, SprAnimation> _dicAnimation = new Dictionary<string, SprAnimation>();

	//////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		if (!spriteRenderer)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		for (int i = 0; i < allAnimation.Length; i++)
		{
			if (allAnimation[i] != null && allAnimation[i].name != null)
			{
				// Indexer assignment, so a repeated name keeps the later animation instead of
				// throwing.
				_dicAnimation[allAnimation[i].name] = allAnimation[i];
			}
		}

		// Syncs the cached flags with the renderer, since FlipX and FlipY skip writes when the
		// cache already matches.
		ForceFlipTo(false, false);

		if (allAnimation.Length > 0)
		{
			// currentAnimation is set even when playOnAwake is false, and Play skips an animation
			// equal to currentAnimation, so starting this first animation later needs ForcePlay.
			currentAnimation = allAnimation[0];
			if (playOnAwake)
			{
				ForcePlay(currentAnimation);
			}
		}
	}

	void OnEnable()
	{
		isPause = false;
	}

	void OnDisable()
	{
		isPause = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (!_isPlaying || isPause)
		{
			return;
		}

		// A non-looping animation keeps running only until its first cycle finishes, which clears
		// isPlayNewAnimation.
		if (isLoop || isPlayNewAnimation)
		{
			RunAnimation();
		}
	}

	private void RunAnimation()
	{
		// Time is added only while below the delay. The update that reaches it advances a single
		// frame and carries the surplus over, so at most one frame advances per Update.
		if (_timer < _delay)
		{
			_timer += Time.deltaTime * speedMultiplier;
		}
		else
		{
			_timer -= _delay;

			currentFrame++;
			// Example with 8 frames started at 3: frames go 3 to 7, wrap to 0, then 1 and 2. The
			// next step gives 3, which equals _endFrame + 1 and marks the cycle complete.
			if (currentFrame == _endFrame + 1)
			{
				currentFrame = _startFrame;
				isPlayNewAnimation = false;

				if (!isLoop)
				{
					_isPlaying = false;
				}
			}

			// Wraps past the last frame for animations started mid-sequence; with start 0 the
			// check above has already returned to 0.
			if (currentFrame == _frameCount)
			{
				currentFrame = 0;
			}

			spriteRenderer.sprite = currentAnimation.frames[currentFrame];
		}
	}

	public void Play(int animIndex, bool flipX = false)
	{
		SprAnimation newAnim = allAnimation[animIndex];
		// The flip is applied even when the animation is already current, which then keeps playing
		// from its present frame.
		FlipX(flipX);

		if (newAnim != currentAnimation)
		{
			ForcePlay(newAnim, 0, flipX);
		}
	}

	// name is name of animation
	// startFrame is frame to start
	public void Play(string name, int startFrame = 0, bool flipX = false, bool flipY = false)
	{
		SprAnimation newAnim = GetAnimation(name);

		if (newAnim != null)
		{
			if (newAnim != currentAnimation)
			{
				ForcePlay(newAnim, startFrame, flipX, flipY);
			}
		}
		else
		{
			// An unknown name stops playback instead of leaving the old animation running.
			_isPlaying = false;
			Debug.LogWarning("could not find animation: " + name);
		}
	}

	public void ForcePlay(SprAnimation anim, int startFrame = 0, bool flipX = false, bool flipY = false)
	{
		if (anim != null)
		{
			currentAnimation = anim;
			FlipTo(flipX, flipY);
			spriteRenderer.sprite = currentAnimation.frames[startFrame];

			isLoop = anim.isLoop;
			_timer = 0;
			// Float division: an fps of 0 gives an infinite delay, so the first frame stays on
			// screen.
			_delay = 1f / anim.fps;
			currentFrame = startFrame;
			_startFrame = startFrame;
			_frameCount = anim.frameCount;
			// startFrame must be a valid frame index. Start 0 ends the cycle on the last frame;
			// any later start ends on the frame before it.
			_endFrame = startFrame <= 0 ? _frameCount - 1 : startFrame - 1;

			_isPlaying = true;
			isPlayNewAnimation = true;
		}
		else
		{
			_isPlaying = false;
			// name here is the component's own Object name, since this method has no name
			// parameter.
			Debug.LogWarning("Could not find animation: " + name);
		}

	}

	public bool IsPlaying(string name)
	{
		return currentAnimation != null && currentAnimation.name == name;
	}

	public SprAnimation GetAnimation(string name)
	{
		if (_dicAnimation.ContainsKey(name))
		{
			return _dicAnimation[name];
		}

		return null;
	}

	//Force flip without comparing current flip with new flip, use when flip without calling function Play animation
	public void ForceFlipTo(bool flipX, bool flipY)
	{
		isFlipX = flipX;
		isFlipY = flipY;

		spriteRenderer.flipX = flipX;
		spriteRenderer.flipY = flipY;
	}

	public void FlipTo(bool flipX, bool flipY)
	{
		FlipX(flipX);
		FlipY(flipY);
	}

	public void FlipX(bool flipX)
	{
		// Skips the renderer write when the cached flag already matches; ForceFlipTo writes
		// regardless.
		if (isFlipX == flipX)
		{
			return;
		}

		isFlipX = flipX;
		spriteRenderer.flipX = flipX;
	}

	public void FlipY(bool flipY)
	{
		if (isFlipY == flipY)
		{
			return;
		}

		isFlipY = flipY;
		spriteRenderer.flipY = flipY;
	}
}

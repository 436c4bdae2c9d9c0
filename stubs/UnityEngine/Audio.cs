// Stand-in for UnityEngine's AudioSource and AudioClip (not Unity's code): no sound; what plays is logged
// as "[sound] clip name".
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		bool paused;

		// From Play until Stop (clips have no length here); false while paused.
		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			Log(clip, loop ? " (loop)" : "");
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Log(oneShot, "");
		}

		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		void Log(AudioClip played, string note) { Debug.Log("[sound] " + played.name + note); }
	}
}

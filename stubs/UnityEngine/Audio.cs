// Stand-in for UnityEngine's AudioSource and AudioClip (not Unity's code): no sound; what plays is logged
// as "[sound] clip name".
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play()
		{
			if (clip != null) Log(clip, loop ? " (loop)" : "");
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Log(oneShot, "");
		}

		public void Stop() { }
		public void Pause() { }
		public void UnPause() { }

		void Log(AudioClip played, string note) { Debug.Log("[sound] " + played.name + note); }
	}
}

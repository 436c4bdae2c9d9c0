// Stand-in for UnityEngine's ParticleSystem (not Unity's code): no particles, only whether it plays.
// A play lasts main.duration seconds of game time unless main.loop is set (stand-in defaults: 1 s, no loop).
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World, Custom }

	public class ParticleSystem : Component
	{
		[SerializeField] internal float duration = 1f;
		[SerializeField] internal bool loop;
		[SerializeField] internal ParticleSystemSimulationSpace simulationSpace;
		[SerializeField] internal Transform customSimulationSpace;
		bool playing;
		float startTime;

		// Settings of the system; writes go to the system itself.
		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }

			public float duration { get { return system.duration; } set { system.duration = value; } }
			public bool loop { get { return system.loop; } set { system.loop = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return system.simulationSpace; } set { system.simulationSpace = value; } }
			public Transform customSimulationSpace { get { return system.customSimulationSpace; } set { system.customSimulationSpace = value; } }
		}

		public MainModule main { get { return new MainModule(this); } }

		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }

		// Play and Stop also act on the child systems, as Unity's do by default.
		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
			{
				if (p.isPlaying) continue;
				p.playing = true;
				p.startTime = Time.time;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				p.playing = false;
		}

		public void Clear() { }

		public void Emit(int count) { }
	}
}

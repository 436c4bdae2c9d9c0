// Stand-in for the Spine runtime (spine-csharp, namespace Spine; not Esoteric Software's code): skeleton data that
// names animations with their durations and event times, and an AnimationState that plays them on tracks and raises
// Start, Event and Complete as its time passes. No bones, slots or drawing. Lower-case members are public fields.
using System;
using System.Collections.Generic;

namespace Spine
{
	[Serializable]
	public class EventData
	{
		public string name;
	}

	[Serializable]
	public class Event
	{
		public EventData data;
		public float time;
	}

	[Serializable]
	public class Animation
	{
		public string name;
		public float duration;
		public List<Event> events = new List<Event>();
	}

	// The art's data for one skeleton, given by the host.
	[Serializable]
	public class SkeletonData
	{
		public List<Animation> animations = new List<Animation>();

		// Host API: names an animation, its length in seconds and its events (name, time in seconds); returns this
		// data for chaining. A second call with the same name replaces the animation.
		public SkeletonData AddAnimation(string name, float duration, params (string name, float time)[] events)
		{
			var animation = new Animation { name = name, duration = duration };
			foreach (var e in events)
			{
				animation.events.Add(new Event { time = e.time, data = new EventData { name = e.name } });
			}
			animation.events.Sort((x, y) => x.time.CompareTo(y.time));
			animations.RemoveAll(a => a.name == name);
			animations.Add(animation);
			return this;
		}

		// An animation the data does not name lasts one second and has no events (Spine itself would return null).
		public Animation FindAnimation(string animationName)
		{
			foreach (var animation in animations)
			{
				if (animation.name == animationName) return animation;
			}
			return new Animation { name = animationName, duration = 1f };
		}
	}

	public class Skeleton
	{
		public SkeletonData data;
		// Alpha of the whole skeleton.
		public float a = 1f;

		public Skeleton(SkeletonData data) { this.data = data; }

		// The stand-in keeps no bone pose, so there is nothing to put back.
		public void SetBonesToSetupPose() { }
	}

	public class TrackEntry
	{
		public Animation animation;
		public float TimeScale { get; set; } = 1f;
		internal int trackIndex;
		internal bool loop;
		// Before it is current: the previous entry's track time at which it starts; when current: time left to wait.
		internal float delay;
		internal float trackTime;
		internal float animationLast = -1f;
		// An empty entry clears its track once its track time reaches this.
		internal float trackEnd = float.MaxValue;
		internal TrackEntry next;
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

		public event TrackEntryDelegate Start;
		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;

		static readonly Animation emptyAnimation = new Animation { name = "<empty>", duration = 0f };

		readonly Skeleton skeleton;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		internal AnimationState(Skeleton skeleton) { this.skeleton = skeleton; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetCurrent(NewEntry(trackIndex, skeleton.data.FindAnimation(animationName), loop));
		}

		// delay <= 0: start when the last queued entry ends (a looping one at the end of its current loop), plus delay.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return Queue(NewEntry(trackIndex, skeleton.data.FindAnimation(animationName), loop), delay);
		}

		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			var entry = SetCurrent(NewEntry(trackIndex, emptyAnimation, false));
			entry.trackEnd = mixDuration;
			return entry;
		}

		public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
		{
			if (delay <= 0f) delay -= mixDuration;
			var entry = Queue(NewEntry(trackIndex, emptyAnimation, false), delay);
			entry.trackEnd = mixDuration;
			return entry;
		}

		public void SetEmptyAnimations(float mixDuration)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				if (tracks[i] != null) SetEmptyAnimation(i, mixDuration);
			}
		}

		public void ClearTracks() { tracks.Clear(); }

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex < tracks.Count) tracks[trackIndex] = null;
		}

		TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
		{
			return new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
		}

		TrackEntry SetCurrent(TrackEntry entry)
		{
			while (tracks.Count <= entry.trackIndex) tracks.Add(null);
			tracks[entry.trackIndex] = entry;
			if (Start != null) Start(entry);
			return entry;
		}

		TrackEntry Queue(TrackEntry entry, float delay)
		{
			var last = GetCurrent(entry.trackIndex);
			if (last == null)
			{
				entry.delay = delay;
				return SetCurrent(entry);
			}
			while (last.next != null) last = last.next;
			last.next = entry;
			if (delay <= 0f)
			{
				float duration = last.animation.duration;
				if (duration <= 0f) delay = last.trackTime;
				else if (last.loop) delay += duration * (1 + (int)(last.trackTime / duration));
				else delay += Math.Max(duration, last.trackTime);
			}
			entry.delay = delay;
			return entry;
		}

		// Moves every track on by delta seconds (times each entry's TimeScale), then raises the events that passed.
		public void Update(float delta)
		{
			var raised = new List<Action>();
			for (int i = 0; i < tracks.Count; i++)
			{
				var entry = tracks[i];
				if (entry == null) continue;
				float d = delta;
				if (entry.delay > 0f)
				{
					entry.delay -= d;
					if (entry.delay > 0f) continue;
					d = -entry.delay;
					entry.delay = 0f;
				}
				float time = entry.trackTime + d * entry.TimeScale;
				var next = entry.next;
				if (next != null && time >= next.delay)
				{
					Advance(entry, next.delay, raised);
					next.trackTime = time - next.delay;
					next.delay = 0f;
					tracks[i] = next;
					raised.Add(() => { if (Start != null) Start(next); });
				}
				else
				{
					Advance(entry, time, raised);
					if (next == null && entry.animation == emptyAnimation && time >= entry.trackEnd) tracks[i] = null;
				}
			}
			foreach (var raise in raised) raise();
		}

		// Events with times in (last, time], and Complete at the end of each loop (or once for a non-looping entry).
		void Advance(TrackEntry entry, float time, List<Action> raised)
		{
			float last = entry.animationLast;
			entry.trackTime = time;
			entry.animationLast = time;
			var animation = entry.animation;
			if (animation == emptyAnimation) return;
			float duration = animation.duration;
			if (!entry.loop || duration <= 0f)
			{
				RaiseEvents(entry, last, Math.Min(time, Math.Max(duration, 0f)), raised);
				if (last < duration && time >= duration) raised.Add(() => { if (Complete != null) Complete(entry); });
				return;
			}
			int first = last < 0f ? 0 : (int)(last / duration);
			int end = (int)(time / duration);
			for (int k = first; k <= end; k++)
			{
				if (k > 0 && last < k * duration) raised.Add(() => { if (Complete != null) Complete(entry); });
				RaiseEvents(entry, last - k * duration, Math.Min(time - k * duration, duration), raised);
			}
		}

		void RaiseEvents(TrackEntry entry, float from, float to, List<Action> raised)
		{
			foreach (var e in entry.animation.events)
			{
				if (e.time > from && e.time <= to) raised.Add(() => { if (Event != null) Event(entry, e); });
			}
		}
	}
}

// Stand-in for the Unity engine: legacy Animation and AnimationState, holders by clip name.
// Clips carry no data, so states only hold their values and play state: Play sets a state playing,
// Stop clears it; time does not advance.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrackedReference
	{
	}

	public class AnimationState : TrackedReference
	{
		internal bool playing;
		internal Animation owner;

		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		// No clip data: every clip is taken to last one second.
		public float length { get { return 1f; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
		public bool enabled { get { return playing; } set { playing = value; } }

		internal AnimationState CopyFor(Animation animation)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.owner = animation;
			return copy;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> list = new List<AnimationState>();
		// Played by Play(): no clip is assigned in the stand-in, so it is a state of this name.
		internal string clipName = "Default";

		// Unity gives null for an unknown name; here no clip data exists, so any name makes a state.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				AnimationState made = new AnimationState();
				made.name = name;
				made.owner = this;
				states.Add(made);
				return made;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in states)
				if (s.name == name) return s.playing;
			return false;
		}

		public bool Play() { return Play(clipName); }

		// Stops the others (Unity's default StopSameLayer; every state is on layer 0) and rewinds a stopped state.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target) Stop(s);
			if (!target.playing) target.time = 0f;
			target.playing = true;
			return true;
		}

		// The fade ends at once.
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		// Starts at once when nothing plays; otherwise it would follow the current clip, which never ends here.
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			return this[animation];
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }

		public void Stop()
		{
			foreach (AnimationState s in states) Stop(s);
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		// A copy made by Instantiate gets the original's states; it takes its own copies on first use.
		List<AnimationState> states
		{
			get
			{
				if (list.Count > 0 && list[0].owner != this)
				{
					List<AnimationState> own = new List<AnimationState>();
					foreach (AnimationState s in list) own.Add(s.CopyFor(this));
					list = own;
				}
				return list;
			}
		}

		static void Stop(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}
	}
}

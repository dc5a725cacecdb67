// Stand-in for the Unity engine's scripting API (not the engine): sound sources and clips, animations.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing, paused;
		[NonSerialized] float played;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying => playing && !paused;

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			played = 0;
			Console.WriteLine("Play " + clip.name);
		}

		public void Pause() => paused = true;

		// A clip that does not loop stops by itself after its length in real time.
		internal void Tick()
		{
			if (isPlaying && !loop && clip != null && (played += 1 / 60f) >= clip.length) playing = false;
		}
	}

	// In place of keyframes a clip carries a function of time that poses what it animates.
	public class AnimationClip : Object
	{
		public float length;
		public Action<float> pose;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;

		public float time { get; set; }
		public float speed { get; set; } = 1;
		public string name { get; internal set; }

		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name] => states.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { clip = clip, name = newName });

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null) return false;
			if (!states.Exists(s => s.clip == clip)) AddClip(clip, clip.name);
			return Play(states.Find(s => s.clip == clip));
		}


		// Stops the others; a state already playing goes on without rewinding.
		bool Play(AnimationState state)
		{
			if (state == null) return false;
			foreach (var s in states) s.playing = s == state;
			return true;
		}

		// A playing state advances by deltaTime x speed and loops.
		internal void Sample()
		{
			foreach (var s in states)
				if (s.playing)
				{
					s.time += Time.deltaTime * s.speed;
					s.clip.pose?.Invoke(s.clip.length > 0 ? Mathf.Repeat(s.time, s.clip.length) : s.time);
				}
		}

		internal override void Cloned() => states = states.ConvertAll(s => s.Copy());
	}
}

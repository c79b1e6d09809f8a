// Stand-in for Unity's Animator, Animation, ParticleSystem, AudioSource and AnimationCurve: plain state that the
// game sets and reads back (nothing is animated, shown or heard; the AudioSource records and prints what it was asked to
// play, and its muting).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] string state = "";

		public void Play(string stateName) { ThrowIfDestroyed(); state = stateName; }

		public void Play(string stateName, int layer) { ThrowIfDestroyed(); state = stateName; }

		public void Play(string stateName, int layer, float normalizedTime) { ThrowIfDestroyed(); state = stateName; }
	}

	public class Animation : Behaviour, IEnumerable<AnimationState>
	{
		public AnimationClip clip;
		[NonSerialized] string playing;

		public bool isPlaying { get { return playing != null; } }

		public bool Play() { playing = clip != null ? clip.name : ""; return true; }

		public bool Play(string animation) { playing = animation; return true; }

		public void Stop() { playing = null; }

		public AnimationState this[string name] { get { return new AnimationState(); } }

		public IEnumerator<AnimationState> GetEnumerator() { return Enumerable.Empty<AnimationState>().GetEnumerator(); }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;

			public float duration { get { return system.duration; } set { system.duration = value; } }
		}

		public float duration = 1f;
		[NonSerialized] bool playing;

		public MainModule main { get { return new MainModule { system = this }; } }

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }

		public void Play(bool withChildren) { playing = true; }

		public void Stop() { playing = false; }

		public void Clear() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		bool muted;
		public bool loop;
		[NonSerialized] bool playing;

		/// <summary>Every clip this source was asked to play, in order (a muted source plays silently).</summary>
		[NonSerialized] public readonly List<string> Played = new List<string>();

		public bool isPlaying { get { return playing; } }

		/// <summary>Printed as it changes ("[Audio] NAME muted").</summary>
		public bool mute
		{
			get { return muted; }
			set
			{
				if (value != muted) Console.WriteLine("[Audio] " + name + (value ? " muted" : " unmuted"));
				muted = value;
			}
		}

		public void Play()
		{
			playing = true;
			Keep(clip);
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip oneShot) { Keep(oneShot); }

		/// <summary>Keeps the clip and prints "[Audio] NAME plays CLIP".</summary>
		void Keep(AudioClip played)
		{
			Played.Add(played != null ? played.name : "");
			Console.WriteLine("[Audio] " + name + " plays " + (played != null ? played.name : "nothing") + (muted ? " (muted)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale) { PlayOneShot(oneShot); }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	[Serializable]
	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve of keys, evaluated with straight lines between them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) { }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}

// Stand-in for the Unity engine: legacy animation. Nothing is posed: each clip is a length of time
// played as a state; clip events are sent to the object with SendMessage when its time passes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public SendMessageOptions messageOptions;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		/// <summary>
		/// Unity's AnimationClip has only a parameterless constructor and a read-only length taken
		/// from its curves; here name and length are simply given.
		/// </summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(new AnimationEvent { time = evt.time, functionName = evt.functionName, stringParameter = evt.stringParameter, floatParameter = evt.floatParameter, intParameter = evt.intParameter, messageOptions = evt.messageOptions });
		}
	}

	[Serializable]
	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;

		public float length
		{
			get { return clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		WrapMode mode;
		string queued;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in states)
				{
					s.wrapMode = value;
				}
			}
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { clip = clip, name = newName, wrapMode = mode });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public bool Play()
		{
			return defaultClip != null && Play(defaultClip.name);
		}

		// Stops the others; a state already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != s)
				{
					other.enabled = false;
					other.time = 0f;
				}
			}
			if (!s.enabled)
			{
				s.time = 0f;
				s.enabled = true;
			}
			queued = null;
			return true;
		}

		/// <summary>
		/// Switches at once, with none of Unity's fade over a fade length.
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// Keeps only the name and returns the existing state, where Unity queues a new copy of the
		/// state and returns that copy.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation)
		{
			if (isPlaying)
			{
				queued = animation;
			}
			else
			{
				Play(animation);
			}
			return this[animation];
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		internal static void StepAll()
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				Animation a = g.animation;
				if (a != null && a.enabled && g.active)
				{
					a.Advance(Time.deltaTime);
				}
			}
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || destroyed)
				{
					continue;
				}
				float before = s.time;
				s.time += dt * s.speed;
				WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
				// PingPong wraps back to the start like Loop, where Unity plays it backwards.
				bool looping = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
				if (s.speed < 0f)
				{
					if (s.time <= 0f)
					{
						s.time = looping ? s.time + s.length : 0f;
						s.enabled = looping;
					}
					continue;
				}
				Fire(s, before, Mathf.Min(s.time, s.length));
				if (s.time >= s.length)
				{
					if (looping && s.length > 0f)
					{
						s.time -= s.length;
						Fire(s, -1f, s.time);
					}
					else if (wrap == WrapMode.ClampForever)
					{
						s.time = s.length;
					}
					else
					{
						s.enabled = false;
						s.time = 0f;
						if (queued != null && !isPlaying)
						{
							Play(queued);
						}
					}
				}
			}
		}

		// Sends the clip's events whose time lies in (from, to].
		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent evt in s.clip.events.ToArray())
			{
				if (evt.time > from && evt.time <= to && !destroyed)
				{
					Engine.SendEvent(gameObject, evt);
				}
			}
		}
	}
}

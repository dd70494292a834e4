// Stand-in for the Unity engine: audio. No sound is made: a source keeps its state and its play
// time, and stops at the end of a clip that does not loop.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public float time;
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		// Goes on from where a pause left it.
		public void Play()
		{
			if (clip != null)
			{
				playing = true;
			}
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		internal override void OnEnabledChanged()
		{
			if (!enabled)
			{
				Stop();
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource source = (AudioSource)g.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(g, clip.length);
		}

		internal static void StepAll()
		{
			foreach (GameObject g in Engine.SceneObjects())
			{
				foreach (Component c in g.components)
				{
					if (c is AudioSource s && s.playing && g.active)
					{
						s.time += Time.deltaTime * s.pitch;
						if (s.time >= s.clip.length)
						{
							if (s.loop && s.clip.length > 0f)
							{
								s.time %= s.clip.length;
							}
							else
							{
								s.Stop();
							}
						}
					}
				}
			}
		}
	}
}

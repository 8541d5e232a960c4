// Stand-in for UnityEngine's AudioClip and AudioSource: the speaker is the host's output, where each clip
// that starts is printed by name.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			EngineHost.Output("Music: " + clip.name);
		}

		/// <summary>
		/// The speaker stand-in has nothing to silence: a clip is printed once as it starts.
		/// </summary>
		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null && isActiveAndEnabled)
				EngineHost.Output("Sound: " + oneShot.name);
		}
	}
}

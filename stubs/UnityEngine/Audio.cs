// Stand-in for UnityEngine's AudioClip and AudioSource: the speaker is the host's output, where each clip
// that starts is printed by name.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;

		public AudioClip clip { get; set; }
		public bool isPlaying => playing;

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			playing = true;
			EngineHost.Output("Music: " + clip.name);
		}

		public void Stop() => playing = false;

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null && isActiveAndEnabled)
				EngineHost.Output("Sound: " + oneShot.name);
		}
	}
}

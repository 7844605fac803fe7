// Stand-in for Unity's audio: a source holds its clip, volume and state and plays nothing; a clip
// plays for its length in game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}


	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time { get; set; }
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public void Play() { mPlaying = true; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { mPlaying = false; time = 0f; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		internal override void EngineTick(float dt)
		{
			if (!mPlaying || !enabled) return;
			time += dt * pitch;
			float length = clip == null ? 0f : clip.length;
			if (time >= length) { if (loop && length > 0f) time %= length; else mPlaying = false; }
		}
	}
}

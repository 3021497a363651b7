// Part of the stand-in for the Unity 4 engine: audio (nothing is heard; a source plays for its clip's length in unscaled frames).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		int startFrame = -1;

		public bool isPlaying { get { return startFrame >= 0 && clip != null && (Time.frameCount - startFrame) * EngineHost.FrameTime < clip.length; } }

		public void Play() { startFrame = Time.frameCount; }
		public void Stop() { startFrame = -1; }

		internal override void Switched(bool on)
		{
			if (on && playOnAwake && clip != null)
				Play();
			else if (!on)
				Stop();
		}
	}
}

// Stands in for UnityEngine.Video (VideoClip, VideoPlayer): nothing is drawn; the player prints what it plays and reaches the clip's end after its length in game time.
using System;

namespace UnityEngine.Video
{
	// A movie's file is art: the stand-in's clip is its length alone.
	public class VideoClip : Object
	{
		public double length { get; internal set; }
	}

	public class VideoPlayer : MonoBehaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		public event EventHandler loopPointReached;

		public VideoClip clip;

		double m_Time;
		bool m_Playing;

		public Texture texture { get; private set; }

		public void Play()
		{
			texture ??= new Texture { name = "VideoTexture" };
			m_Playing = true;
			Console.WriteLine($"[video] play {clip.name} ({clip.length} s)");
		}

		void Update()
		{
			if (m_Playing && (m_Time += Time.deltaTime) >= clip.length)
			{
				m_Playing = false;
				loopPointReached?.Invoke(this);
			}
		}
	}
}

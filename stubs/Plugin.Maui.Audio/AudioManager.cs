// Stand-in for the Plugin.Maui.Audio package, which NuGet doesn't serve here: the members the app
// calls, with no sound device. Play and Stop write a line to the console instead of a sound.
using System;
using System.IO;

namespace Plugin.Maui.Audio;

public interface IAudioPlayer : IDisposable
{
	void Play();
	void Stop();
}

public class AudioManager
{
	public static AudioManager Current { get; } = new AudioManager();

	public IAudioPlayer CreatePlayer(Stream audioStream) => new AudioPlayer(audioStream.Length);

	class AudioPlayer(long bytes) : IAudioPlayer
	{
		bool playing;

		public void Play()
		{
			playing = true;
			Console.WriteLine($"(sound: plays {bytes} bytes)");
		}

		public void Stop()
		{
			if (playing)
				Console.WriteLine($"(sound: {bytes} bytes stops)");
			playing = false;
		}

		// Only the sound device would have something to release.
		public void Dispose() => playing = false;
	}
}

namespace Evlenex.Systems.Audio
{
	/// <summary>
	/// Handle for one sound played by AudioManager.
	/// </summary>
	public abstract class AudioChannel
	{
		public delegate void OnCompleteCallback(AudioChannel channel);

		public abstract bool isPlaying { get; }

		public abstract void Stop();
	}
}

// Stand-in for the maker's logging middleware (Jackpot.Logger): named loggers writing to the engine's Debug.
namespace Jackpot
{
	public interface ILogger
	{
		void Debug(object message);
		void Info(object message);
		void Warn(object message);
		void Error(object message);
	}

	public class Logger : ILogger
	{
		private readonly string tag;

		private Logger(string tag)
		{
			this.tag = tag + ": ";
		}

		public static ILogger Get<T>() { return new Logger(typeof(T).Name); }

		public void Debug(object message) { UnityEngine.Debug.Log(tag + message); }
		public void Info(object message) { UnityEngine.Debug.Log(tag + message); }
		public void Warn(object message) { UnityEngine.Debug.LogWarning(tag + message); }
		public void Error(object message) { UnityEngine.Debug.LogError(tag + message); }
	}
}

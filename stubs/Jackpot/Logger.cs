// Stand-in for the maker's logging middleware (Jackpot.Logger): named loggers; the game only keeps them.
namespace Jackpot
{
	public interface ILogger
	{
	}

	public class Logger : ILogger
	{
		public static ILogger Get<T>() { return new Logger(); }
	}
}

// Stand-in for the crash-report service: keeps the user id.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static string UserId { get; private set; }

		public static void setUserId(string userId)
		{
			UserId = userId;
		}
	}
}

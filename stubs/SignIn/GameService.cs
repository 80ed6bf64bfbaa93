// Stand-in for the platform's game sign-in service: signs in at once and calls back.
using System;

namespace SignIn
{
	public static class GameService
	{
		public static bool IsSignedIn { get; private set; }

		public static void Authenticate(Action<bool> callback)
		{
			IsSignedIn = true;
			callback(true);
		}
	}
}

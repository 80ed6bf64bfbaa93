using System;

public enum DataLinkServiceType
{
	google_play,
	game_center
}

/// <summary>The platform's game service, which player data can be linked with.</summary>
public static class SocialServiceManager
{
	public static PlatformGameService PlatformGameService { get; private set; }

	/// <summary>Sets the service up; signs in at once when signIn is true.</summary>
	public static void Initialize(bool signIn)
	{
		PlatformGameService = new PlatformGameService();
		if (signIn)
		{
			PlatformGameService.Authenticate(null, null, false);
		}
	}
}

public class PlatformGameService
{
	public DataLinkServiceType ServiceType
	{
		get { return Platform.IsAndroid() ? DataLinkServiceType.google_play : DataLinkServiceType.game_center; }
	}

	/// <summary>Signs in; calls onSignedIn, or onFailed when sign-in fails.</summary>
	public void Authenticate(Action onSignedIn, Action onFailed, bool showUI)
	{
		SignIn.GameService.Authenticate(ok =>
		{
			var next = ok ? onSignedIn : onFailed;
			if (next != null)
			{
				next();
			}
		});
	}
}

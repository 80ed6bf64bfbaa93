namespace Chat
{
	/// <summary>The chat service, started after login; chatting is its own job, outside this code.</summary>
	public class ChatManager
	{
		private static readonly ChatManager instance = new ChatManager();

		public static ChatManager Instance { get { return instance; } }

		public bool IsInitialized { get; private set; }

		public void Initialize()
		{
			IsInitialized = true;
		}
	}
}

// Stand-in for the phone's share sheet that SNS posts go to: it keeps what it was given.
using System.Collections.Generic;

public static class ShareSheet
{
	public class Post
	{
		public string Service;
		public string Text;
		public byte[] Image;
	}

	public static readonly List<Post> Posts = new List<Post>();

	public static void Share(string service, string text, byte[] image)
	{
		Posts.Add(new Post { Service = service, Text = text, Image = image });
	}
}

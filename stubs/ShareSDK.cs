// Stand-in for the share service, which can't be had here: prints what it is handed.
public static class ShareSDK
{
	public static void Share (string title, string text, string url)
	{
		System.Console.WriteLine ("share: " + title + " | " + text + " | " + url);
	}
}

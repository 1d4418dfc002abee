// Stand-in for the Facebook SDK (a sign-in and social service, not rebuilt): a login succeeds at
// once, and a feed post or an app request prints what would be posted or sent.
using System;

public class FBResult {
}

public static class FB {
	public static bool IsLoggedIn;

	public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		Console.WriteLine("FB login " + scope);
		IsLoggedIn = true;
		callback(new FBResult());
	}

	public static void Logout() {
		IsLoggedIn = false;
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, object properties, Action<FBResult> callback) {
		Console.WriteLine("FB feed " + linkCaption + " " + link);
		if (callback != null) callback(new FBResult());
	}

	public static void AppRequest(string message, string[] to, object filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback) {
		Console.WriteLine("FB request " + title + " " + message);
		if (callback != null) callback(new FBResult());
	}
}

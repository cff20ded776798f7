// Stand-in for the app store's billing service, which is not rebuilt here: it records what it is
// asked and answers unpaid (status 0). Only a test's own call may set status.
public static class AppStore {
	public static string request;
	public static int status;
	public static void Buy() => request = "buy";
	public static void Restore() => request = "restore";
}

// Stand-in for Google Play Games' PlayGamesPlatform (a sign-in and achievements service, not rebuilt): plain; not Google's code.
// Signing in and achievements go through UnityEngine.Social (the UnityEngine stand-in).
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { }
	}
}

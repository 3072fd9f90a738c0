/*
 * The store platform this build runs for. GooglePlay is this build's platform; the host may pick
 * another before the game starts.
 */
public enum PlatformTypes { GooglePlay, Android, WIN, D }

public static class PlatformChecker
{
	public static PlatformTypes PlatformType = PlatformTypes.GooglePlay;
}

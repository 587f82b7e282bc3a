/// <summary>
/// The app store the build is published to, which picks SplashAd's link.
/// </summary>
public enum Store { Google, Amazon, IOS };

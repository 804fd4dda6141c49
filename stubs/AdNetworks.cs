// Stand-ins for the ad networks' Unity plugins: each call prints one line.
using System;

public static class HZInterstitialAd { public static void show() => Console.WriteLine("Heyzap interstitial"); }

public enum CBLocation { None }

public static class Chartboost
{
    public static void showInterstitial(CBLocation location) => Console.WriteLine("Chartboost interstitial " + location);
}

public static class AdBuddizBinding { public static void ShowAd() => Console.WriteLine("AdBuddiz ad"); }

public static class InMobiAndroid
{
    public static void destroyBanner() => Console.WriteLine("InMobi banner destroyed");
    public static void showInterstitial() => Console.WriteLine("InMobi interstitial");
}

public static class AppTrackerAndroid
{
    public static Action<bool> onMediaFinishedEvent;
    public static void loadModule(string placement) => Console.WriteLine("Leadbolt " + placement);
}

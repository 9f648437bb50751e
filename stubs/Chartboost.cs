// Stand-in for the Chartboost ad SDK: there is no ad network here, so every interstitial that is
// cached fails to load at once. Each call prints one line of what it was asked.
using System;

namespace ChartboostSDK {

public class CBLocation {
    public static readonly CBLocation Default = new CBLocation("Default");
    readonly string name;
    CBLocation(string name) => this.name = name;
    public override string ToString() => name;
}

public enum CBImpressionError { NoAdFound }

public static class Chartboost {
    public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

    public static void cacheInterstitial(CBLocation location) {
        Console.WriteLine("Chartboost: cacheInterstitial " + location);
        didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
    }

    public static void cacheMoreApps(CBLocation location) => Console.WriteLine("Chartboost: cacheMoreApps " + location);
    public static void showMoreApps(CBLocation location) => Console.WriteLine("Chartboost: showMoreApps " + location);
}

}

// Stand-in for the AppLovin ad SDK: shows no ad; each call prints one line of what it was asked.
using System;

public static class AppLovin {
    public static void SetSdkKey(string key) => Console.WriteLine("AppLovin: SetSdkKey");
    public static void InitializeSdk() => Console.WriteLine("AppLovin: InitializeSdk");
    public static void PreloadInterstitial() => Console.WriteLine("AppLovin: PreloadInterstitial");
    public static void ShowInterstitial() => Console.WriteLine("AppLovin: ShowInterstitial");
}

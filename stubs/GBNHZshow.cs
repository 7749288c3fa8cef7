// Stand-in for GBNHZshow, the game's interstitial ad plug-in: it writes that an ad was shown, nothing is shown.
using System;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void ShowNow() => Console.WriteLine("[ad] interstitial shown");
}

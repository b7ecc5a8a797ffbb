// Stand-ins for the billing and ad services. Billing answers every purchase and restore as not paid;
// only a test's own call (SetPaid) may mark a product paid. The ad service never has an interstitial
// or a rewarded video to show.
using System;
using System.Collections.Generic;

public static class BillingService
{
    static readonly HashSet<string> paid = new HashSet<string>();

    /// <summary>For tests only.</summary>
    public static void SetPaid(string productId) => paid.Add(productId);

    /// <summary>Answers (product, paid) for the product asked for.</summary>
    public static void Purchase(string productId, Action<string, bool> answer) => answer(productId, paid.Contains(productId));

    /// <summary>Answers (product, true) for each product paid before.</summary>
    public static void Restore(Action<string, bool> answer)
    {
        foreach (string p in new List<string>(paid)) answer(p, true);
    }
}

public static class AdService
{
    /// <summary>Shows an interstitial if one is loaded: never here.</summary>
    public static bool ShowInterstitial() => false;

    /// <summary>Plays a rewarded video if one is loaded: never here.</summary>
    public static bool ShowRewardedVideo() => false;
}

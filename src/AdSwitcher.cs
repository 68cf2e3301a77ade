/*
 * Static front end for a set of interstitial, rectangle and banner ad units that share one remote
 * config loader. Initialize starts loading the config from a language-dependent JSON URL and then
 * computes the rectangle's top margin, so it has to run before the rectangle is loaded. Each show
 * or load call first checks HasRemoveAdsItem and, for interstitials, EnableInterstitial, and
 * returns silently when either one blocks it; hide calls have no such gate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

public static class AdSwitcher
{
    private const bool IsDebugMode = false;

    private static string UrlBase = "https://cdn.example/adswitcher/";
    private static string AdSwithcerId = "com.example.fill/";
    /// <summary>
    /// Static field initializers run before the static constructor body, so this is already set
    /// when the ad units below are built around it.
    /// </summary>
    private static readonly AdSwitcherConfigLoader config = AdSwitcherConfigLoader.Instance;

    public static readonly AdSwitcherInterstitial VideoHint;
    private static readonly AdSwitcherInterstitial InterstitialNext;
    private static readonly AdSwitcherInterstitial InterstitialTop;
    private static readonly AdSwitcherInterstitial InterstitialBackTop;
    private static readonly AdSwitcherBannerView RectangleClear;
    private static readonly AdSwitcherBannerView Banner;
    public static readonly bool iOSReviewMode = false;
    private static BannerAdMargin rectangleAdMargin;

    private static readonly Action<AdConfig, bool> NullLoadHandler = (config, result) => { };
    public static readonly Action<AdConfig, bool, bool> NullCloseHandler = (adConfig, reuslt, isSkip) => { };

    private static IDisposable rectangleLoadObserver;

    /// <summary>
    /// Creates each ad unit with its placement key and turns interstitials on by default.
    /// </summary>
    static AdSwitcher()
    {
        VideoHint = new AdSwitcherInterstitial(config, "video_hint", false);
        InterstitialNext = new AdSwitcherInterstitial(config, "interstitial_next", false);
        InterstitialTop = new AdSwitcherInterstitial(config, "interstitial_top", false);
        InterstitialBackTop = new AdSwitcherInterstitial(config, "interstitial_backtop", false);
        // InitRectangle has not run yet at this point, so the centred margin is not passed here;
        // it reaches the ad through RectangleRecieveHandler after a successful load.
        RectangleClear = new AdSwitcherBannerView(config, "rectangle_clear", BannerAdSize.Size_300x250, BannerAdAlign.TopCenter, rectangleAdMargin, false);
        Banner = new AdSwitcherBannerView(config, "banner", BannerAdSize.Size_320x50, BannerAdAlign.BottomCenter, BannerAdMargin.Zero, false);

        EnableInterstitial = true;
    }

    public static bool IsLangJapanese
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Japanese;
        }
    }

    /// <summary>
    /// A Japanese system language selects the default path and any other language selects no_jp;
    /// both paths sit under the android folder.
    /// </summary>
    private static string JsonUrl
    {
        get
        {
            if (IsLangJapanese)
            {
                return UrlBase + AdSwithcerId + "android/default/adswitcher.json";
            }
            else
            {
                return UrlBase + AdSwithcerId + "android/no_jp/adswitcher.json";
            }
        }
    }

    public static bool EnableInterstitial { get; set; }

    public static bool HasRemoveAdsItem { get; set; }

    public static void Initialize()
    {
        config.StartLoad(JsonUrl);
        InitRectangle();
    }

    /// <summary>
    /// Centres the ad vertically and then pushes it down by a quarter of its height. For a screen
    /// 1920 tall and an ad 250 tall: 0.5 * (1920 - 250) = 835, plus 62.5, gives a top of 897.5.
    /// </summary>
    private static void InitRectangle()
    {
        var screen = RectangleClear.GetScreenSize();
        var adSize = RectangleClear.GetSize();
        float top = 0.5f * (screen.y - adSize.y) + adSize.y * 0.25f;

        rectangleAdMargin = new BannerAdMargin()
        {
            Top = top
        };
    }

    public static void ShowRectangle()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        RectangleClear.Show();
    }

    /// <summary>
    /// This has no HasRemoveAdsItem gate, so a rectangle already on screen can still be hidden
    /// after the purchase.
    /// </summary>
    public static void HideRectangle()
    {
        RectangleClear.Hide();
    }

    public static void LoadRectangle()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        // Attached before Load so the handler is in place when the load result arrives.
        RectangleClear.SetAdReceivedHandler(RectangleRecieveHandler);
        RectangleClear.Load(false);
    }

    private static void RectangleRecieveHandler(AdConfig adConfig, bool result)
    {
        if (result)
        {
            RectangleClear.SetPosition(BannerAdAlign.TopCenter, rectangleAdMargin);
        }
    }

    public static void ShowAndLoadBanner()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        if (Application.systemLanguage != SystemLanguage.Japanese)
        {
            return;
        }

        Banner.Load(true);
    }

    public static void ShowBootTimeInterstitialTop(Action<AdConfig, bool, bool> onClose)
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        if (!EnableInterstitial)
        {
            return;
        }

        // A null onClose leaves whatever close handler InterstitialTop already had, unlike
        // ShowInterstitialNext.
        if (onClose != null)
        {
            InterstitialTop.SetAdClosedHandler(onClose);
        }

        InterstitialTop.Show();
    }

    public static void ShowInterstitialTop()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        if (!EnableInterstitial)
        {
            return;
        }

        // iOSReviewMode is an extra gate on this path only; the boot-time variant does not check
        // it.
        if (iOSReviewMode)
        {
            return;
        }

        InterstitialTop.Show();
    }

    public static void ShowInterstitialBackTop()
    {
        if (HasRemoveAdsItem)
        {
            return;
        }

        if (!EnableInterstitial)
        {
            return;
        }

        InterstitialBackTop.Show();
    }

    public static void ShowInterstitialNext(Action<AdConfig, bool, bool> onClose = null)
    {
        // Substituting the no-op handler means a call without a callback replaces any handler left
        // by an earlier call, but only once both gates below pass.
        onClose = onClose ?? NullCloseHandler;

        if (HasRemoveAdsItem)
        {
            return;
        }

        if (!EnableInterstitial)
        {
            return;
        }

        InterstitialNext.SetAdClosedHandler(onClose);
        InterstitialNext.Show();
    }

    public static void HideBanner()
    {
        Banner.Hide();
    }
}

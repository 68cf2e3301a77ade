// Stands in for the AdSwitcher ad SDK (config loader, interstitial/video ads, banner views).
// No ad network exists here: ads shown are logged and kept in memory; results arrive a frame later.
// BannerAdSize and BannerAdAlign are the game's own enums (src/), out of this assembly's reach, so
// they are taken as System.Enum; the size is read from the BannerAdSize name.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of the ad network that served an ad; no config is downloaded here, so it is empty.
/// </summary>
public class AdConfig
{
}

public class AdSwitcherConfigLoader
{
    public static AdSwitcherConfigLoader Instance { get; } = new AdSwitcherConfigLoader();

    internal readonly AdConfig Config = new AdConfig();

    /// <summary>
    /// The url of the last StartLoad (for tests); nothing is downloaded.
    /// </summary>
    public string Url { get; private set; }

    public void StartLoad(string url)
    {
        Url = url;
    }
}

public class AdSwitcherInterstitial
{
    private static bool nextResult = true;
    private static bool nextSkip;

    private readonly AdSwitcherConfigLoader loader;
    private readonly string name;
    private Action<AdConfig, bool, bool> closedHandler;

    /// <summary>
    /// Names of the interstitials and videos shown so far (for tests).
    /// </summary>
    public static List<string> Shown { get; } = new List<string>();

    /// <summary>
    /// Test hook: the next Show of any interstitial closes with these values instead of
    /// (true, false). (true, true) is a skipped video; (false, false) is no ad in stock, which
    /// shows nothing.
    /// </summary>
    public static void SetNextOutcome(bool result, bool isSkip)
    {
        nextResult = result;
        nextSkip = isSkip;
    }

    public AdSwitcherInterstitial(AdSwitcherConfigLoader loader, string name, bool testMode)
    {
        this.loader = loader;
        this.name = name;
    }

    public void SetAdClosedHandler(Action<AdConfig, bool, bool> handler)
    {
        closedHandler = handler;
    }

    public void Show()
    {
        bool result = nextResult;
        bool skip = result && nextSkip;
        SetNextOutcome(true, false);
        if (result)
        {
            Shown.Add(name);
            Debug.Log("Ad shown: " + name + (skip ? " (skipped before the end)" : ""));
        }
        EngineLoop.Schedule(() =>
        {
            if (closedHandler != null)
            {
                closedHandler(loader.Config, result, skip);
            }
            return false;
        });
    }
}

public class AdSwitcherBannerView
{
    private static readonly List<AdSwitcherBannerView> views = new List<AdSwitcherBannerView>();

    private readonly AdSwitcherConfigLoader loader;
    private readonly Enum size;
    private Action<AdConfig, bool> receivedHandler;

    /// <summary>
    /// Every banner view made so far (for tests).
    /// </summary>
    public static IReadOnlyList<AdSwitcherBannerView> Views { get { return views; } }

    public string Name { get; private set; }
    public bool Visible { get; private set; }
    public Enum Align { get; private set; }
    public BannerAdMargin Margin { get; private set; }

    public AdSwitcherBannerView(AdSwitcherConfigLoader loader, string name, Enum size, Enum align, BannerAdMargin margin, bool testMode)
    {
        this.loader = loader;
        this.size = size;
        Name = name;
        Align = align;
        Margin = margin;
        views.Add(this);
    }

    public Vector2 GetScreenSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// The width and height that the BannerAdSize name spells out, e.g. Size_300x250.
    /// </summary>
    public Vector2 GetSize()
    {
        var parts = size.ToString().Substring("Size_".Length).Split('x');
        return new Vector2(int.Parse(parts[0]), int.Parse(parts[1]));
    }

    public void SetAdReceivedHandler(Action<AdConfig, bool> handler)
    {
        receivedHandler = handler;
    }

    /// <summary>
    /// A frame later the ad is received (handler called with true), then shown if asked.
    /// </summary>
    public void Load(bool show)
    {
        EngineLoop.Schedule(() =>
        {
            if (receivedHandler != null)
            {
                receivedHandler(loader.Config, true);
            }
            if (show)
            {
                Show();
            }
            return false;
        });
    }

    public void Show()
    {
        if (!Visible)
        {
            Debug.Log(string.Format("Ad banner shown: {0} ({1}) at {2}, top margin {3}", Name, size, Align, Margin.Top));
        }
        Visible = true;
    }

    public void Hide()
    {
        if (Visible)
        {
            Debug.Log("Ad banner hidden: " + Name);
        }
        Visible = false;
    }

    public void SetPosition(Enum align, BannerAdMargin margin)
    {
        Align = align;
        Margin = margin;
    }
}

/// <summary>
/// Distance of a banner from the screen edge it is aligned to.
/// </summary>
public struct BannerAdMargin
{
    public static readonly BannerAdMargin Zero = new BannerAdMargin();

    public float Top { get; set; }
}

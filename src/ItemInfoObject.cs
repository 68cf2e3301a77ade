using System;
using System.Collections.Generic;
using fill;
using UnityEngine;

/// <summary>
/// The player's items (hints, remove-ads, mode unlocks), kept encrypted in the prefs. Changes stay
/// in memory until Save; each event fires only when its value really changes.
/// </summary>
[Serializable]
public class ItemInfoObject
{
    /// <summary>
    /// A hint count change, from Before to After.
    /// </summary>
    public class IntPair
    {
        public int Before { get; private set; }
        public int After { get; private set; }

        public IntPair(int before, int after)
        {
            Before = before;
            After = after;
        }
    }

    private const string SaveKey = "ItemInfoObject";

    private static ItemInfoObject instance;

    [SerializeField]
    private int hintItemCount;

    [SerializeField]
    private bool hasRemoveAdsItem;

    [SerializeField]
    private List<StageMode> areaUnlockItems = new List<StageMode>();

    public event Action<IntPair> OnHintCountChange;
    public event Action<bool> OnRemoveAdsChange;
    public event Action<StageMode> OnAreaUnlockItemChange;

    /// <summary>
    /// The saved items, read once; a new empty set when nothing is saved.
    /// </summary>
    public static ItemInfoObject Instance
    {
        get
        {
            if (instance == null)
            {
                instance = PlayerPrefsSerializer.GetEncryptData<ItemInfoObject>(SaveKey) ?? new ItemInfoObject();
            }
            return instance;
        }
    }

    public int HintItemCount { get { return hintItemCount; } }

    public bool HasHintItemCount { get { return hintItemCount > 0; } }

    public bool HasRemoveAdsItem { get { return hasRemoveAdsItem; } }

    public void AddHintItem(int count)
    {
        if (count > 0)
        {
            SetHintItemCount(hintItemCount + count);
        }
    }

    /// <summary>
    /// Uses one hint; does nothing when none is left.
    /// </summary>
    public void ConsumeHintItem()
    {
        if (HasHintItemCount)
        {
            SetHintItemCount(hintItemCount - 1);
        }
    }

    public void AddRemoveAdsItem()
    {
        if (hasRemoveAdsItem)
        {
            return;
        }
        hasRemoveAdsItem = true;
        if (OnRemoveAdsChange != null)
        {
            OnRemoveAdsChange(true);
        }
    }

    public void AddAreaUnlockItem(StageMode mode)
    {
        if (HasAreaUnlockItem(mode))
        {
            return;
        }
        areaUnlockItems.Add(mode);
        if (OnAreaUnlockItemChange != null)
        {
            OnAreaUnlockItemChange(mode);
        }
    }

    public bool HasAreaUnlockItem(StageMode mode)
    {
        return areaUnlockItems.Contains(mode);
    }

    public void Save()
    {
        PlayerPrefsSerializer.SetEncryptData(SaveKey, this);
    }

    private void SetHintItemCount(int count)
    {
        var before = hintItemCount;
        hintItemCount = count;
        if (OnHintCountChange != null)
        {
            OnHintCountChange(new IntPair(before, count));
        }
    }
}

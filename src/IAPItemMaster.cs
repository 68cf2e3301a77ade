using System;
using System.Collections;
using System.Collections.Generic;
using fill;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store's products. Ids, type, category and name come from the asset; price and
/// description are filled in from the store once it is initialized.
/// </summary>
[CreateAssetMenu]
public class IAPItemMaster : ScriptableObject, IEnumerable<IAPItemMaster.ItemElement>
{
    [Serializable]
    public class ItemElement
    {
        public enum ItemCategory
        {
            UnLockMode,
            RemoveADs,
            Hint,
        }

        [SerializeField]
        private string idUnityIAP;

        [SerializeField]
        private string idIOS;

        [SerializeField]
        private string idAndroid;

        [SerializeField]
        private ProductType productType;

        [SerializeField]
        private ItemCategory category;

        /// <summary>
        /// The hint count of a hint pack, or the StageMode name an unlock item opens.
        /// </summary>
        [SerializeField]
        private string extra;

        [SerializeField]
        private string localProductName;

        public string IdUnityIAP { get { return idUnityIAP; } }
        public string IdIOS { get { return idIOS; } }
        public string IdAndroid { get { return idAndroid; } }
        public ProductType ProductType { get { return productType; } }
        public ItemCategory Category { get { return category; } }
        public string LocalProductName { get { return localProductName; } }

        /// <summary>
        /// Store price text; null until the store is initialized.
        /// </summary>
        public string LocalPrice { get; set; }

        public string LocalDescription { get; set; }

        public int ExtraAsInt()
        {
            return int.Parse(extra);
        }

        public StageMode ExtraAsStageMode()
        {
            return (StageMode)Enum.Parse(typeof(StageMode), extra);
        }
    }

    [SerializeField]
    private List<ItemElement> items = new List<ItemElement>();

    public IEnumerator<ItemElement> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

/*
 * Sets the sibling Text component's string once, in Start, to
 * TextManager.Instance.GetText(localizationKey). Changing the key afterwards does not update the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fill
{
    /// <summary>
    /// LocalizeTextにアタッチする為のコンポーネント。
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizeText : MonoBehaviour
    {
        [SerializeField]
        private string localizationKey = default(string);

        private void Start()
        {
            //textコンポーネント取得
            var textComponent = GetComponent<Text>();

            //テキストの内容を変更
            textComponent.text = TextManager.Instance.GetText(localizationKey);
        }
    }
}

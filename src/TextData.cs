/*
 * Holds localized strings for Japanese, English and Traditional Chinese as lists of code and text
 * pairs in a ScriptableObject asset. UpdateLanguage must run first: it picks one list from the
 * device's system language, and GetText and GetFormat then look up entries in that list by code.
 * The static string fields are the codes passed to those lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// CreateAssetMenu adds this type to the editor's asset creation menu, so the text lists can be
/// filled in there.
/// </summary>
[CreateAssetMenu]
public class TextData : ScriptableObject
{
    /// <summary>
    /// Serializable, so the lists below show and save in the inspector as code and text rows.
    /// </summary>
    [System.Serializable]
    public class TextElement
    {
		public string code;
		public string text;

		public TextElement (string code, string text)
		{
			this.code = code;
			this.text = text;
		}
    }

    public List<TextData.TextElement> jpTextSet;
    public List<TextData.TextElement> enTextSet;
    public List<TextData.TextElement> twTextSet;

    /// <summary>
    /// Private and unserialized, so it is null until UpdateLanguage runs; it points at one of the
    /// three lists rather than a copy.
    /// </summary>
    List<TextData.TextElement> currentTextSet;

    public string GetText(string code)
    {
        // FirstOrDefault returns the first matching entry, so with duplicate codes the earlier one
        // wins; with no match target is null.
        var target = currentTextSet.FirstOrDefault(element => element.code == code);

        return target.text;
    }

    public string GetFormat(string code, params object[] parasmsObjects)
    {
		// The looked-up text is the format string; for example, text "{0} of {1}" with arguments 3
		// and 5 yields "3 of 5".
		return string.Format(GetText(code), parasmsObjects);
    }

    public void UpdateLanguage()
    {
        // Only Japanese and Traditional Chinese have their own lists; every other language,
        // including Simplified Chinese, falls back to English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                currentTextSet = jpTextSet;
                break;
            case SystemLanguage.ChineseTraditional:
                currentTextSet = twTextSet;
                break;
            default:
                currentTextSet = enTextSet;
                break;
        }
    }

	/// <summary>
	/// Lookup codes; each value matches its field name exactly and must equal a code entry in the
	/// current list to be found.
	/// </summary>
	public static readonly string top_share_message = "top_share_message";
	public static readonly string mode_locked_title = "mode_locked_title";
	public static readonly string ios_expert_locked_message = "ios_expert_locked_message";
	public static readonly string expert_review_button = "expert_review_button";     
	public static readonly string mode_locked_messsage = "mode_locked_messsage";
	public static readonly string hint_video_ad_title = "hint_video_ad_title";
	public static readonly string hint_video_ad_message = "hint_video_ad_message";
	public static readonly string hint_video_ad_button_ok = "hint_video_ad_button_ok";
	public static readonly string hint_video_ad_button_cancel = "hint_video_ad_button_cancel";
	public static readonly string next_level_button = "next_level_button";
	public static readonly string next_mode_button = "next_mode_button";
	public static readonly string complete_share_messag = "complete_share_messag";
	public static readonly string review_dialog_title  = "review_dialog_title";
	public static readonly string review_dialog_message = "review_dialog_message";
	public static readonly string review_dialog_button_review = "review_dialog_button_review";
	public static readonly string review_dialog_button_naver = "review_dialog_button_naver";
	public static readonly string review_dialog_button_later = "review_dialog_button_later";
	public static readonly string mode_lock_panel_review = "mode_lock_panel_review";
	public static readonly string mode_lock_panel_tweet = "mode_lock_panel_tweet";
	public static readonly string mode_lock_panel_charenge_now = "mode_lock_panel_charenge_now";
	public static readonly string purchase_unlock_item_success = "purchase_unlock_item_success";
	public static readonly string hint_add_title = "hint_add_title";
	public static readonly string hint_add_body = "hint_add_body";
	public static readonly string purchase_remove_ads_success = "purchase_remove_ads_success";
	public static readonly string fail_movie_hint_by_skip = "fail_movie_hint_by_skip";
	public static readonly string sorry_title = "sorry_title";
	public static readonly string fail_movie_hint_by_no_stock = "fail_movie_hint_by_no_stock";
	public static readonly string restore_success_title = "restore_success_title";
	public static readonly string restore_success_message = "restore_success_message";
	public static readonly string product_name_hint_1 = "product_name_hint_1";
	public static readonly string hint_add_icon_title = "hint_add_icon_title";
	public static readonly string update_thanks_dialog_title = "update_thanks_dialog_title";
	public static readonly string update_thanks_dialog_message = "update_thanks_dialog_message";
	public static readonly string purchase_fail_title = "purchase_fail_title";
	public static readonly string purchase_fail_message = "purchase_fail_message";
	public static readonly string purchase_network_error_message = "purchase_network_error_message";
	public static readonly string purchase_user_cancel_message = "purchase_user_cancel_message";
	public static readonly string restore_button_text = "restore_button_text";

	/// <summary>
	/// Kept apart from the codes above but used the same way, as a code passed to GetText or
	/// GetFormat.
	/// </summary>
	public static readonly string ab_test_hint_button_error = "ab_test_hint_button_error";
}

using UnityEngine;

/// <summary>
/// テキスト管理クラス.
/// </summary>
public class TextManager : MonoBehaviour
{
	[SerializeField]
	private TextData textData;

	/// <summary>
	/// シングルトンインスタンス.
	/// </summary>
	public static TextManager Instance { get; private set; }

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		// Each Awake replaces Instance, so the most recently awakened TextManager is the one used.
		Instance = this;
		// The language is picked before any lookup can run through Instance.
		textData.UpdateLanguage();

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 対象言語テキストを取得するメソッド.
	/// </summary>
	/// <returns>対象言語テキスト</returns>
	/// <param name="code">テキストコード</param>
	public string GetText(string code)
	{
		return textData.GetText(code);
	}

	/// <summary>
	/// 対象言語のフォーマットテキストを取得するメソッド.
	/// </summary>
	/// <returns>対象言語テキスト</returns>
	/// <param name="code">テキストコード</param>
	/// <param name="args">パラメータ配列</param>
	public string GetFormat(string code, params object[] args)
	{
		return textData.GetFormat(code, args);
	}

	/// <summary>
	/// テキスト取得用のインデクサプロパティ.
	/// </summary>
	/// <value>テキスト</value>
	/// <param name="key">テキストコード</param>
	public string this[string key]
	{
		get { return GetText(key); }
	}
}

/*
 * Keeps the player's settings in one MonoBehaviour, loading them from PlayerPrefs when it is
 * enabled and writing them back in SaveSetting. OnEnable first derives the cipher key into enter
 * and then calls LoadSetting; that order matters because the three time strings are read through
 * GetSequreString with that key. Plain values use PlayerPrefs keys directly and fall back to
 * defaults when a key is missing. The language and flag codes fall back to the system language.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SettingData : MonoBehaviour
{
	/// <summary>
	/// Keeps a single instance: a second copy, or any copy created while StartFlag.isStart is
	/// false, destroys its whole GameObject.
	/// </summary>
	private void Awake()
	{
		if (SettingData.Instance != null || !StartFlag.isStart)
		{
			Destroy(gameObject);
		}
		else
		{
			SettingData.Instance = this;
		}
	}

	/// <summary>
	/// Used only when no nationFlagCode is stored; unlisted languages, English and Spanish among
	/// them, give "undefined".
	/// </summary>
	private string GetNationFlagCode()
	{
		string result = "undefined";
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			result = "fra";
			break;
		case SystemLanguage.German:
			result = "ger";
			break;
		case SystemLanguage.Indonesian:
			result = "indonesia";
			break;
		case SystemLanguage.Italian:
			result = "ita";
			break;
		case SystemLanguage.Japanese:
			result = "jpn";
			break;
		case SystemLanguage.Korean:
			result = "kor";
			break;
		case SystemLanguage.Portuguese:
			result = "por";
			break;
		case SystemLanguage.Russian:
			result = "rus";
			break;
		case SystemLanguage.ChineseSimplified:
			result = "chn";
			break;
		}
		return result;
	}

	/// <summary>
	/// A stored "language" preference wins; otherwise unlisted languages map to "english", and a
	/// Spanish system with nothing saved gives "spanish". Because SaveSetting stores language, the
	/// saved value is returned from then on.
	/// </summary>
	public static string GetLanCodeAtAppStart()
	{
		string lanCode = "english";
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Italian:
			lanCode = "italy";
			break;
		case SystemLanguage.Japanese:
			lanCode = "japanese";
			break;
		case SystemLanguage.Korean:
			lanCode = "korean";
			break;
		case SystemLanguage.Portuguese:
			lanCode = "portuguese";
			break;
		case SystemLanguage.Russian:
			lanCode = "russian";
			break;
		case SystemLanguage.Spanish:
			lanCode = "spanish";
			break;
		case SystemLanguage.English:
			lanCode = "english";
			break;
		case SystemLanguage.French:
			lanCode = "french";
			break;
		case SystemLanguage.German:
			lanCode = "german";
			break;
		}
		return (!PlayerPrefs.HasKey("language")) ? lanCode : PlayerPrefs.GetString("language");
	}

	public void LoadSetting()
	{
		// Each missing key falls back to the same default as the field initializer, for example 1
		// for volumes and 60 for fps.
		this.musicVolume = ((!PlayerPrefs.HasKey("musicVolume")) ? 1f : PlayerPrefs.GetFloat("musicVolume"));
		this.effectVolume = ((!PlayerPrefs.HasKey("effectVolume")) ? 1f : PlayerPrefs.GetFloat("effectVolume"));
		this.fps = ((!PlayerPrefs.HasKey("fps")) ? 60 : PlayerPrefs.GetInt("fps"));
		this.tipEnable = ((!PlayerPrefs.HasKey("tipEnable")) ? 1 : PlayerPrefs.GetInt("tipEnable"));
		this.vSyncEnable = ((!PlayerPrefs.HasKey("vSyncEnable")) ? 1 : PlayerPrefs.GetInt("vSyncEnable"));
		this.controlType = ((!PlayerPrefs.HasKey("controlType")) ? "drag" : PlayerPrefs.GetString("controlType"));
		this.language = SettingData.GetLanCodeAtAppStart();
		this.sensitive = ((!PlayerPrefs.HasKey("sensitive")) ? 1f : PlayerPrefs.GetFloat("sensitive"));
		this.socialLogin = ((!PlayerPrefs.HasKey("socialLogin")) ? 0 : PlayerPrefs.GetInt("socialLogin"));
		this.controlSideType = ((!PlayerPrefs.HasKey("controlSideType")) ? 0 : PlayerPrefs.GetInt("controlSideType"));
		this.facebookState = ((!PlayerPrefs.HasKey("facebookState")) ? 0 : PlayerPrefs.GetInt("facebookState"));
		this.twitterState = ((!PlayerPrefs.HasKey("twitterState")) ? 0 : PlayerPrefs.GetInt("twitterState"));
		this.tutorialStep = ((!PlayerPrefs.HasKey("tutorialStep")) ? 0 : PlayerPrefs.GetInt("tutorialStep"));
		// A missing encrypted entry comes back empty and is replaced by the current local time
		// minus one day, formatted by DateTime.ToString in the current culture.
		this.lastRewardsAdsDeckNorTime = SettingData.GetSequreString("lastRewardsAdsDeckNorTime", this.enter);
		if (string.IsNullOrEmpty(this.lastRewardsAdsDeckNorTime))
		{
			this.lastRewardsAdsDeckNorTime = DateTime.Now.AddDays(-1.0).ToString();
		}
		this.lastRewardsAdsRefreshTime = SettingData.GetSequreString("lastRewardsAdsRefreshTime", this.enter);
		if (string.IsNullOrEmpty(this.lastRewardsAdsRefreshTime))
		{
			this.lastRewardsAdsRefreshTime = DateTime.Now.AddDays(-1.0).ToString();
		}
		this.dailyRefreshTime = SettingData.GetSequreString("dailyRefreshTime", this.enter);
		if (string.IsNullOrEmpty(this.dailyRefreshTime))
		{
			this.dailyRefreshTime = DateTime.Now.AddDays(-1.0).ToString();
		}
		this.nationFlagCode = ((!PlayerPrefs.HasKey("nationFlagCode")) ? this.GetNationFlagCode() : PlayerPrefs.GetString("nationFlagCode"));
		// A stored 0.2 loads as 0.5, while values of 0.5 or more are kept.
		if (this.sensitive < 0.5f)
		{
			this.sensitive = 0.5f;
		}
		Localization.language = this.language;
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 30;
		// Any nonzero musicVolume becomes 0.5 here, so 0.8 and 1 both give 0.5, while 0 gives 0.
		MusicManager.setVolume((this.musicVolume != 0f) ? 0.5f : 0f, 0f);
		Application.runInBackground = false;
	}

	/// <summary>
	/// Writes back every field that LoadSetting reads; the three time strings are encrypted with
	/// the key held in enter.
	/// </summary>
	public void SaveSetting()
	{
		PlayerPrefs.SetFloat("musicVolume", this.musicVolume);
		PlayerPrefs.SetFloat("effectVolume", this.effectVolume);
		PlayerPrefs.SetInt("fps", this.fps);
		PlayerPrefs.SetInt("tipEnable", this.tipEnable);
		PlayerPrefs.SetInt("vSyncEnable", this.vSyncEnable);
		PlayerPrefs.SetString("controlType", this.controlType);
		PlayerPrefs.SetString("language", this.language);
		PlayerPrefs.SetFloat("sensitive", this.sensitive);
		PlayerPrefs.SetInt("socialLogin", this.socialLogin);
		PlayerPrefs.SetInt("controlSideType", this.controlSideType);
		PlayerPrefs.SetInt("facebookState", this.facebookState);
		PlayerPrefs.SetInt("twitterState", this.twitterState);
		SettingData.SetSequreString("lastRewardsAdsDeckNorTime", this.lastRewardsAdsDeckNorTime, this.enter);
		SettingData.SetSequreString("lastRewardsAdsRefreshTime", this.lastRewardsAdsRefreshTime, this.enter);
		SettingData.SetSequreString("dailyRefreshTime", this.dailyRefreshTime, this.enter);
		PlayerPrefs.SetInt("tutorialStep", this.tutorialStep);
		PlayerPrefs.SetString("nationFlagCode", this.nationFlagCode);
	}

	private void OnEnable()
	{
		// Builds a fixed ten-letter lowercase seed, so every run derives the same key and can read
		// values saved on earlier runs.
		string text = string.Empty;
		for (int i = 0; i < 10; i++)
		{
			text += Convert.ToString((char)(97 + i * 17 % 26));
		}
		this.enter = this.GetSecretKey(text);
		this.LoadSetting();
	}

	/// <summary>
	/// Goes straight through PlayerPrefs with a default of 0 and is not handled by LoadSetting or
	/// SaveSetting.
	/// </summary>
	public int ReviewShowCount
	{
		get
		{
			return PlayerPrefs.GetInt("reviewShowCount", 0);
		}
		set
		{
			PlayerPrefs.SetInt("reviewShowCount", value);
		}
	}

	/// <summary>
	/// Returns the 16-byte MD5 digest of the seed's UTF-8 bytes, which TripleDES accepts as a
	/// two-key key.
	/// </summary>
	public byte[] GetSecretKey(string seedKey)
	{
		return new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(seedKey));
	}

	public static void SetSequreString(string _key, string _value, byte[] _secret)
	{
		// The PlayerPrefs key name is the MD5 digest decoded as UTF-8 text, not hex, so
		// GetSequreString must derive it the same way to find the entry.
		byte[] bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(_key));
		string @string = Encoding.UTF8.GetString(bytes);
		byte[] bytes2 = Encoding.UTF8.GetBytes(_value);
		TripleDES tripleDES = new TripleDESCryptoServiceProvider();
		tripleDES.Key = _secret;
		// ECB needs no IV, so the key alone decrypts the value; the default padding lets a value
		// of any length be encrypted, and Base64 turns the ciphertext into a string for
		// PlayerPrefs.
		tripleDES.Mode = CipherMode.ECB;
		ICryptoTransform cryptoTransform = tripleDES.CreateEncryptor();
		byte[] inArray = cryptoTransform.TransformFinalBlock(bytes2, 0, bytes2.Length);
		string value = Convert.ToBase64String(inArray);
		PlayerPrefs.SetString(@string, value);
	}

	public static string GetSequreString(string _key, byte[] _secret)
	{
		byte[] bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(_key));
		string @string = Encoding.UTF8.GetString(bytes);
		// The empty string returned for a missing entry is what LoadSetting treats as unset.
		if (!PlayerPrefs.HasKey(@string))
		{
			return string.Empty;
		}
		string text = PlayerPrefs.GetString(@string);
		// Malformed Base64, or a value encrypted under a different key, can make these calls throw
		// instead of returning empty.
		byte[] array = Convert.FromBase64String(text);
		TripleDES tripleDES = new TripleDESCryptoServiceProvider();
		tripleDES.Key = _secret;
		tripleDES.Mode = CipherMode.ECB;
		ICryptoTransform cryptoTransform = tripleDES.CreateDecryptor();
		byte[] bytes2 = cryptoTransform.TransformFinalBlock(array, 0, array.Length);
		return Encoding.UTF8.GetString(bytes2);
	}

	public static SettingData Instance;

	public DCAction<string> OnSettingChange;

	public float musicVolume = 1f;

	public float effectVolume = 1f;

	public int fps = 60;

	public string controlType = "drag";

	public int tipEnable = 1;

	public int vSyncEnable = 1;

	public string language = "english";

	public float sensitive = 1f;

	public string nationFlagCode = string.Empty;

	public string lastRewardsAdsDeckNorTime = string.Empty;

	public string lastRewardsAdsRefreshTime = string.Empty;

	public string dailyRefreshTime = string.Empty;

	public int controlSideType;

	public int socialLogin;

	public int facebookState;

	public int twitterState;

	public int tutorialStep;

	/// <summary>
	/// Holds null until OnEnable sets it.
	/// </summary>
	public byte[] enter;
}

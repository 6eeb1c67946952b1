/*
 * Loads the localisation JSON from Resources into static state and returns strings by key and
 * current language. The language comes from the saved "lang" PlayerPrefs value when there is one,
 * otherwise from the system language. SetLanguage saves each change. All state is static and
 * shared, and GetValue needs some instance's Awake to have loaded the data first.
 */
using UnityEngine;
using LitJson;

public class LocalisationManager : MonoBehaviour 
{
	/// <summary>
	/// Member names double as JSON language keys and as the saved PlayerPrefs strings through
	/// ToString.
	/// </summary>
	public enum Language
	{
		EN, FR, IT, DE, ES, RU, VI, TR, PT, ZH_CN, JA, KO
	}	

	/// <summary>
	/// RU holds only until Awake runs DetectLanguage.
	/// </summary>
	static Language curLang = Language.RU;
	static string file;
	static JsonData itemData;

	public Font defaultFont;

	public static LocalisationManager instance;
	void Awake()
	{
		instance = this;
		LoadJSON ();
		DetectLanguage ();
	}

	static void LoadJSON()
	{
		file = Resources.Load <TextAsset> ("localisation").text;
		itemData = JsonMapper.ToObject (file);
	}

	public static string GetValue (string name)
	{
		// Looks up Localisation, then the key, then the language code. For example,
		// GetValue("play") in DE reads itemData["Localisation"]["play"]["DE"].
		return (itemData["Localisation"][name][curLang.ToString ()]).ToString ();
	}

	public static Language CurLang
	{
		get { return curLang; }
		set { curLang = value; }
	}

	private void DetectLanguage()
	{
		// PlayerPrefs returns an empty string when "lang" was never saved, which means this is a
		// first run.
		if (PlayerPrefs.GetString ("lang") == string.Empty)
		{
			// Detect language
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian|| Application.systemLanguage == SystemLanguage.Belarusian)
			{
				curLang = Language.RU;
			} 
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				curLang = Language.ES;
			}
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				curLang = Language.PT;
			}
			else if (Application.systemLanguage == SystemLanguage.German)
			{
				curLang = Language.DE;
			}
			else if (Application.systemLanguage == SystemLanguage.Italian)
			{
				curLang = Language.IT;
			}
			else if (Application.systemLanguage == SystemLanguage.French)
			{
				curLang = Language.FR;
			}
			else if (Application.systemLanguage == SystemLanguage.Korean)
			{
				curLang = Language.KO;
			}
			else if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				curLang = Language.VI;
			}
			else if (Application.systemLanguage == SystemLanguage.Turkish)
			{
				curLang = Language.TR;
			}
			else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
			{
				curLang = Language.ZH_CN;
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				curLang = Language.JA;
			}
			else
			{
				curLang = Language.EN;
			}
		} 
		else
		{
			SetLanguage(PlayerPrefs.GetString ("lang"));
		}

	}

	/// <summary>
	/// Codes outside the branches below, including "VI" and "TR", resolve to EN.
	/// </summary>
	public static void SetLanguage(string ln)
	{
		if (ln == "DE")
		{
			curLang = Language.DE;
		} 
		else if (ln == "ES")
		{
			curLang = Language.ES;
		}
		else if (ln == "FR")
		{
			curLang = Language.FR;
		}
		else if (ln == "RU")
		{
			curLang = Language.RU;
		}
		else if (ln == "IT")
		{
			curLang = Language.IT;
		}
		else if (ln == "PT")
		{
			curLang = Language.PT;
		}
		else if (ln == "ZH_CN")
		{
			curLang = Language.ZH_CN;
		}
		else if (ln == "JA")
		{
			curLang = Language.JA;
		}
		else if (ln == "KO")
		{
			curLang = Language.KO;
		}
		else
		{
			curLang = Language.EN;
		}

		// Saves the resolved code rather than the argument, so an unknown input is stored as "EN".
		PlayerPrefs.SetString("lang", curLang.ToString());
	}
	/// <summary>
	/// Cycles EN, DE, ES, FR, RU, IT, PT, ZH_CN, JA, KO and back to EN. From VI or TR it goes to EN.
	/// </summary>
	public static void NextLangugage()
	{
		if (curLang.ToString () == "EN")
		{
			SetLanguage ("DE");
		}
		else if (curLang.ToString () == "DE")
		{
			SetLanguage ("ES");
		}
		else if (curLang.ToString () == "ES")
		{
			SetLanguage ("FR");
		}
		else if (curLang.ToString () == "FR")
		{
			SetLanguage ("RU");
		}
		else if (curLang.ToString () == "RU")
		{
			SetLanguage ("IT");
		}
		else if (curLang.ToString () == "IT")
		{
			SetLanguage ("PT");
		}
		else if (curLang.ToString () == "PT")
		{
			SetLanguage ("ZH_CN");
		}
		else if (curLang.ToString () == "ZH_CN")
		{
			SetLanguage ("JA");
		}
		else if (curLang.ToString () == "JA")
		{
			SetLanguage ("KO");
		}
		else
		{
			SetLanguage ("EN");
		}
	}

	/// <summary>
	/// Walks the same cycle in reverse, KO back to DE and then EN; from VI or TR it goes to EN.
	/// </summary>
	public static void PrevLangugage()
	{
		if (curLang.ToString () == "EN")
		{
			SetLanguage ("KO");
		}
		else if (curLang.ToString () == "KO")
		{
			SetLanguage ("JA");
		}
		else if (curLang.ToString () == "JA")
		{
			SetLanguage ("ZH_CN");
		}
		else if (curLang.ToString () == "ZH_CN")
		{
			SetLanguage ("PT");
		}
		else if (curLang.ToString () == "PT")
		{
			SetLanguage ("IT");
		}
		else if (curLang.ToString () == "IT")
		{
			SetLanguage ("RU");
		}
		else if (curLang.ToString () == "RU")
		{
			SetLanguage ("FR");
		}
		else if (curLang.ToString () == "FR")
		{
			SetLanguage ("ES");
		}
		else if (curLang.ToString () == "ES")
		{
			SetLanguage ("DE");
		}
		else
		{
			SetLanguage ("EN");
		}
	}

	void UpdateTexts()
	{
	}
}

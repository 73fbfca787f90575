/*
 * Keeps one string table per language, keyed by text code and filled through AddText.
 * TextInitialize or LoadText copies one of those tables into the active table TextList and empties
 * the source. TextInitialize picks the language from the country code stored in DataManager, or
 * from the system language when that code is NONE, in which case it also records the chosen code.
 * GetText reads only the active table and calls DataManager.ReadTextData when it is empty. SetFont
 * swaps in the font loaded by Awake, so Awake must run before AddText or either font method is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HDText
{
	public class TextManager : MonoBehaviour {
	    
		/// <summary>
		/// Source tables written by AddText. Each is cleared right after being copied into
		/// TextList, so a second selection without refilling yields an empty active table.
		/// </summary>
		private Dictionary<string, string> KoreanTextList;
		private Dictionary<string, string> EnglishTextList;
		private Dictionary<string, string> SpainishTextList;
		private Dictionary<string, string> JapaneseTextList;
		private Dictionary<string, string> FrenchTextList;
		private Dictionary<string, string> ChieseSimplifiedTextList;
		private Dictionary<string, string> ChineseTraditionalTextList;
	
		/// <summary>
		/// Active lookup table for GetText. It is a new Dictionary built from a source table, so
		/// clearing that source afterwards leaves it intact.
		/// </summary>
		private Dictionary<string, string> TextList;
		
		private static TextManager _instance;
		
		/// <summary>
		/// Lazy singleton. It first looks for an existing component in the loaded scenes, and only
		/// if none is found does it create a new GameObject that is kept across scene loads.
		/// </summary>
		public static TextManager instance {
			get {
				if (_instance == null) {

					_instance = GameObject.FindObjectOfType<TextManager>();
				

					if (_instance == null) {
						GameObject container = new GameObject("TextManager");
						DontDestroyOnLoad(container);
						_instance = container.AddComponent<TextManager>();
					}

				}

				return _instance;
			}
		}
		
		
		bool Initialize;
		
		/// <summary>
		/// Replacement font given to labels by SetFont and SetForceFont; it stays null until Awake
		/// loads it from Resources.
		/// </summary>
		private Font newFont = null;

		/// <summary>
		/// Creates the empty source tables; calling AddText before this runs would throw on a null
		/// dictionary.
		/// </summary>
		void Awake()
		{
			KoreanTextList = new Dictionary<string, string>();
			EnglishTextList = new Dictionary<string, string>();
			SpainishTextList = new Dictionary<string, string>();
			JapaneseTextList = new Dictionary<string, string>();
			FrenchTextList = new Dictionary<string, string>();
			ChieseSimplifiedTextList = new Dictionary<string, string>();
			ChineseTraditionalTextList = new Dictionary<string, string>();
			newFont = (Font)Resources.Load("Font/NanumGothicBold", typeof(Font));
		}
		
		/// <summary>
		/// With a stored code the switch follows that code, and US or any unlisted code falls to
		/// English. With NONE the system language decides and the matching code is written back.
		/// For example, a German system language takes the default branch, loads the English table
		/// and stores US.
		/// </summary>
		public void TextInitialize()
		{
			if(DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.NONE)
			{
				switch (Application.systemLanguage) 
				{
				case SystemLanguage.Korean:
					TextList = new Dictionary<string, string>(KoreanTextList);
					KoreanTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.KR;
					break;
				case SystemLanguage.Spanish:
					TextList = new Dictionary<string, string>(SpainishTextList);
					SpainishTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.ES;
					break;
				case SystemLanguage.Japanese:
					TextList = new Dictionary<string, string>(JapaneseTextList);
					JapaneseTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.JP;
					break;
				case SystemLanguage.French:
					TextList = new Dictionary<string, string>(FrenchTextList);
					FrenchTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.FR;
					break;
				case SystemLanguage.ChineseSimplified:
					TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
					ChieseSimplifiedTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.CN;
					break;
				case SystemLanguage.ChineseTraditional:
					TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
					ChineseTraditionalTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.TW;
					break;
				default:
					TextList = new Dictionary<string, string>(EnglishTextList);
					EnglishTextList.Clear();
					DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.US;
					break;
				}
			}
			else // 한번이라도 접속해서 애초에 값이 저장된 상태이면
			{
				switch(DataManager.instance.m_eCountryCode)
				{
				case DefineEnum.HDCountryCode.KR:
					TextList = new Dictionary<string, string>(KoreanTextList);
					KoreanTextList.Clear();
					break;
				case DefineEnum.HDCountryCode.ES:
					TextList = new Dictionary<string, string>(SpainishTextList);
					SpainishTextList.Clear();
					break;
				case DefineEnum.HDCountryCode.JP:
					TextList = new Dictionary<string, string>(JapaneseTextList);
					JapaneseTextList.Clear();
					break;
				case DefineEnum.HDCountryCode.FR:
					TextList = new Dictionary<string, string>(FrenchTextList);
					FrenchTextList.Clear();
					break;
				case DefineEnum.HDCountryCode.CN:
					TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
					ChieseSimplifiedTextList.Clear();
					break;
				case DefineEnum.HDCountryCode.TW:
					TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
					ChineseTraditionalTextList.Clear();
					break;
				default:
					TextList = new Dictionary<string, string>(EnglishTextList);
					EnglishTextList.Clear();
					break;
				}
			}
			
			
			// Runs after both branches, so it sees the country code as it was just set or kept.
			Util.instance.SaveLanguageData();
		}
		
		/// <summary>
		/// Empties every source table but leaves TextList untouched. The null checks allow a call
		/// even before Awake has created the tables.
		/// </summary>
		public void Reset()
		{
			if(KoreanTextList != null)
				KoreanTextList.Clear();
			
			if(EnglishTextList != null)
				EnglishTextList.Clear();
			
			if(SpainishTextList != null)
				SpainishTextList.Clear();
			
			if(JapaneseTextList != null)
				JapaneseTextList.Clear();
			
			if(FrenchTextList != null)
				FrenchTextList.Clear();
			
			if(ChieseSimplifiedTextList != null)
				ChieseSimplifiedTextList.Clear();
			
			if(ChineseTraditionalTextList != null)
				ChineseTraditionalTextList.Clear();
		}
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException if the same title is added twice for one
		/// language. Codes not listed here, such as NONE, are silently ignored.
		/// </summary>
		public void AddText(DefineEnum.HDCountryCode CountryCode , string title , string text)
		{
			switch(CountryCode)
			{
			case DefineEnum.HDCountryCode.KR:
				KoreanTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.US:
				EnglishTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.ES:
				SpainishTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.JP:
				JapaneseTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.FR:
				FrenchTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.CN:
				ChieseSimplifiedTextList.Add(title, text);
				break;
			case DefineEnum.HDCountryCode.TW:
				ChineseTraditionalTextList.Add(title, text);
				break;
			}
		}
		
		/// <summary>
		/// Chooses the table by system language only, ignoring and not updating DataManager's
		/// country code. As in TextInitialize, the chosen source table is emptied after the copy.
		/// </summary>
		public void LoadText()
		{
			if(TextList != null)
				TextList = null;
			
			
			switch (Application.systemLanguage) 
			{
			case SystemLanguage.Korean:
				TextList = new Dictionary<string, string>(KoreanTextList);
				KoreanTextList.Clear();
				break;
			case SystemLanguage.Spanish:
				TextList = new Dictionary<string, string>(SpainishTextList);
				SpainishTextList.Clear();
				break;
			case SystemLanguage.Japanese:
				TextList = new Dictionary<string, string>(JapaneseTextList);
				JapaneseTextList.Clear();
				break;
			case SystemLanguage.French:
				TextList = new Dictionary<string, string>(FrenchTextList);
				FrenchTextList.Clear();
				break;
			case SystemLanguage.ChineseSimplified:
				TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
				ChieseSimplifiedTextList.Clear();
				break;
			case SystemLanguage.ChineseTraditional:
				TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
				ChineseTraditionalTextList.Clear();
				break;
			default:
				TextList = new Dictionary<string, string>(EnglishTextList);
				EnglishTextList.Clear();
				break;
			}
		}
		
		/// <summary>
		/// Missing keys return string.Empty rather than throwing. An empty or null active table
		/// first triggers DataManager.ReadTextData, which is expected to refill it.
		/// </summary>
		public string GetText(string codeKey)
		{
			if(TextList == null || TextList.Count == 0)
				DataManager.instance.ReadTextData();
				
			if(TextList.ContainsKey(codeKey))
				return TextList[codeKey];
			else
				return string.Empty;
		}
		
		/// <summary>
		/// US and KR keep the label's current font; every other code, NONE included, gets newFont.
		/// </summary>
		public void SetFont(UILabel label)
		{
			if(label == null)
				return;
			
			switch (DataManager.instance.m_eCountryCode) 
			{
			case DefineEnum.HDCountryCode.US:
			case DefineEnum.HDCountryCode.KR:
				break;
			default:
				label.trueTypeFont = newFont;
				break;
			}
		}
		
		/// <summary>
		/// Applies newFont whatever the country code is.
		/// </summary>
		public void SetForceFont(UILabel label)
		{
			if(label == null)
				return;
			
			label.trueTypeFont = newFont;
		}
	}
}

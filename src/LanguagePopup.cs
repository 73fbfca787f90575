using HDPopup;

// A button a language (names in the view). A choice is stored and the texts are read again in it, as LogoManager reads
// them at start; then every popup closes, so popups opened afterwards show the new language.
public class LanguagePopup : PopupBase
{
	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
	}

	public void KoreanButtonClick() { SetLanguage(DefineEnum.HDCountryCode.KR); }
	public void EnglishButtonClick() { SetLanguage(DefineEnum.HDCountryCode.US); }
	public void SpanishButtonClick() { SetLanguage(DefineEnum.HDCountryCode.ES); }
	public void JapaneseButtonClick() { SetLanguage(DefineEnum.HDCountryCode.JP); }
	public void FrenchButtonClick() { SetLanguage(DefineEnum.HDCountryCode.FR); }
	public void ChineseSimplifiedButtonClick() { SetLanguage(DefineEnum.HDCountryCode.CN); }
	public void ChineseTraditionalButtonClick() { SetLanguage(DefineEnum.HDCountryCode.TW); }

	// TextInitialize takes the stored code's table and saves the code.
	void SetLanguage(DefineEnum.HDCountryCode code)
	{
		DataManager.instance.m_eCountryCode = code;
		DataManager.instance.ReadTextData();
		HDText.TextManager.instance.TextInitialize();
		PopupManager.instance.CloseAllPopup();
	}
}

using UnityEngine;
using UnityEngine.Advertisements;
using HDPopup;

/// <summary>
/// Opened by a tap on a buff's offer (BuffAddButton) for the buff in DataManager.m_eNowBuffType. While an
/// ad may be watched (five minutes after the last) it offers one (WatchButtonClick): a watched ad stamps the
/// time, counts WatchAD and extends the buff. Otherwise it shows the minutes to wait.
/// </summary>
public class BuffAdPopup : PopupBase
{
	public UILabel TextLabel;
	public GameObject WatchButton;
	public UILabel WatchLabel;
	public UILabel CloseLabel;

	protected override void InitializePopup()
	{
		DataManager DM = DataManager.instance;
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		bool possible = DM.getAdViewPossibleFlag();
		WatchButton.SetActive(possible);
		if (possible)
			TextLabel.text = HDText.TextManager.instance.GetText("BuffAdPopup_AdText");
		else
			TextLabel.text = string.Format(HDText.TextManager.instance.GetText("BuffAdPopup_WaitText"), Mathf.CeilToInt((float)DM.getAdWaitMinTime() / 60.0f));
		WatchLabel.text = HDText.TextManager.instance.GetText("BuffAdPopup_WatchText");
		CloseLabel.text = HDText.TextManager.instance.GetText("Common_Close");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(WatchLabel);
		HDText.TextManager.instance.SetFont(CloseLabel);
	}

	public void WatchButtonClick()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdResult;
		Advertisement.Show(options);
	}

	void AdResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			DataManager DM = DataManager.instance;
			DM.setAdLimitTime((int)DM.m_eNowBuffType);
			DM.m_nWatchAdCount++;
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);
			DM.UseBuffItem();
		}
		ClosePopup();
	}
}

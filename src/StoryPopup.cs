using UnityEngine;
using HDPopup;

/// <summary>
/// The story of the current ten waves (the one AddMonsterKill counts for): its wanted kills and the gold
/// bonus of the completed stories. Once its kills are full, the complete button (CompleteButtonClick)
/// completes it. A scenario (ScenarioSetting) shows its steps' pictures with the text of its story instead.
/// </summary>
public class StoryPopup : PopupBase
{
	public UILabel TitleLabel;
	public UILabel TextLabel;
	public UILabel CountLabel;
	public UILabel BonusLabel;
	public GameObject CompleteButton;
	public UILabel CompleteLabel;
	public UISprite StepSprite;

	private int m_nStoryIndex;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		CompleteLabel.text = HDText.TextManager.instance.GetText("StoryPopup_CompleteText");
		HDText.TextManager.instance.SetFont(TitleLabel);
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(BonusLabel);
		HDText.TextManager.instance.SetFont(CompleteLabel);
	}

	public void StorySetting()
	{
		DataManager DM = DataManager.instance;
		m_nStoryIndex = (int)((DM.m_nNowWave - 1) / 10.0f);
		DefineStruct.StoryInfo story = DM.m_vStoryData[m_nStoryIndex];
		TitleLabel.text = HDText.TextManager.instance.GetText(story.strTitleText);
		TextLabel.text = HDText.TextManager.instance.GetText(story.strQuestText);
		CountLabel.text = story.nWantedNowCount + "/" + story.nWantedMaxCount;
		BonusLabel.text = string.Format(HDText.TextManager.instance.GetText("StoryPopup_BonusText"), DM.StoryGoldBonus());
		CompleteButton.SetActive(!story.bCompleteFlag && story.nWantedNowCount >= story.nWantedMaxCount);
	}

	public void CompleteButtonClick()
	{
		DataManager.instance.CompeleteStory(m_nStoryIndex);
		StorySetting();
	}

	// GetShowStoryFlag's scenario: a picture per step at its height, and the text of the story that holds it.
	public void ScenarioSetting(int scenarioIndex)
	{
		DataManager DM = DataManager.instance;
		CountLabel.gameObject.SetActive(false);
		BonusLabel.gameObject.SetActive(false);
		CompleteButton.SetActive(false);
		foreach (DefineStruct.StoryStepData step in DM.GetStorySetpData(scenarioIndex))
		{
			GameObject picture = Instantiate(StepSprite.gameObject, Vector3.zero, transform.rotation) as GameObject;
			picture.transform.parent = StepSprite.transform.parent;
			picture.transform.localPosition = new Vector3(0.0f, step.nPositionY, 0.0f);
			picture.GetComponent<UISprite>().spriteName = step.strImageName;
			picture.SetActive(true);
		}
		DefineStruct.StoryInfo story = DM.m_vStoryData.Find(s => s.nScenarioIndex == scenarioIndex + 1);
		if (story != null)
		{
			TitleLabel.text = HDText.TextManager.instance.GetText(story.strTitleText);
			TextLabel.text = HDText.TextManager.instance.GetText(story.strText);
		}
	}
}

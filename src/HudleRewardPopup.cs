/*
 * Rewards are granted to DataManager while the popup text is built, so each call to RewardSetting
 * applies its rewards, and a repeated call grants them again. Each line is the localized text of
 * the reward's type with the amount formatted into it.
 */
using System.Collections.Generic;
using HDPopup;

// The reward for reaching a hurdle wave: RewardSetting grants each reward and lists it. OK closes it (ClosePopup).
public class HudleRewardPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
	}

	// Materials go by AddDropItem's index (0 weapon, 1 armor, 2 shield, 3 helmet), as Web_Coupon grants them.
	public void RewardSetting(List<DefineStruct.HudleRewardInfo> rewardInfo)
	{
		System.Text.StringBuilder sbText = new System.Text.StringBuilder();
		for (int i = 0; i < rewardInfo.Count; i++)
		{
			int value = rewardInfo[i].eRewardValue;
			// Gold's key is the default, so a reward type the switch does not handle grants
			// nothing yet still shows a gold line with its value.
			string key = "Coupon_GoldText";
			switch (rewardInfo[i].eRewardType)
			{
			case DefineEnum.HudleRewardType.Gold:
				DataManager.instance.StoreAndAchievAddGold(value);
				break;
			case DefineEnum.HudleRewardType.WeaponMaterial:
				DataManager.instance.AddDropItem(0, value);
				key = "Coupon_WeaponMaterialText";
				break;
			case DefineEnum.HudleRewardType.ArmorMaterial:
				DataManager.instance.AddDropItem(1, value);
				key = "Coupon_ArmorMaterialText";
				break;
			case DefineEnum.HudleRewardType.ShieldMaterial:
				DataManager.instance.AddDropItem(2, value);
				key = "Coupon_ShieldMaterialText";
				break;
			case DefineEnum.HudleRewardType.HelmetMaterial:
				DataManager.instance.AddDropItem(3, value);
				key = "Coupon_HelmetMaterialText";
				break;
			case DefineEnum.HudleRewardType.MagicStone:
				DataManager.instance.AddMagicStone(value, false);
				key = "Coupon_GemText";
				break;
			}
			// For a list of Gold 500 then WeaponMaterial 3, the text gets two lines, and the last
			// one also ends in "\n".
			sbText.Append(string.Format(HDText.TextManager.instance.GetText(key), value));
			sbText.Append("\n");
		}
		TextLabel.text = sbText.ToString();
	}
}

using System.Collections;
using UnityEngine;
using HDPopup;

/// <summary>
/// Offered by GameMain once the play time reaches the next reward; the game waits paused until it is taken
/// (OkButtonClick). Gold falls as coins from the OK button and is booked by GetPlayRewardGold once they
/// have landed; every other reward is given by GetPlayReward.
/// </summary>
public class PlayRewardPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public GameObject OkButton;

	private bool m_bTaken;

	// The reward's text, in PlayRewardType order.
	static readonly string[] RewardTextKey = { "Coupon_GoldText", "Coupon_GemText", "Coupon_WeaponMaterialText",
		"Coupon_ArmorMaterialText", "Coupon_ShieldMaterialText", "Coupon_HelmetMaterialText", "Coupon_BuffText1",
		"Coupon_BuffText2", "Coupon_BuffText3", "Coupon_BuffText4", "Coupon_BuffText5" };

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		DataManager.instance.GamePause(true);
		DefineStruct.PlayRewardData reward = DataManager.instance.NowPlayRewardData();
		TextLabel.text = string.Format(HDText.TextManager.instance.GetText(RewardTextKey[(int)reward.eRewardType]), reward.nRewardCount);
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
	}

	public void OkButtonClick()
	{
		DataManager DM = DataManager.instance;
		if (m_bTaken)
			return;
		m_bTaken = true;
		if (DM.NowPlayRewardData().eRewardType == DefineEnum.PlayRewardType.Gold)
		{
			StartCoroutine(GoldReward());
		}
		else
		{
			DM.GetPlayReward();
			ClosePopup();
		}
	}

	IEnumerator GoldReward()
	{
		DataManager DM = DataManager.instance;
		DM.PlayRewardCrateCoin(DM.NowPlayRewardData().nRewardCount, OkButton, DefineEnum.CoinGetType.Achievement);
		while (DM.m_bPlayRewardWaitingFlag)
			yield return null;
		DM.GetPlayRewardGold();
		ClosePopup();
	}

	// Stays until the reward is taken and its coins have fallen (the back key would only have GameMain offer it again);
	// the game goes on once it closes.
	public override void ClosePopup()
	{
		if (!m_bTaken || DataManager.instance.m_bPlayRewardWaitingFlag)
			return;
		DataManager.instance.GamePause(false);
		base.ClosePopup();
	}
}

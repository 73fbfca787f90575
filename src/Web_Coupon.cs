/// <summary>
/// Redeems a coupon code with the server and grants its rewards. Request builds a JSON body with
/// app, OS, version, device id and the code in couponText, which must be set before sending. On
/// result 1, Receive grants every positive reward through DataManager and shows a summary in a
/// coupon popup. Result -2 shows a not-found message and logs a failed coupon event, and any other
/// result shows nothing.
/// </summary>
public class Web_Coupon : NetworkBase
{
    HDNetwork.NetworkCallBack callback;
    public int nScore;
    public string couponText;
	/// <summary>
	/// Set to true once a wave reward is granted and then passed to the popup; nothing in this
	/// class sets it back to false.
	/// </summary>
	bool resetFlag;

    public Web_Coupon(HDNetwork.NetworkCallBack del)
    {
        callback = del;
    }
    public override string GetURL()
    {
        return HDNetwork.NetworkManager.instance.DefaultURL + "sign/coupon";
    }
    public override string Request()
    {
        System.Text.StringBuilder sbRequest = new System.Text.StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(sbRequest);

        writer.WriteObjectStart();
        writer.WritePropertyName("app");
        writer.Write("heroprotect");
        writer.WritePropertyName("os");
        writer.Write("and");
        writer.WritePropertyName("AppVersion");
        writer.Write(CommonHeader.GetInstance().GameVersion);
        writer.WritePropertyName("uuid");
        writer.Write(Util.instance.GetUniqueID());
        writer.WritePropertyName("CouponCode");
        writer.Write(couponText);
        writer.WriteObjectEnd();

        return sbRequest.ToString();
    }

    public override void Receive(int nResultCode, string strResult, string strError)
    {
        // The indicator is hidden before any branch, so it clears on network failure and on every
        // server result.
        Indicator.instance.SetIndicator(false);

        // Code -1 covers no connection, timeout and request errors alike, and all of them show the
        // same network error text.
        if (nResultCode == -1)
        {
            HDPopup.PopupManager.instance.CreateTextPopup(HDText.TextManager.instance.GetText("Common_NetworkError"), DefineEnum.PopupAddType.Overlap);
            return;
        }

        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(strResult);
        // The result field must be present and numeric, or parsing throws here.
        int _result = int.Parse(jsonData["result"].ToString());

        if (_result == 1)// 성공
        {
            System.Text.StringBuilder sbGetText = new System.Text.StringBuilder();
			
            // All reward counts are parsed before any is granted, so a missing or non-numeric
            // field throws before the player receives anything. Gold is parsed as long and the
            // rest as int.
            long GoldCount = long.Parse(jsonData["Gold"].ToString());
			int GemCount = int.Parse(jsonData["MagicStone"].ToString());
			int WeaponMaterial = int.Parse(jsonData["SwordMaterial"].ToString());
			int ArmorMaterial = int.Parse(jsonData["ArmorMaterial"].ToString());
			int ShieldMaterial = int.Parse(jsonData["ShieldMaterial"].ToString());
			int HelmMaterial = int.Parse(jsonData["HelmetMaterial"].ToString());
			int AutoSkillBuffCount = int.Parse(jsonData["AutoSkillBuff"].ToString());
			int AutoAttackBuffCount = int.Parse(jsonData["AutoBlessBuff"].ToString());
			int AutoHealBuffCount = int.Parse(jsonData["AutoHealBuff"].ToString());
			int GameSpeedBuffCount = int.Parse(jsonData["GameSpeed"].ToString());
			int GoldBuffCount = int.Parse(jsonData["GoldBuff"].ToString());
			int WaveRewardCount = int.Parse(jsonData["Wave"].ToString());

            if (GoldCount > 0)
            {
                DataManager.instance.StoreAndAchievAddGold(GoldCount);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_GoldText"), GoldCount));
				sbGetText.Append("\n");
            }
			if (GemCount > 0)
			{
                DataManager.instance.AddMagicStone(GemCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_GemText"), GemCount));
				sbGetText.Append("\n");
			}
			if (WeaponMaterial > 0)
			{
                // Material index 0 is the weapon material; armor, shield and helm follow as 1, 2
                // and 3.
                DataManager.instance.AddDropItem(0, WeaponMaterial);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_WeaponMaterialText"), WeaponMaterial));
				sbGetText.Append("\n");
			}
			if ( ArmorMaterial > 0)
			{
                DataManager.instance.AddDropItem(1, ArmorMaterial);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_ArmorMaterialText"), ArmorMaterial));
				sbGetText.Append("\n");
			}
			if (ShieldMaterial > 0)
			{
                DataManager.instance.AddDropItem(2, ShieldMaterial);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_ShieldMaterialText"), ShieldMaterial));
				sbGetText.Append("\n");
			}
			if (HelmMaterial > 0)
			{
                DataManager.instance.AddDropItem(3, HelmMaterial);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_HelmetMaterialText"), HelmMaterial));
				sbGetText.Append("\n");
			}
			// Buff rewards go through UseBuffItem; AutoBlessBuff maps to the AutoSword buff, and
			// each buff has its own numbered text line.
			if (AutoSkillBuffCount > 0)
			{
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSkill, AutoSkillBuffCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_BuffText1"), AutoSkillBuffCount));
				sbGetText.Append("\n");
			}
			if (AutoAttackBuffCount > 0)
			{
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, AutoAttackBuffCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_BuffText2"), AutoAttackBuffCount));
				sbGetText.Append("\n");
			}
			if (AutoHealBuffCount > 0)
			{
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, AutoHealBuffCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_BuffText3"), AutoHealBuffCount));
				sbGetText.Append("\n");
			}
			if(GameSpeedBuffCount > 0)
			{
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, GameSpeedBuffCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_BuffText4"), GameSpeedBuffCount));
				sbGetText.Append("\n");
			}
			if (GoldBuffCount > 0)	
			{
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, GoldBuffCount, false);
				sbGetText.Append(string.Format(HDText.TextManager.instance.GetText("Coupon_BuffText5"), GoldBuffCount));
				sbGetText.Append("\n");
			}

			// A blank line and the closing text always follow the reward lines, even when no
			// reward was positive.
			sbGetText.Append("\n");
			sbGetText.Append(HDText.TextManager.instance.GetText("Coupon_GetText"));

			// A wave reward moves the game to that wave, records it as the last played wave, and
			// resets and then completes the story state. It clears NotSaveFlag before saving at
			// once. The summary then gains the reboot notice, and the popup gets ResetFlag.
			if (WaveRewardCount > 0)
			{
                DataManager.instance.GoGameWave(WaveRewardCount);
                DataManager.instance.m_nLastPlayWave = WaveRewardCount;
                DataManager.instance.Storyinitialize();
                DataManager.instance.CouponStoryComplete();
                DataManager.instance.NotSaveFlag = false;
                DataManager.instance.SaveDataFile();

				resetFlag = true;

				sbGetText.Append("\n\n");
				sbGetText.Append(HDText.TextManager.instance.GetText("Coupon_RebootText"));
			}

            // The popup is created first, and then its label text and reset flag are filled in.
            UnityEngine.GameObject popup = HDPopup.PopupManager.instance.CreatePopup(DefineEnum.PopupType.CouponTextPopup, DefineEnum.PopupAddType.Overlap);
            popup.GetComponent<CouponTextPopup>().TextLabel.text = sbGetText.ToString();
			popup.GetComponent<CouponTextPopup>().ResetFlag = resetFlag;
        }
        else if(_result == -2)//Notfount
        {
            // Result -2 is the not-found case, and the entered code is logged with the failure
            // event.
            HDPopup.PopupManager.instance.CreateTextPopup(HDText.TextManager.instance.GetText("Coupon_NotCouponText"), DefineEnum.PopupAddType.Overlap);
            HDLogger.Instance.Event(LogEventCategory.COUPON, LogEventItem.COUPON_FAILED, couponText, 0);
        }
    }
}

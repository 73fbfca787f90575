using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using HDSocial;

public partial class DataManager : MonoBehaviour
{
	// Writes SuperSaveData.Data (ReadDataFile's field order, AES); every SaveBackupDataCount-th save also copies it to SuperSaveData.Back.
	public void SaveDataFile()
	{
		if (NotSaveFlag || !LoadDataFileCompleteFlag || m_bNowSavingFlag)
			return;

		m_bNowSavingFlag = true;
		try {
			SaveDataFileVersion++;
			File.WriteAllBytes(Application.persistentDataPath + "/SuperSaveData.Data", GetSaveData(false));

			if (SaveBackupDataCount <= 0)
				SaveBackupDataCount = 5;
			if (++m_nSaveBackupDataIndex >= SaveBackupDataCount)
			{
				m_nSaveBackupDataIndex = 0;
				File.Copy(Application.persistentDataPath + "/SuperSaveData.Data", Application.persistentDataPath + "/SuperSaveData.Back", true);
			}
		} catch(System.Exception e) {
			Debug.Log (e.Message + " : Save file was fail");
		} finally {
			m_bNowSavingFlag = false;
		}
	}

	// The save, encrypted. cloud: the tail the CSD cloud reader reads (ad dates, then the coupon flag alone; no coupons).
	public byte[] GetSaveData(bool cloud)
	{
		MemoryStream Mem = new MemoryStream();
		BinaryWriter Writer = new BinaryWriter(Mem);

		Writer.Write((int)SaveDataFileVersion);
		Writer.Write(m_bFirstPlayFlag);
		Writer.Write(m_nGold);
		Writer.Write(m_nMagicStone);
		Writer.Write(m_nAccMagicStone);
		Writer.Write(m_nNowWave);
		Writer.Write(m_nAccGold);
		Writer.Write(m_nDeathAfterLiveCount);
		Writer.Write(m_nTouchHealCount);
		Writer.Write(m_nDeathCount);
		Writer.Write(m_nSkillUseCount);
		Writer.Write(m_nCharacterUpgradeCount);
		Writer.Write(m_nSkillUpgradeCount);
		Writer.Write(m_nMonsterKillCount);
		Writer.Write(m_nGetItemCount);
		Writer.Write(m_nTreasureBoxGetCount);
		Writer.Write(m_nEquipmentUpgradeCount);
		Writer.Write(m_nWatchAdCount);
		Writer.Write(m_nMonsterKillScore);
		Writer.Write(m_nLastPlayWave);
		Writer.Write(m_nHeroAttLevel);
		Writer.Write(m_nHeroSwordLevel);
		Writer.Write(m_nHeroHpLevel);
		Writer.Write(m_nHeroDefLevel);
		Writer.Write(m_nHeroCriticalLevel);
		Writer.Write(m_nHeroRecoveryLevel);
		Writer.Write((int)TotalPlayTime);
		Writer.Write(m_bBGMFlag);
		Writer.Write(m_bSoundFlag);
		Writer.Write(m_bPushNotificationFlag);
		Writer.Write(m_nFreeRevivalCount);

		Writer.Write(m_vEquipStorage.Count);
		for(int i = 0; i < m_vEquipStorage.Count; ++i)
			Writer.Write(m_vEquipStorage[(DefineEnum.EquipmentType)i]);

		Writer.Write(m_nAchievementCompleteCount);
		Writer.Write(m_vAchievementData.Count);
		for(int i = 0; i < m_vAchievementData.Count; ++i)
		{
			DefineStruct.AchievementInfo a = m_vAchievementData[(DefineEnum.AchievementConditionType)i];
			Writer.Write(a.nIndex);
			Writer.Write(a.nOrder);
			Writer.Write(a.nRewardConditionCount);
			Writer.Write(a.nRewardConditionCountMax);
			Writer.Write(a.bCompleteFlag);
		}

		Writer.Write(m_vStoryData.Count);
		for(int i = 0; i < m_vStoryData.Count; ++i)
		{
			Writer.Write(m_vStoryData[i].nIndex);
			Writer.Write(m_vStoryData[i].nWantedNowCount);
			Writer.Write(m_vStoryData[i].bCompleteFlag);
			Writer.Write(m_vStoryData[i].bStoryScenePlayFlag);
		}

		Writer.Write(m_vMonsterDeathCountData.Count);
		for(int i = 0; i < m_vMonsterDeathCountData.Count; ++i)
			Writer.Write(m_vMonsterDeathCountData[i]);

		Writer.Write(m_vHeroSkillData.Count);
		for(int i = 0; i < m_vHeroSkillData.Count; ++i)
		{
			Writer.Write(m_vHeroSkillData[i].nSkillLevel);
			Writer.Write(m_vHeroSkillData[i].bSkillUnlockStateFlag);
		}

		Writer.Write(m_vHeroItemData.Count);
		for(int i = 0; i < m_vHeroItemData.Count; ++i)
			Writer.Write(m_vHeroItemData[i].nItemCount);

		Writer.Write(m_vStoreBuffData.Length);
		for(int i = 0; i < m_vStoreBuffData.Length; ++i)
		{
			Writer.Write((int)(m_vStoreBuffData[i].fTime * 1000));
			Writer.Write(m_vStoreBuffData[i].bUseFlag);
		}

		Writer.Write(vAttackerFairyInfo.Count);
		for(int i = 0; i < vAttackerFairyInfo.Count; ++i)
			Writer.Write((int)vAttackerFairyInfo[i].ePurchaseState);
		Writer.Write(vHealerFairyInfo.Count);
		for(int i = 0; i < vHealerFairyInfo.Count; ++i)
			Writer.Write((int)vHealerFairyInfo[i].ePurchaseState);

		Writer.Write(m_vPlayRewardData.Count);
		for(int i = 0; i < m_vPlayRewardData.Count; ++i)
			Writer.Write(m_vPlayRewardData[i] != null && m_vPlayRewardData[i].bRewardCompleteFlag);
		Writer.Write((int)PlayRewardTime);
		Writer.Write(nReviewPopupActiveCount);
		Writer.Write(bReviewPopupCompleteFlag);

		Writer.Write(m_vStoreBuffAddData.Length);
		for(int i = 0; i < m_vStoreBuffAddData.Length; ++i)
		{
			Writer.Write(m_vStoreBuffAddData[i]);
			Writer.Write(m_vStoreBuffActiveFlag[i]);
		}

		for(int i = 0; i < 10; ++i)
		{
			Writer.Write((int)vSkillUsedInfo[i].eNowUsedState);
			Writer.Write(vSkillUsedInfo[i].nWaitTime);
		}

		for(int i = 0; i < m_bTutorialProgress.Length; ++i)
			Writer.Write(m_bTutorialProgress[i]);

		Writer.Write(vHudleRewardData.Count);
		for(int i = 0; i < vHudleRewardData.Count; ++i)
			Writer.Write(vHudleRewardData[i].bCompleteFlag);

		Writer.Write(vPackageProductData.Count);
		for(int i = 0; i < vPackageProductData.Count; ++i)
			Writer.Write(vPackageProductData[i].bPackageBuyFlag);

		Writer.Write(vGPAchievementInfo.Count);
		for(int i = 0; i < vGPAchievementInfo.Count; ++i)
			Writer.Write(vGPAchievementInfo[i].bCompleteFlag);

		if(!cloud)
		{
			Writer.Write(m_strCouponDataMD5 != null);
			if(m_strCouponDataMD5 != null)
				WriteText(Writer, m_strCouponDataMD5);

			Writer.Write(vCouponUseData.Count);
			for(int i = 0; i < vCouponUseData.Count; ++i)
				WriteText(Writer, vCouponUseData[i]);
		}

		Writer.Write(AdLimitTimeDate.Length);
		for(int i = 0; i < AdLimitTimeDate.Length; ++i)
			Writer.Write(AdLimitTimeDate[i].Ticks);

		if(cloud)
			Writer.Write(m_strCouponDataMD5 != null);

		Writer.Close();
		return AES_Encrypt(Mem.ToArray(), Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion));
	}

	// A string as the readers read it: Int32 byte length, then the UTF-8 bytes.
	static void WriteText(BinaryWriter Writer, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		Writer.Write(bytes.Length);
		Writer.Write(bytes);
	}

	// Reads SuperSaveData.Data (or .Back when m_bBackupFileLoadFlag is set) as ReadDataFile reads its files.
	void FinalReadDataFile()
	{
		BinaryReader Reader = null;

		try {
			string path = Application.persistentDataPath + (m_bBackupFileLoadFlag ? "/SuperSaveData.Back" : "/SuperSaveData.Data");
			Reader = new BinaryReader(new MemoryStream(DecryptFile(File.ReadAllBytes(path))));

			SaveDataFileVersion = Reader.ReadInt32();
			m_bFirstPlayFlag = Reader.ReadBoolean();
			m_nGold = Reader.ReadInt64();
			m_nMagicStone = Reader.ReadInt32();
			m_nAccMagicStone = Reader.ReadInt32();
			m_nNowWave = Reader.ReadInt32();
			m_nAccGold = Reader.ReadInt64();
			m_nDeathAfterLiveCount = Reader.ReadInt32();
			m_nTouchHealCount = Reader.ReadInt32();
			m_nDeathCount = Reader.ReadInt32();
			m_nSkillUseCount = Reader.ReadInt32();
			m_nCharacterUpgradeCount = Reader.ReadInt32();
			m_nSkillUpgradeCount = Reader.ReadInt32();
			m_nMonsterKillCount = Reader.ReadInt32();
			m_nGetItemCount = Reader.ReadInt32();
			m_nTreasureBoxGetCount = Reader.ReadInt32();
			m_nEquipmentUpgradeCount = Reader.ReadInt32();
			m_nWatchAdCount = Reader.ReadInt32();
			m_nMonsterKillScore = Reader.ReadInt32();
			m_nLastPlayWave = Reader.ReadInt32();

			m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);

			m_nHeroAttLevel = Reader.ReadInt32();
			m_nHeroSwordLevel = Reader.ReadInt32();
			m_nHeroHpLevel = Reader.ReadInt32();
			m_nHeroDefLevel = Reader.ReadInt32();
			m_nHeroCriticalLevel = Reader.ReadInt32();
			m_nHeroRecoveryLevel = Reader.ReadInt32();
			TotalPlayTime = Reader.ReadInt32();
			m_bBGMFlag = Reader.ReadBoolean();
			m_bSoundFlag = Reader.ReadBoolean();
			m_bPushNotificationFlag = Reader.ReadBoolean();
			m_nFreeRevivalCount = Reader.ReadInt32();

			int nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				m_vEquipStorage[(DefineEnum.EquipmentType)i] = Reader.ReadInt32();

			m_nAchievementCompleteCount = Reader.ReadInt32();
			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				int Index = Reader.ReadInt32();
				int Order = Reader.ReadInt32();
				long RewardConditionCount = Reader.ReadInt64();
				long RewardConditionCountMax = Reader.ReadInt64();
				bool CompleteFlag = Reader.ReadBoolean();

				for(int j = 0; j < m_vAchievementData.Count; ++j)
				{
					DefineStruct.AchievementInfo a = m_vAchievementData[(DefineEnum.AchievementConditionType)j];
					if(m_vAchievementData.Count > Index && a != null && a.nIndex == Index)
					{
						a.nOrder = Order;
						a.nRewardConditionCount = RewardConditionCount;
						a.nRewardConditionCountMax = RewardConditionCountMax;
						a.bCompleteFlag = CompleteFlag;
					}
				}
			}

			Storyinitialize();
			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				int Index = Reader.ReadInt32();
				int WantedNowCount = Reader.ReadInt32();
				bool CompleteFlag = Reader.ReadBoolean();
				bool ScenePlayFlag = Reader.ReadBoolean();
				if(i < m_vStoryData.Count)
				{
					m_vStoryData[i].nIndex = Index;
					m_vStoryData[i].nWantedNowCount = WantedNowCount;
					m_vStoryData[i].bCompleteFlag = CompleteFlag;
					m_vStoryData[i].bStoryScenePlayFlag = ScenePlayFlag;
				}
			}

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				int DeathCount = Reader.ReadInt32();
				if(i < m_vMonsterDeathCountData.Count)
					m_vMonsterDeathCountData[i] = DeathCount;
			}

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				int SkillLevel = Reader.ReadInt32();
				bool UnlockFlag = Reader.ReadBoolean();
				if(i < m_vHeroSkillData.Count)
				{
					m_vHeroSkillData[i].nSkillLevel = SkillLevel;
					m_vHeroSkillData[i].bSkillUnlockStateFlag = UnlockFlag;
				}
			}

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				int ItemCount = Reader.ReadInt32();
				if(i < m_vHeroItemData.Count)
					m_vHeroItemData[i].nItemCount = ItemCount;
			}

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				m_vStoreBuffData[i].fTime = Reader.ReadInt32() * 0.001f;
				m_vStoreBuffData[i].bUseFlag = Reader.ReadBoolean();
			}

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vAttackerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vHealerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				bool RewardCompleteFlag = Reader.ReadBoolean();
				if(i < m_vPlayRewardData.Count && m_vPlayRewardData[i] != null)
					m_vPlayRewardData[i].bRewardCompleteFlag = RewardCompleteFlag;
			}
			PlayRewardTime = Reader.ReadInt32();
			nReviewPopupActiveCount = Reader.ReadInt32();
			bReviewPopupCompleteFlag = Reader.ReadBoolean();

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
			{
				m_vStoreBuffAddData[i] = Reader.ReadInt32();
				m_vStoreBuffActiveFlag[i] = Reader.ReadBoolean();
			}

			for(int i = 0; i < 10; ++i)
			{
				vSkillUsedInfo[i].eNowUsedState = (DefineEnum.SkillUseDataSaveState)Reader.ReadInt32();
				vSkillUsedInfo[i].nWaitTime = Reader.ReadInt32();
			}

			for(int i = 0; i < m_bTutorialProgress.Length; ++i)
				m_bTutorialProgress[i] = Reader.ReadBoolean();

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vHudleRewardData[i].bCompleteFlag = Reader.ReadBoolean();

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vPackageProductData[i].bPackageBuyFlag = Reader.ReadBoolean();

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vGPAchievementInfo[i].bCompleteFlag = Reader.ReadBoolean();

			System.Text.Encoding _encoding = new System.Text.UTF8Encoding(true);
			if(Reader.ReadBoolean())
				m_strCouponDataMD5 = _encoding.GetString(Reader.ReadBytes(Reader.ReadInt32()));

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				vCouponUseData[i] = _encoding.GetString(Reader.ReadBytes(Reader.ReadInt32()));

			nCount = Reader.ReadInt32();
			for(int i = 0; i < nCount; ++i)
				AdLimitTimeDate[i] = new System.DateTime(Reader.ReadInt64());

		} catch(System.Exception e) {
			Debug.Log (e.Message + " : End");

		} finally {
			if(Reader != null) Reader.Close();

			LoadDataFileCompleteFlag = true;

			if (SocialManager.instance.m_bLoginFlag)
			{
				SocialManager.instance.ActionNewGameSaveRequest ();
				SocialManager.instance.ShadowSaveFlag = true;
			}
		}
	}

	// The inverse of AES_Encrypt keyed with m_sFileDataEncryptionKeyUpVerion (the save file and the CSD cloud save).
	byte[] DecryptFile(byte[] data)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (RijndaelManaged AES = new RijndaelManaged())
			{
				AES.KeySize = 256;
				AES.BlockSize = 128;

				var key = new Rfc2898DeriveBytes(Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion), saltBytes, 1000);
				AES.Key = key.GetBytes(AES.KeySize / 8);
				AES.IV = key.GetBytes(AES.BlockSize / 8);

				AES.Mode = CipherMode.CBC;

				using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
					cs.Close();
				}
				return ms.ToArray();
			}
		}
	}
}

/*
 * Saves and loads the game state. SaveDataFile serializes the fields through GetSaveData into a
 * memory stream, has AES_Encrypt encrypt it with the key string m_sFileDataEncryptionKeyUpVerion,
 * writes it to the persistent data folder and periodically copies it to a backup.
 * FinalReadDataFile goes the other way: it decrypts the chosen file with DecryptFile, hands a
 * reader to ReadSaveData, and then marks loading complete whatever happened. SaveDataFile does
 * nothing until that flag is set, so a read must come before any save. Any change to the order of
 * writes must be matched in the reader.
 */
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
		// This skips the write while saving is disabled, before the load has finished, or while
		// another save is still running.
		if (NotSaveFlag || !LoadDataFileCompleteFlag || m_bNowSavingFlag)
			return;

		m_bNowSavingFlag = true;
		try {
			// The version rises on every save attempt and is written first, so FinalReadDataFile
			// can read it back from the first four bytes.
			SaveDataFileVersion++;
			File.WriteAllBytes(Application.persistentDataPath + "/SuperSaveData.Data", GetSaveData(false));

			// A zero or negative interval falls back to 5. With 5, and the index starting at 0,
			// the 5th, 10th and 15th saves copy to the backup.
			if (SaveBackupDataCount <= 0)
				SaveBackupDataCount = 5;
			if (++m_nSaveBackupDataIndex >= SaveBackupDataCount)
			{
				m_nSaveBackupDataIndex = 0;
				// The copy is made after the write, so the backup holds the save that was just
				// written. Passing true replaces any older backup.
				File.Copy(Application.persistentDataPath + "/SuperSaveData.Data", Application.persistentDataPath + "/SuperSaveData.Back", true);
			}
		} catch(System.Exception e) {
			// Any failure is only logged. The version has already been increased by this point.
			Debug.Log (e.Message + " : Save file was fail");
		} finally {
			// The flag is cleared in finally, so a failed save does not block every later save.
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

		// Each collection is prefixed by its count. Enum-keyed dictionaries are walked by casting
		// 0..Count-1, so their keys must run contiguously from 0.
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
			// Buff time is stored as whole milliseconds: 12.3456 seconds becomes 12345.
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

		// No count is written here: exactly HeroSkillType.MAX entries are written, and the
		// tutorial flags below have no count either, so the reader must use the same lengths.
		for(int i = 0; i < (int)DefineEnum.HeroSkillType.MAX; ++i)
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

		// The local save carries the coupon hash (a flag, then the string when present) and every
		// used coupon.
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
		// Each date is saved as its DateTime ticks, an Int64.
		for(int i = 0; i < AdLimitTimeDate.Length; ++i)
			Writer.Write(AdLimitTimeDate[i].Ticks);

		if(cloud)
			Writer.Write(m_strCouponDataMD5 != null);

		Writer.Close();
		// Closing the writer flushes it. MemoryStream.ToArray still works on a closed stream.
		return AES_Encrypt(Mem.ToArray(), Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion));
	}

	// A string as the readers read it: Int32 byte length, then the UTF-8 bytes.
	static void WriteText(BinaryWriter Writer, string text)
	{
		// The length counts bytes, not characters: a two-character Korean string takes 6 bytes.
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		Writer.Write(bytes.Length);
		Writer.Write(bytes);
	}

	// Reads SuperSaveData.Data (or .Back when m_bBackupFileLoadFlag is set) with the reader of the older local saves.
	void FinalReadDataFile()
	{
		BinaryReader Reader = null;

		try {
			// The backup file is read when BackupLoadPopup has set the flag.
			string path = Application.persistentDataPath + (m_bBackupFileLoadFlag ? "/SuperSaveData.Back" : "/SuperSaveData.Data");
			// A missing file or a failed decryption lands in the catch, and reading stops at the
			// point where it failed.
			byte[] data = DecryptFile(File.ReadAllBytes(path));
			// The version is read directly from the first four bytes. The reader below still
			// starts at offset 0, so ReadSaveData reads it again.
			SaveDataFileVersion = System.BitConverter.ToInt32(data, 0);
			Reader = new BinaryReader(new MemoryStream(data));
			ReadSaveData(Reader);

		} catch(System.Exception e) {
			Debug.Log (e.Message + " : End");

		} finally {
			if(Reader != null) Reader.Close();

			// This is set whether or not the read succeeded, which allows SaveDataFile to run.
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

				// The key and the IV both come from one PBKDF2 derivation (1000 iterations) over
				// the key string and saltBytes: the first 32 bytes become the key and the next 16
				// the IV.
				var key = new Rfc2898DeriveBytes(Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion), saltBytes, 1000);
				AES.Key = key.GetBytes(AES.KeySize / 8);
				AES.IV = key.GetBytes(AES.BlockSize / 8);

				AES.Mode = CipherMode.CBC;

				// Closing the CryptoStream flushes the last block and removes the padding, so ms
				// holds the full plaintext only after Close. A wrong key or corrupted data can
				// throw here.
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

/*
 * Loads the player's save into this DataManager's fields, from a local encrypted file or from
 * cloud save bytes, and also loads two binary game-data tables from Resources. ReadDataFile picks
 * a save file, wraps it in a DES decrypting stream and hands the reader to ReadSaveData.
 * ReadGoogleSaveDataFile reads the same field sequence from a byte array, with some variations.
 * Every reader consumes the stream strictly in order, so a field read in the wrong place shifts
 * every field after it. The save paths set LoadDataFileCompleteFlag on their ways out, and
 * ReadDataFile can then trigger a cloud save request.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using HDSocial;

// Saving/Loading variables, dictionaries
public partial class DataManager : MonoBehaviour {


    //========================================================================================
    /// </summary>
    /// === Save Data ===
    /// </summary>
	public void ReadDataFile()
	{
		// Declared before the try blocks so the second try's finally can close whichever of them
		// the first block managed to open.
		BinaryReader Reader = null;
		CryptoStream cryptoStream = null;
		FileStream Fs = null;

        // When SuperSaveData.Data exists in the data path, loading is handed entirely to
        // FinalReadDataFile and none of the legacy files below are touched.
        if (Util.instance.ExistsFileDataToDataPath ("SuperSaveData.Data")) {
			FinalReadDataFile ();
		} else {
			try {
				// The flag is raised before any file is probed, so callers waiting on it are
				// released even if a later step returns early.
				LoadDataFileCompleteFlag = true;

				// Candidates are tried in a fixed order: RealSaveData.Data in persistentDataPath
				// with the m_sFileDataEncryptionKeyUpVerion key, then RealSaveData.Data and
				// SaveData.Data from temporaryCachePath with m_sFileDataEncryptionKey. Only the
				// first match is opened.
				if (Util.instance.ExistsFileDataToDataPath ("RealSaveData.Data")) {

					Fs = new FileStream(Application.persistentDataPath + "/RealSaveData.Data", FileMode.Open);

					DESCryptoServiceProvider des = new DESCryptoServiceProvider();
					// The same ASCII string supplies both the DES key and the IV. DES needs 8-byte
					// values, so a string of another length makes these setters throw, and the
					// catch below handles that.
					des.Key = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion);
					des.IV = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion);
					cryptoStream = new CryptoStream(Fs, des.CreateDecryptor(), CryptoStreamMode.Read);

					Reader = new BinaryReader(cryptoStream);

				} else if (Util.instance.ExistsFileData ("RealSaveData.Data")) {
					// Before the cache-path file is decrypted, it is copied into
					// persistentDataPath as RealSaveData_Back.Data.
					Util.instance.CopyFileEx (Application.temporaryCachePath + "/RealSaveData.Data", Application.persistentDataPath + "/RealSaveData_Back.Data");

					Fs = new FileStream(Application.temporaryCachePath + "/RealSaveData.Data", FileMode.Open);

					DESCryptoServiceProvider des = new DESCryptoServiceProvider();
					des.Key = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKey);
					des.IV = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKey);
					cryptoStream = new CryptoStream(Fs, des.CreateDecryptor(), CryptoStreamMode.Read);

					Reader = new BinaryReader(cryptoStream);

				} else if (Util.instance.ExistsFileData ("SaveData.Data")) {
					// The SaveData.Data fallback writes its copy to the same
					// RealSaveData_Back.Data target as the branch above.
					Util.instance.CopyFileEx (Application.temporaryCachePath + "/SaveData.Data", Application.persistentDataPath + "/RealSaveData_Back.Data");

					Fs = new FileStream(Application.temporaryCachePath + "/SaveData.Data", FileMode.Open);

					DESCryptoServiceProvider des = new DESCryptoServiceProvider();
					des.Key = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKey);
					des.IV = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKey);
					cryptoStream = new CryptoStream(Fs, des.CreateDecryptor(), CryptoStreamMode.Read);

					Reader = new BinaryReader(cryptoStream);
				}

				// No candidate file was found, so there is nothing to read and the fields keep
				// their current values.
				if(Fs == null)
				{
					LoadDataFileCompleteFlag = true;
					return;
				}

			} catch(System.Exception e) {

                // A failure while opening or setting up decryption ends the load here, so
                // ReadSaveData is never called.
                LoadDataFileCompleteFlag = true;
                Debug.Log ("telviNo " + e.Message + " : Create file was fail");

				return;
			}

			try {

				// The decrypted stream is parsed field by field. A wrong key or a truncated file
				// shows up as an exception somewhere inside this call.
				ReadSaveData(Reader);


			} catch(System.Exception e) {
                // Fields assigned before the failing read keep their new values, so a partial read
                // can leave the state mixed.
                LoadDataFileCompleteFlag = true;
                Debug.Log (e.Message + " : End");
				return;

			} finally {

				// Wrappers are closed from the outermost in: reader, then crypto stream, then
				// file.
				if(Reader != null) Reader.Close();
				if(cryptoStream != null) cryptoStream.Close();
				if(Fs != null) Fs.Close();

				LoadDataFileCompleteFlag = true;

                // The finally block runs after both success and the catch above, so a logged-in
                // player gets a new game save request and ShadowSaveFlag set either way.
                if (SocialManager.instance.m_bLoginFlag)
                {
					SocialManager.instance.ActionNewGameSaveRequest ();
                    SocialManager.instance.ShadowSaveFlag = true;


                }

			}


		}
	}


	// The fields of a local save, in the order SaveDataFile writes them.
	void ReadSaveData(BinaryReader Reader)
	{
		// default save vars
		int nSaveVersion = Reader.ReadInt32();
		m_bFirstPlayFlag = Reader.ReadBoolean();

		// Gold and accumulated gold are stored as Int64. The other counters are Int32, so the byte
		// width of each read must match the writer.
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

		// Derived rather than read: the wave is divided by 1000 and rounded up, so wave 2500 gives
		// 3, wave 1000 gives 1 and wave 0 gives 0.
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

		// A count is followed by one Int32 per equipment type, with loop index i cast to
		// EquipmentType as the key. For example, a count of 3 fills the keys for enum values 0, 1
		// and 2.
		int nEquipStorageDictionary = Reader.ReadInt32();
		for(int i = 0; i < nEquipStorageDictionary; ++i)
		{
			m_vEquipStorage[(DefineEnum.EquipmentType)i] = Reader.ReadInt32();
		}

		// Achievement
		m_nAchievementCompleteCount = Reader.ReadInt32();
		// Each achievement record is Int32 index, Int32 order, Int64 current count, Int64 max
		// count and Boolean completion, which is 25 bytes. The record is always read in full, even
		// when no entry matches.
		int nAchievementDataCount = Reader.ReadInt32();
		int Index;
		int Order;
		long RewardConditionCount;
		long RewardConditionCountMax;
		bool CompleteFlag;
		for(int i = 0; i < nAchievementDataCount; ++i)
		{
			Index = Reader.ReadInt32();
			Order = Reader.ReadInt32();
			RewardConditionCount = Reader.ReadInt64();
			RewardConditionCountMax = Reader.ReadInt64();
			CompleteFlag = Reader.ReadBoolean();

			// Every entry keyed by j is scanned, and each non-null entry whose nIndex equals the
			// record's Index is overwritten. The match only happens when Index is also below the
			// entry count, so for example Index 7 with 5 entries updates nothing.
			for(int j = 0; j < m_vAchievementData.Count; ++j)
			{
				if(m_vAchievementData.Count > Index &&
				   m_vAchievementData[(DefineEnum.AchievementConditionType)j] != null && m_vAchievementData[(DefineEnum.AchievementConditionType)j].nIndex == Index)
				{
					m_vAchievementData[(DefineEnum.AchievementConditionType)j].nOrder = Order;
					m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCount = RewardConditionCount;
					m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCountMax = RewardConditionCountMax;
					m_vAchievementData[(DefineEnum.AchievementConditionType)j].bCompleteFlag = CompleteFlag;
				}
			}
		}

		// Storyinitialize runs before the story records are read, so the saved values are written
		// onto whatever m_vStoryData holds after that call.
		Storyinitialize();	
		int nStoryDataCount = Reader.ReadInt32();
		for(int i = 0; i < nStoryDataCount; ++i)
		{
			// Records beyond the in-memory list are read and thrown away so the stream stays
			// aligned for the sections that follow. The same pattern is used for monster death
			// counts, hero skills, hero items and play rewards.
			if(m_vStoryData.Count <= i)
			{
				Reader.ReadInt32();
				Reader.ReadInt32();
				Reader.ReadBoolean();
				Reader.ReadBoolean();
			}
			else
			{
				m_vStoryData[i].nIndex = Reader.ReadInt32();
				m_vStoryData[i].nWantedNowCount = Reader.ReadInt32();
				m_vStoryData[i].bCompleteFlag = Reader.ReadBoolean();
				m_vStoryData[i].bStoryScenePlayFlag = Reader.ReadBoolean();
			}					
		}

		int nMonsterDeathCountData = Reader.ReadInt32();
		for(int i = 0; i < nMonsterDeathCountData; ++i)
		{
			if(m_vMonsterDeathCountData.Count <= i)
			{
				Reader.ReadInt32();
			}
			else
			{
				m_vMonsterDeathCountData[i] = Reader.ReadInt32();
			}					
		}

		int nHeroSkillDataCount= Reader.ReadInt32();
		for(int i = 0; i < nHeroSkillDataCount; ++i)
		{
			if(m_vHeroSkillData.Count <= i)
			{
				Reader.ReadInt32();
				Reader.ReadBoolean();
			}
			else
			{
				m_vHeroSkillData[i].nSkillLevel = Reader.ReadInt32();
				m_vHeroSkillData[i].bSkillUnlockStateFlag = Reader.ReadBoolean();
			}					
		}

		int nHeroItemDataCount = Reader.ReadInt32();
		for(int i = 0; i < nHeroItemDataCount; ++i)
		{
			if(m_vHeroItemData.Count <= i)
			{
				Reader.ReadInt32();
			}
			else
			{
				m_vHeroItemData[i].nItemCount = Reader.ReadInt32();
			}					
		}

		int nStoreBuffDataCount = Reader.ReadInt32();
		for(int i = 0; i < nStoreBuffDataCount; ++i)
		{
			// Buff time is stored as integer milliseconds, so 1500 becomes 1.5f. This loop indexes
			// m_vStoreBuffData directly by the saved count, with no skip path.
			m_vStoreBuffData[i].fTime = Reader.ReadInt32()* 0.001f;
			m_vStoreBuffData[i].bUseFlag = Reader.ReadBoolean();
		}

		// fairy
		int nAttackerFairyInfoCount = Reader.ReadInt32();
		for(int i = 0; i < nAttackerFairyInfoCount; ++i)
		{
			// The stored Int32 is cast straight to FairyState, and the array is indexed by the
			// saved count, as is vHealerFairyInfo below.
			vAttackerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
		}					

		int nHealerFairyInfoCount = Reader.ReadInt32();
		for(int i = 0; i < nHealerFairyInfoCount; ++i)
		{
			vHealerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
		}

		int nPlayRewardDataCount = Reader.ReadInt32();
		for(int i = 0; i < nPlayRewardDataCount; ++i)
		{
			// Each play reward is one Boolean. It is consumed even when the slot is missing or
			// null, which keeps later fields in step.
			if(i >= m_vPlayRewardData.Count)
			{
				Reader.ReadBoolean();
				continue;
			}

			if(m_vPlayRewardData[i] == null)
			{
				Reader.ReadBoolean();
				continue;
			}

			m_vPlayRewardData[i].bRewardCompleteFlag = Reader.ReadBoolean();

		}
		// These three values follow the play reward list immediately and have no count prefix.
		PlayRewardTime = Reader.ReadInt32();
		nReviewPopupActiveCount = Reader.ReadInt32();
		bReviewPopupCompleteFlag = Reader.ReadBoolean();

		int nStoreBuffAddDataCount = Reader.ReadInt32();
		for(int i = 0; i < nStoreBuffAddDataCount; ++i)
		{
			m_vStoreBuffAddData[i] = Reader.ReadInt32();
			m_vStoreBuffActiveFlag[i] = Reader.ReadBoolean();
		}

		// This section has no count in the stream. It always reads HeroSkillType.MAX pairs of
		// Int32 state and Int32 wait time, so changing that enum changes the expected layout.
		for(int i = 0; i < (int)DefineEnum.HeroSkillType.MAX; ++i)
		{
			vSkillUsedInfo[i].eNowUsedState = (DefineEnum.SkillUseDataSaveState)Reader.ReadInt32();
			vSkillUsedInfo[i].nWaitTime = Reader.ReadInt32();

		}

		// Tutorial 진행사항 저장을 각각의 false 개별 저장으로 했있습니다.
		for(int i = 0; i < m_bTutorialProgress.Length; ++i)
		{
			// The tutorial flags also have no count prefix: one Boolean is read per element of
			// m_bTutorialProgress, so the array's length must match what was written.
			m_bTutorialProgress[i] = Reader.ReadBoolean();
		}
			
		// Huddle Reward
		int  nHudleRewardDataCount = Reader.ReadInt32();
		for(int i = 0; i < nHudleRewardDataCount; ++i)
		{
			vHudleRewardData[i].bCompleteFlag = Reader.ReadBoolean();
		}

		int nPackageProductInfoCount = Reader.ReadInt32();
		for(int i = 0; i < nPackageProductInfoCount; ++i)
		{
			vPackageProductData[i].bPackageBuyFlag = Reader.ReadBoolean();
		}
			
		// Google Play Achievement
		int nGPAchievementInfoCount = Reader.ReadInt32();
		for(int i = 0; i < nGPAchievementInfoCount; ++i)
		{
			vGPAchievementInfo[i].bCompleteFlag = Reader.ReadBoolean();
		}

		// The UTF8Encoding(true) instance is shared by the coupon hash and the coupon strings
		// below. Its constructor argument only affects preamble output, which GetString does not
		// use.
		int _length = 0;
		System.Text.Encoding _encoding = new System.Text.UTF8Encoding(true);
		// An optional field: a Boolean presence flag, and only when it is true, an Int32 byte
		// length followed by that many UTF-8 bytes.
		bool _isCouponDataMD5 = Reader.ReadBoolean();
		if(_isCouponDataMD5== true)
		{
			_length = Reader.ReadInt32();
			m_strCouponDataMD5 = _encoding.GetString(Reader.ReadBytes(_length));
		}
			
		// Each coupon entry is a length-prefixed UTF-8 string, added under the key i in save
		// order.
		int nCouponUseDataCount = Reader.ReadInt32();
		for(int i = 0; i < nCouponUseDataCount; ++i)
		{
			_length = Reader.ReadInt32();
			vCouponUseData.Add(i, _encoding.GetString(Reader.ReadBytes(_length)));
		}

		//Ad Save
		int nAdLimitTimeDate = Reader.ReadInt32 ();
		// Each ad limit time is stored as DateTime ticks (Int64) and rebuilt with the ticks
		// constructor, which throws if the value is outside DateTime's range.
		for (int i = 0; i < nAdLimitTimeDate; ++i) 
		{
			AdLimitTimeDate [i] = new System.DateTime (Reader.ReadInt64());
		}
	}


	/// <summary>
	/// Restores save state from cloud bytes. The type decides both the decryption and the layout:
	/// CSD goes through DecryptFile, UDSD through DES with the up-version key. Any other type
	/// leaves all state untouched and does not set LoadDataFileCompleteFlag.
	/// </summary>
	public void ReadGoogleSaveDataFile(DefineEnum.GoogleCloudDataType type, byte[] DataBytes)
	{
		if (type == DefineEnum.GoogleCloudDataType.CSD){
			// The using blocks dispose the reader and memory stream even if a read throws. An
			// exception still propagates to the caller, and in that case LoadDataFileCompleteFlag
			// is not set by this branch.
			using(MemoryStream MemStream = new MemoryStream(DecryptFile(DataBytes)))
			{
				using(BinaryReader Reader = new BinaryReader(MemStream))
				{
					// Loading a CSD payload marks the game as the paid version before any field is
					// read, so the flag stays set even if parsing fails partway.
					m_bPaidVersionFlag = true;
					// default save vars
					int nSaveVersion = Reader.ReadInt32();
					m_bFirstPlayFlag = Reader.ReadBoolean();

					m_nGold = Reader.ReadInt64();
					// This Int32 sits where the local save holds m_nMagicStone. Here it is read
					// only to advance the stream, so the current magic stone value is kept.
					Reader.ReadInt32();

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

					int nEquipStorageDictionary = Reader.ReadInt32();
					for(int i = 0; i < nEquipStorageDictionary; ++i)
					{
						m_vEquipStorage[(DefineEnum.EquipmentType)i] = Reader.ReadInt32();
					}
					
					// Achievement
					m_nAchievementCompleteCount = Reader.ReadInt32();
					int nAchievementDataCount = Reader.ReadInt32();
					int Index;
					int Order;
					long RewardConditionCount;
					long RewardConditionCountMax;
					bool CompleteFlag;
					for(int i = 0; i < nAchievementDataCount; ++i)
					{
						Index = Reader.ReadInt32();
						Order = Reader.ReadInt32();
						RewardConditionCount = Reader.ReadInt64();
						RewardConditionCountMax = Reader.ReadInt64();
						CompleteFlag = Reader.ReadBoolean();
						
						for(int j = 0; j < m_vAchievementData.Count; ++j)
						{
							if(m_vAchievementData.Count > Index &&
							   m_vAchievementData[(DefineEnum.AchievementConditionType)j] != null && m_vAchievementData[(DefineEnum.AchievementConditionType)j].nIndex == Index)
							{
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nOrder = Order;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCount = RewardConditionCount;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCountMax = RewardConditionCountMax;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].bCompleteFlag = CompleteFlag;
							}
						}
					}
					
					Storyinitialize();	
					int nStoryDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoryDataCount; ++i)
					{
						if(m_vStoryData.Count <= i)
						{
							Reader.ReadInt32();
							Reader.ReadInt32();
							Reader.ReadBoolean();
							Reader.ReadBoolean();
						}
						else
						{
							m_vStoryData[i].nIndex = Reader.ReadInt32();
							m_vStoryData[i].nWantedNowCount = Reader.ReadInt32();
							m_vStoryData[i].bCompleteFlag = Reader.ReadBoolean();
							m_vStoryData[i].bStoryScenePlayFlag = Reader.ReadBoolean();
						}					
					}
					
					int nMonsterDeathCountData = Reader.ReadInt32();
					for(int i = 0; i < nMonsterDeathCountData; ++i)
					{
						if(m_vMonsterDeathCountData.Count <= i)
						{
							Reader.ReadInt32();
						}
						else
						{
							m_vMonsterDeathCountData[i] = Reader.ReadInt32();
						}					
					}
					
					int nHeroSkillDataCount= Reader.ReadInt32();
					for(int i = 0; i < nHeroSkillDataCount; ++i)
					{
						if(m_vHeroSkillData.Count <= i)
						{
							Reader.ReadInt32();
							Reader.ReadBoolean();
						}
						else
						{
							m_vHeroSkillData[i].nSkillLevel = Reader.ReadInt32();
							m_vHeroSkillData[i].bSkillUnlockStateFlag = Reader.ReadBoolean();
						}					
					}
					
					int nHeroItemDataCount = Reader.ReadInt32();
					for(int i = 0; i < nHeroItemDataCount; ++i)
					{
						if(m_vHeroItemData.Count <= i)
						{
							Reader.ReadInt32();
						}
						else
						{
							m_vHeroItemData[i].nItemCount = Reader.ReadInt32();
						}					
					}
					
					int nStoreBuffDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoreBuffDataCount; ++i)
					{
						m_vStoreBuffData[i].fTime = Reader.ReadInt32()* 0.001f;
						m_vStoreBuffData[i].bUseFlag = Reader.ReadBoolean();
					}
					
					// fairy
					int nAttackerFairyInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nAttackerFairyInfoCount; ++i)
					{
						vAttackerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
					}					
					
					int nHealerFairyInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nHealerFairyInfoCount; ++i)
					{
						vHealerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
					}

					int nPlayRewardDataCount = Reader.ReadInt32();
					for(int i = 0; i < nPlayRewardDataCount; ++i)
					{
						if(i >= m_vPlayRewardData.Count)
						{
							Reader.ReadBoolean();
							continue;
						}
						
						if(m_vPlayRewardData[i] == null)
						{
							Reader.ReadBoolean();
							continue;
						}
						
						m_vPlayRewardData[i].bRewardCompleteFlag = Reader.ReadBoolean();
						
					}
					PlayRewardTime = Reader.ReadInt32();
					nReviewPopupActiveCount = Reader.ReadInt32();
					bReviewPopupCompleteFlag = Reader.ReadBoolean();
					
					int nStoreBuffAddDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoreBuffAddDataCount; ++i)
					{
						m_vStoreBuffAddData[i] = Reader.ReadInt32();
						m_vStoreBuffActiveFlag[i] = Reader.ReadBoolean();
					}
					
					for(int i = 0; i < (int)DefineEnum.HeroSkillType.MAX; ++i)
					{
						vSkillUsedInfo[i].eNowUsedState = (DefineEnum.SkillUseDataSaveState)Reader.ReadInt32();
						vSkillUsedInfo[i].nWaitTime = Reader.ReadInt32();
						
					}
					
					// Tutorial 진행사항 저장을 각각의 false 개별 저장으로 했있습니다.
					for(int i = 0; i < m_bTutorialProgress.Length; ++i)
					{
						m_bTutorialProgress[i] = Reader.ReadBoolean();
					}
					
					// Huddle Reward
					int  nHudleRewardDataCount = Reader.ReadInt32();
					for(int i = 0; i < nHudleRewardDataCount; ++i)
					{
						vHudleRewardData[i].bCompleteFlag = Reader.ReadBoolean();
					}
					
					int nPackageProductInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nPackageProductInfoCount; ++i)
					{
						vPackageProductData[i].bPackageBuyFlag = Reader.ReadBoolean();
					}
					
					// Google Play Achievement
					int nGPAchievementInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nGPAchievementInfoCount; ++i)
					{
						vGPAchievementInfo[i].bCompleteFlag = Reader.ReadBoolean();
					}

					// In the CSD layout the ad time block comes before the coupon data. Its Int64
					// tick values are consumed and discarded, so AdLimitTimeDate keeps its current
					// contents.
					int nAdUnitTimeDateCount = Reader.ReadInt32();
					for(int i = 0; i < nAdUnitTimeDateCount; ++i)
					{
						Reader.ReadInt64();
					}

					// Only the coupon presence flag is read here; the CSD branch reads no coupon
					// string or coupon list.
					bool _isCouponDataMD5 = Reader.ReadBoolean();
					// For CSD, the completion flag is raised only after every field above was read
					// without an exception.
					LoadDataFileCompleteFlag = true;
				}
			}
		}
		else if ( type == DefineEnum.GoogleCloudDataType.UDSD){
			// UDSD
			BinaryReader Reader = null;
			// The UDSD branch follows the same order as ReadSaveData but reads from memory,
			// decrypting with the same key as RealSaveData.Data in persistentDataPath.
			CryptoStream cryptoStream = null;
			Stream Mem;
			try {
				// Setup failures, such as a key of the wrong length, are caught below and return
				// without logging or setting LoadDataFileCompleteFlag.
				Mem = new MemoryStream(DataBytes);
					DESCryptoServiceProvider des = new DESCryptoServiceProvider();
					des.Key = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion);
					des.IV = Encoding.ASCII.GetBytes(m_sFileDataEncryptionKeyUpVerion);
					cryptoStream = new CryptoStream(Mem, des.CreateDecryptor(), CryptoStreamMode.Read);
					
					Reader = new BinaryReader(cryptoStream);
				
				
				
			} catch(System.Exception) {
				
				return;
			}
			
			try {

					// default save vars
					int nSaveVersion = Reader.ReadInt32();
					m_bFirstPlayFlag = Reader.ReadBoolean();
				
					m_nGold = Reader.ReadInt64();
					// As in the CSD branch, the magic stone slot is consumed without changing the
					// current value.
					Reader.ReadInt32();
				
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
				
					int nEquipStorageDictionary = Reader.ReadInt32();
					for(int i = 0; i < nEquipStorageDictionary; ++i)
					{
						m_vEquipStorage[(DefineEnum.EquipmentType)i] = Reader.ReadInt32();
					}
				
					// Achievement
					m_nAchievementCompleteCount = Reader.ReadInt32();
					int nAchievementDataCount = Reader.ReadInt32();
					int Index;
					int Order;
					long RewardConditionCount;
					long RewardConditionCountMax;
					bool CompleteFlag;
					for(int i = 0; i < nAchievementDataCount; ++i)
					{
						Index = Reader.ReadInt32();
						Order = Reader.ReadInt32();
						RewardConditionCount = Reader.ReadInt64();
						RewardConditionCountMax = Reader.ReadInt64();
						CompleteFlag = Reader.ReadBoolean();
					
						for(int j = 0; j < m_vAchievementData.Count; ++j)
						{
							if(m_vAchievementData.Count > Index &&
							   m_vAchievementData[(DefineEnum.AchievementConditionType)j] != null && m_vAchievementData[(DefineEnum.AchievementConditionType)j].nIndex == Index)
							{
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nOrder = Order;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCount = RewardConditionCount;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].nRewardConditionCountMax = RewardConditionCountMax;
								m_vAchievementData[(DefineEnum.AchievementConditionType)j].bCompleteFlag = CompleteFlag;
							}
						}
					}
				
					Storyinitialize();	
					int nStoryDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoryDataCount; ++i)
					{
						if(m_vStoryData.Count <= i)
						{
							Reader.ReadInt32();
							Reader.ReadInt32();
							Reader.ReadBoolean();
							Reader.ReadBoolean();
						}
						else
						{
							m_vStoryData[i].nIndex = Reader.ReadInt32();
							m_vStoryData[i].nWantedNowCount = Reader.ReadInt32();
							m_vStoryData[i].bCompleteFlag = Reader.ReadBoolean();
							m_vStoryData[i].bStoryScenePlayFlag = Reader.ReadBoolean();
						}					
					}
				
					int nMonsterDeathCountData = Reader.ReadInt32();
					for(int i = 0; i < nMonsterDeathCountData; ++i)
					{
						if(m_vMonsterDeathCountData.Count <= i)
						{
							Reader.ReadInt32();
						}
						else
						{
							m_vMonsterDeathCountData[i] = Reader.ReadInt32();
						}					
					}
				
					int nHeroSkillDataCount= Reader.ReadInt32();
					for(int i = 0; i < nHeroSkillDataCount; ++i)
					{
						if(m_vHeroSkillData.Count <= i)
						{
							Reader.ReadInt32();
							Reader.ReadBoolean();
						}
						else
						{
							m_vHeroSkillData[i].nSkillLevel = Reader.ReadInt32();
							m_vHeroSkillData[i].bSkillUnlockStateFlag = Reader.ReadBoolean();
						}					
					}
				
					int nHeroItemDataCount = Reader.ReadInt32();
					for(int i = 0; i < nHeroItemDataCount; ++i)
					{
						if(m_vHeroItemData.Count <= i)
						{
							Reader.ReadInt32();
						}
						else
						{
							m_vHeroItemData[i].nItemCount = Reader.ReadInt32();
						}					
					}
				
					int nStoreBuffDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoreBuffDataCount; ++i)
					{
						m_vStoreBuffData[i].fTime = Reader.ReadInt32()* 0.001f;
						m_vStoreBuffData[i].bUseFlag = Reader.ReadBoolean();
					}
				
					// fairy
					int nAttackerFairyInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nAttackerFairyInfoCount; ++i)
					{
						vAttackerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
					}
				
					int nHealerFairyInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nHealerFairyInfoCount; ++i)
					{
						vHealerFairyInfo[i].ePurchaseState = (DefineEnum.FairyState)Reader.ReadInt32();
					}
				
					int nPlayRewardDataCount = Reader.ReadInt32();
					for(int i = 0; i < nPlayRewardDataCount; ++i)
					{
						if(i >= m_vPlayRewardData.Count)
						{
							Reader.ReadBoolean();
							continue;
						}
					
						if(m_vPlayRewardData[i] == null)
						{
							Reader.ReadBoolean();
							continue;
						}
					
						m_vPlayRewardData[i].bRewardCompleteFlag = Reader.ReadBoolean();
					
					}
					PlayRewardTime = Reader.ReadInt32();
					nReviewPopupActiveCount = Reader.ReadInt32();
					bReviewPopupCompleteFlag = Reader.ReadBoolean();
				
					int nStoreBuffAddDataCount = Reader.ReadInt32();
					for(int i = 0; i < nStoreBuffAddDataCount; ++i)
					{
						m_vStoreBuffAddData[i] = Reader.ReadInt32();
						m_vStoreBuffActiveFlag[i] = Reader.ReadBoolean();
					}
				
					for(int i = 0; i < (int)DefineEnum.HeroSkillType.MAX; ++i)
					{
						vSkillUsedInfo[i].eNowUsedState = (DefineEnum.SkillUseDataSaveState)Reader.ReadInt32();
						vSkillUsedInfo[i].nWaitTime = Reader.ReadInt32();
					
					}
				
					// Tutorial 진행사항 저장을 각각의 false 개별 저장으로 했있습니다.
					for(int i = 0; i < m_bTutorialProgress.Length; ++i)
					{
						m_bTutorialProgress[i] = Reader.ReadBoolean();
					}
				
					// Huddle Reward
					int  nHudleRewardDataCount = Reader.ReadInt32();
					for(int i = 0; i < nHudleRewardDataCount; ++i)
					{
						vHudleRewardData[i].bCompleteFlag = Reader.ReadBoolean();
					}
				
					int nPackageProductInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nPackageProductInfoCount; ++i)
					{
						vPackageProductData[i].bPackageBuyFlag = Reader.ReadBoolean();
					}
				
					// Google Play Achievement
					int nGPAchievementInfoCount = Reader.ReadInt32();
					for(int i = 0; i < nGPAchievementInfoCount; ++i)
					{
						vGPAchievementInfo[i].bCompleteFlag = Reader.ReadBoolean();
					}
				
					int _length = 0;
					System.Text.Encoding _encoding = new System.Text.UTF8Encoding(true);
					bool _isCouponDataMD5 = Reader.ReadBoolean();
					if(_isCouponDataMD5== true)
					{
						_length = Reader.ReadInt32();
						m_strCouponDataMD5 = _encoding.GetString(Reader.ReadBytes(_length));
					}

					int nCouponUseDataCount = Reader.ReadInt32();
					for(int i = 0; i < nCouponUseDataCount; ++i)
					{
						_length = Reader.ReadInt32();
						// Unlike the local read, coupon strings are stored with the indexer, so an
						// existing entry at key i is replaced rather than added.
						vCouponUseData[i] = _encoding.GetString(Reader.ReadBytes(_length));
					}

					//Ad Save
					int nAdLimitTimeDate = Reader.ReadInt32 ();
					for (int i = 0; i < nAdLimitTimeDate; ++i) 
					{
						AdLimitTimeDate [i] = new System.DateTime (Reader.ReadInt64());
					}
				
				
				
			} catch(System.Exception e) {
				
				// Read failures are logged, and any fields already assigned keep their new values.
				// The finally below still runs.
				Debug.Log (e.Message + " : Create file was fail");
				
				return;
				
			} finally {
				
				if(Reader != null) Reader.Close();
				if(cryptoStream != null) cryptoStream.Close();
				if(Mem != null) Mem.Close();
				
				// UDSD sets the completion flag whether parsing succeeded or not, but it makes no
				// social save request, unlike ReadDataFile.
				LoadDataFileCompleteFlag = true;
				
			}
		}

		
	}


	//========================================================================================
	/// </summary>
	/// === Game Data ===
	/// </summary>
	/// 
	public void ReadHeroData()
	{
		// The Data/Hero resource is a binary table, not text: an Int32 row count followed by
		// twelve Int32 values per row. If the resource is missing, the as-cast yields null and
		// reading CSV.bytes throws.
		TextAsset CSV = Resources.Load("Data/Hero") as TextAsset;
		
		System.IO.MemoryStream Mem = new System.IO.MemoryStream(CSV.bytes);
		System.IO.BinaryReader Reader = new System.IO.BinaryReader(Mem);
		
		// The first Int32 gives the number of rows. A stream shorter than that count times 48
		// bytes ends in an EndOfStreamException.
		int Count = Reader.ReadInt32();

		for(int i = 0; i < Count; ++i)
		{
			DefineStruct.HeroStat data = new DefineStruct.HeroStat();
			data.nIndex = Reader.ReadInt32();			// 번호
			data.nLevel = Reader.ReadInt32();			// 여겨갈 레벨
			data.nAtt = Reader.ReadInt32();				// 상승 공격력
			data.nSwordEnergyAtt = Reader.ReadInt32();	// 소드 에너지 상승 량
			// Fractional stats are stored as thousandths and scaled by 0.001 as they are read. The
			// same applies to cooldown and critical power.
			data.fAttSpeed	= Reader.ReadInt32() * 0.001f;		// 공격 속도 (5.015 -> 5.015f)
			data.fCoolTime	= Reader.ReadInt32() * 0.001f;		// 소드 에너지 쿨타임 (5.015 -> 5.015f)
			data.nHp = Reader.ReadInt32();				// 기본 체력
			data.nDef = Reader.ReadInt32();				// 기본 방어력
			data.nCtPower = Reader.ReadInt32() * 0.001f;		// 치명타 데미지 (5.015 -> 5.015f)
			data.nCtPercent = Reader.ReadInt32();		// 치명타 확률
			data.nDex = Reader.ReadInt32();				// 기본 명중률
			data.nHeal = Reader.ReadInt32();			// 기본 회복량

			// Rows are appended, so calling this method twice leaves vHeroStat with every row
			// duplicated.
			vHeroStat.Add(data);
		}

		// Closing the BinaryReader also closes the MemoryStream it wraps.
		Reader.Close ();
	}

	public void ReadCharacterUpgradeData()
	{
		// Data/Hero_Upgrade uses the same count-then-rows format, with seven Int32 values per row
		// (an index plus six upgrade values).
		TextAsset CSV = Resources.Load("Data/Hero_Upgrade") as TextAsset;
		
		System.IO.MemoryStream Mem = new System.IO.MemoryStream(CSV.bytes);
		System.IO.BinaryReader Reader = new System.IO.BinaryReader(Mem);
		
		// An empty table (count 0) reads nothing further and leaves vCharacterUpgradeData
		// unchanged.
		int Count = Reader.ReadInt32();
		for(int i = 0; i < Count; ++i)
		{
			DefineStruct.CharacterUpgradeGold data = new DefineStruct.CharacterUpgradeGold();
			data.nIndex = Reader.ReadInt32();
			data.nAttValue = Reader.ReadInt32();
			data.nSwordValue = Reader.ReadInt32();
			data.nHpValue = Reader.ReadInt32();
			data.nDefValue = Reader.ReadInt32();
			data.nCtPowerValue = Reader.ReadInt32();
			data.nHealValue = Reader.ReadInt32();
			// Rows are appended in file order, so list position follows the row order of the
			// resource, not the nIndex value.
			vCharacterUpgradeData.Add(data);
		}
		Reader.Close ();
	}
}

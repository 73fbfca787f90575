/*
 * Loads three binary tables from Resources into DataManager state: fairy definitions split into
 * attacker and healer lists, play-time rewards, and localized text passed to TextManager. Each
 * table starts with an Int32 record count followed by records whose fields are read in a fixed
 * order. Strings are stored as an Int16 byte length followed by that many UTF-8 bytes. The reads
 * must match the file layout exactly, because one skipped or extra read shifts every field after
 * it.
 */
using UnityEngine;
using System.IO;
using System.Text;
using DefineEnum;
using HDText;

using DefineStruct;

public partial class DataManager : MonoBehaviour
{

	public delegate void SuperAttackSkillDelegate();
	public delegate void AchievementTitleDelegate();
	public delegate void WaveButtonDelegate();
	public delegate void SkillButtonDelegate();




	public void ReadFairyData()
	{
		TextAsset DataAsset = (TextAsset)Resources.Load("Data/Fairy");  
		BinaryReader READER = new BinaryReader(new MemoryStream(DataAsset.bytes));

		// The record count comes from the header; if it is zero, the loop is skipped and no
		// fairies are added.
		int count = READER.ReadInt32();

		// 바이너리 스트링을 읽을 인코딩
		UTF8Encoding STRENCODER = new UTF8Encoding(true);

		System.Int16 nStringLength = 0;
		for (int i = 0; i < count; ++i)
		{
			FairyInfo info = new FairyInfo();
			info.nIndex = READER.ReadInt32();		
			info.nFairyType = (DefineEnum.FairyType)READER.ReadInt32(); // 요정 타입
			info.nFairyIndex = READER.ReadInt32();		
			info.nFairySkillType = READER.ReadInt32(); 


			// The length prefix is a signed 16-bit value, so one string can hold at most 32767
			// bytes.
			nStringLength = READER.ReadInt16();
			info.strName = STRENCODER.GetString(READER.ReadBytes(nStringLength));

			nStringLength = READER.ReadInt16();
			info.strSkillComment = STRENCODER.GetString(READER.ReadBytes(nStringLength));

			info.nFairyPrice = READER.ReadInt32();


			// Only records with nFairyIndex 0 are set to the Use state here; every other record
			// keeps whatever state a new FairyInfo starts with.
			if(info.nFairyIndex == 0)
			{
				info.ePurchaseState = FairyState.Use;
			}


			// Any fairy type other than Attaker, including unknown values cast from the file, goes
			// into the healer list.
			if(info.nFairyType == FairyType.Attaker)
				vAttackerFairyInfo.Add(info);
			else
				vHealerFairyInfo.Add(info);

		}

		READER.Close();
	}

	public void ReadPlayRewardData()
	{
		TextAsset DataAsset = (TextAsset)Resources.Load("Data/PlayReward");  
		BinaryReader READER = new BinaryReader(new MemoryStream(DataAsset.bytes));

		int count = READER.ReadInt32();

		for (int i = 0; i < count; ++i)
		{
			DefineStruct.PlayRewardData Data = new DefineStruct.PlayRewardData();
			// These four Int32 reads give each reward record a size of 16 bytes.
			Data.nIndex = READER.ReadInt32 ();
			Data.nPlayTime = READER.ReadInt32 ();
			Data.eRewardType = (DefineEnum.PlayRewardType)READER.ReadInt32 ();
			Data.nRewardCount = READER.ReadInt32 ();

			m_vPlayRewardData.Add (Data);
		}

		READER.Close();
	}

	public void ReadTextData()
	{
		// Resetting first means text already held by TextManager is not mixed with entries from
		// this load.
		TextManager.instance.Reset ();

		TextAsset DataAsset = (TextAsset)Resources.Load("Data/Text");  
		BinaryReader READER = new BinaryReader(new MemoryStream(DataAsset.bytes));

		int count = READER.ReadInt32();

		// 바이너리 스트링을 읽을 인코딩
		UTF8Encoding STRENCODER = new UTF8Encoding(true);

		System.Int16 nStringLength = 0;
		for (int i = 0; i < count; ++i)
		{
			int nIndex = READER.ReadInt32 ();

			// This first string is the key, and the same key is registered for all seven
			// languages.
			nStringLength = READER.ReadInt16();
			string strText = STRENCODER.GetString(READER.ReadBytes(nStringLength));


			string strKRText = "", strUSText = "", strESText = "", strJPText = "", strFRText = "", strCNText = "", strTWText = "";

			// 한국어 
			nStringLength = READER.ReadInt16();
			strKRText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.KR, strText, strKRText);

			// 영어
			nStringLength = READER.ReadInt16();
			strUSText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.US, strText, strUSText);

			// 스페인어
			nStringLength = READER.ReadInt16();
			strESText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.ES, strText, strESText);

			// 일본어
			nStringLength = READER.ReadInt16();
			strJPText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.JP, strText, strJPText);

			// 프랑스어
			nStringLength = READER.ReadInt16();
			strFRText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.FR, strText, strFRText);

			// 중국어 간체
			nStringLength = READER.ReadInt16();
			strCNText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.CN, strText, strCNText);

			// 중국어 번체
			nStringLength = READER.ReadInt16();
			strTWText = STRENCODER.GetString(READER.ReadBytes(nStringLength));
			TextManager.instance.AddText (HDCountryCode.TW, strText, strTWText);
		}

		READER.Close();

		// LoadText runs only after every language entry for every key has been added.
		TextManager.instance.LoadText ();
	}
}

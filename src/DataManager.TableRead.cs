/*
 * Fills the DataManager's game tables: most methods load a binary TextAsset from Resources/Data
 * and append one struct or object per record to a list, while ReadHudleData and ReadPackageData
 * build their rows from literals and then group consecutive rows by index. Every binary table
 * starts with an Int32 record count. The records that follow are read strictly in file order as
 * little-endian Int32 values, Int16-length-prefixed UTF-8 strings, and fixed-point Int32 values
 * scaled by 0.001. Several loaders also seed companion state such as death counters, achievement
 * progress, per-skill data and skill level caps. Nothing is cleared first, so calling a loader
 * twice appends its rows again.
 */
using UnityEngine;
using System.Collections.Generic;
using DefineEnum;
using DefineStruct;
using System.IO;
using System.Text;



public partial class DataManager : MonoBehaviour {



    //몬스터 데이터 로드.
    public void ReadMonsterData()
    {

        // Resources.Load returns null when no asset exists at this path, and the as-cast yields
        // null for an asset that is not a TextAsset; either way binAsset.bytes below throws
        // NullReferenceException. The same holds for every file-based loader in this file.
        TextAsset binAsset = Resources.Load("Data/Monster") as TextAsset;

        // The reader walks the bytes sequentially with no field tags, so each Read call below must
        // match the exporter's column order and width exactly; one missing or extra read shifts
        // every later field and every later record.
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        // Record count header; a count of 0 leaves vMonsterStat and the death-count table
        // untouched.
        int DataCount = reader.ReadInt32();

        // The true argument only controls emitting a byte order mark when encoding text; GetString
        // below just decodes the raw bytes it is given.
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        // DataCount is used as is; if it is larger than the number of records actually present, a
        // read past the end of the stream throws EndOfStreamException.
        for(int i=0; i< DataCount;i++)
        {
            MonsterStat temp = new MonsterStat();

            temp.nIndex         = reader.ReadInt32();
            temp.eType          = (MonsterType)reader.ReadInt32();
            temp.nAtt           = reader.ReadInt32();
            // Fixed-point column: the file stores thousandths as an integer, so 1500 becomes 1.5f
            // and 250 becomes 0.25f. The same 0.001 scaling applies to every float field read in
            // this file.
            temp.fAttSpeed      = (float)reader.ReadInt32() * 0.001f;
            temp.fCoolTime      = (float)reader.ReadInt32() * 0.001f;
            temp.nHp            = reader.ReadInt32();
            temp.nDef           = reader.ReadInt32();
            temp.nCtp           = reader.ReadInt32();
            temp.nCt            = reader.ReadInt32();
            temp.nDex           = reader.ReadInt32();
            temp.nMove          = (float)reader.ReadInt32() * 0.001f;
            // No explicit float cast is needed here, because int times 0.001f is already computed
            // in float and gives the same result as the lines above.
            temp.nMoveAniSpeed  = reader.ReadInt32() * 0.001f;

            temp.nDropItemIndex = reader.ReadInt32();
            temp.nDropItemCount = reader.ReadInt32();
            temp.nDropItemPercent = reader.ReadInt32();
            temp.nGoldMin       = reader.ReadInt32();
            temp.nGoldMax       = reader.ReadInt32();
            temp.nShowMin       = reader.ReadInt32();
            temp.nShowMax       = reader.ReadInt32();

            temp.fMonsterScale  = (float)reader.ReadInt32() * 0.001f;

            // Strings are stored as an Int16 byte count followed by that many UTF-8 bytes, e.g.
            // the bytes 03 00 followed by three ASCII bytes decode to a 3-character string. A
            // length of 0 gives an empty string, and a negative length makes ReadBytes throw.
            nStringLength       = (int)reader.ReadInt16();
            temp.strMonsterName = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strPrefabName  = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strPrefabSkinName = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strMissilePrefabName = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strComment     = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strMonsterMent = encoding.GetString(reader.ReadBytes(nStringLength) );

            nStringLength       = (int)reader.ReadInt16();
            temp.strHeroMent    = encoding.GetString(reader.ReadBytes(nStringLength) );

            // Three more fixed-point multipliers follow the text columns, e.g. a stored 1200 gives
            // 1.2f.
            temp.AttRevisionValue   = (float)reader.ReadInt32() * 0.001f;
            temp.HpRevisionValue    = (float)reader.ReadInt32() * 0.001f;
            temp.GoldRevisionValue  = (float)reader.ReadInt32() * 0.001f;

            // Monsters land in vMonsterStat in file order, so a monster's list position is i,
            // which need not equal its nIndex.
            vMonsterStat.Add(temp);

            // Seeds a zero death count keyed by row position i, not by nIndex, so lookups in this
            // table must use the same position as vMonsterStat.
            m_vMonsterDeathCountData.Add(i, 0);
        }

        // Closing the BinaryReader also closes the MemoryStream it wraps.
        reader.Close();

    }


    //웨이브 데이터 로드.
    public void ReadWaveData()
    {

        TextAsset binAsset = Resources.Load("Data/Wave") as TextAsset;

        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        // Wave records have no strings, so each one is a fixed 20 bytes: five Int32 fields.
        int DataCount = reader.ReadInt32();


        for (int i = 0; i < DataCount; i++)
        {
            WaveData temp = new WaveData();

            temp.nIndex = reader.ReadInt32();

            temp.nWave              = reader.ReadInt32();
            temp.nMonsterIndex      = reader.ReadInt32();
            // The enum cast accepts any integer, including values with no named MonsterStrongType
            // member, so such values are stored as they are.
            temp.eStrongType        = (MonsterStrongType)reader.ReadInt32();
            // Creation time is stored in thousandths, e.g. 2500 becomes 2.5f.
            temp.fCreateTime        = reader.ReadInt32() * 0.001f;

            vWaveData.Add(temp);
        }

        reader.Close();
    }


    //팁 텍스트 데이터 로드.
    public void ReadTipData()
    {

        TextAsset binAsset = Resources.Load("Data/Tip") as TextAsset;

        System.IO.BinaryReader reader = new System.IO.BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount   = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            FairyTip temp = new FairyTip();

            // Each tip record is an index followed by a single length-prefixed text code string.
            temp.nIndex     = reader.ReadInt32();

            nStringLength   = (int)reader.ReadInt16();
            temp.strTextCode = encoding.GetString(reader.ReadBytes(nStringLength));

            vFairyTipInfo.Add(temp);
        }

        reader.Close();
    }    


    //장비 데이터 로드.
    public void ReadEquipmentData()
    {

        TextAsset binAsset = Resources.Load("Data/Equipment") as TextAsset;

        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            EquipmentData temp = new EquipmentData();

            temp.nIndex         = reader.ReadInt32();
            temp.nType          = reader.ReadInt32();
            temp.nTypeIndex     = reader.ReadInt32();
            temp.nGrade         = reader.ReadInt32();
            temp.nAbilityValue  = reader.ReadInt32();

            nStringLength       = (int)reader.ReadInt16();
            // nImageIndex is read as a length-prefixed string and sits between nAbilityValue and
            // nMaterialsIndex in the record, so these reads must stay in this order.
            temp.nImageIndex    = encoding.GetString(reader.ReadBytes(nStringLength));

            temp.nMaterialsIndex            = reader.ReadInt32();
            temp.nMaterialNeedCount         = reader.ReadInt32();
            temp.nStrengthStep              = reader.ReadInt32();

            nStringLength = (int)reader.ReadInt16();
            // The name is the last column of an equipment record; the next record's nIndex follows
            // immediately after these bytes.
            temp.strName = encoding.GetString(reader.ReadBytes(nStringLength));

            vEquipmentData.Add(temp);
        }

        reader.Close();
    }

    //허들 보상
    public void ReadHudleData()
    {
        // One HRewardData instance is filled and appended six times, each time with nIndex 100 and
        // a different reward type and amount.
        HudleRewardInfo HRewardData;
        HRewardData = new HudleRewardInfo();

        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.Gold;
        HRewardData.eRewardValue    = 2000000;
        vHudleRewardInfo.Add(HRewardData);

        // Only eRewardType and eRewardValue change between blocks; nIndex stays 100 for all six
        // rows.
        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.WeaponMaterial;
        HRewardData.eRewardValue    = 30;
        vHudleRewardInfo.Add(HRewardData);

        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.ArmorMaterial;
        HRewardData.eRewardValue    = 30;
        vHudleRewardInfo.Add(HRewardData);

        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.ShieldMaterial;
        HRewardData.eRewardValue    = 30;
        vHudleRewardInfo.Add(HRewardData);

        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.HelmetMaterial;
        HRewardData.eRewardValue    = 30;
        vHudleRewardInfo.Add(HRewardData);

        HRewardData.nIndex          = 100;
        HRewardData.eRewardType     = HudleRewardType.MagicStone;
        HRewardData.eRewardValue    = 10;
        vHudleRewardInfo.Add(HRewardData);


        // Grouping pass: consecutive entries with the same nIndex are collected in vTemp, and when
        // the index changes the collected run becomes one HudleRewardData keyed by that run's
        // index. Only adjacent runs merge, so an index that reappears later in the list opens a
        // second group.
        int nGroupIndex = 0;
        List<HudleRewardInfo> vTemp = new List<HudleRewardInfo>();

        for( int i=0;i < vHudleRewardInfo.Count;i++ )
        {
            // The first entry never closes a group. This keeps the starting nGroupIndex of 0 from
            // flushing an empty group, or splitting off one whose first index is not 0.
            if ( i == 0 )
            {
            }
            else
            {
                // With the rows set above, every entry has nIndex 100: i=0 seeds vTemp and sets
                // nGroupIndex to 100, i=1 to 5 match and are appended, and this branch never runs,
                // so all six rewards reach the flush after the loop.
                if (vHudleRewardInfo[i].nIndex != nGroupIndex )
                {
                    HudleRewardData Data = new HudleRewardData();
                    Data.nWaveIndex         = nGroupIndex;
                    Data.bCompleteFlag      = false;
                    Data.RewardInfo         = new List<HudleRewardInfo>();

                    // The finished run is copied entry by entry into a fresh list because vTemp is
                    // cleared and refilled right after.
                    for (int j = 0; j < vTemp.Count; j++)
                    {
                        Data.RewardInfo.Add(vTemp[j]);
                    }

                    vHudleRewardData.Add(Data);

                    vTemp.Clear();
                    // The entry that broke the run starts the next one; continue skips the shared
                    // append below so that entry is not added twice.
                    vTemp.Add(vHudleRewardInfo[i]);
                    nGroupIndex = vHudleRewardInfo[i].nIndex;
                    continue;
                }
            }
            vTemp.Add(vHudleRewardInfo[i]);
            nGroupIndex = vHudleRewardInfo[i].nIndex;
        }

        // The last run is never closed inside the loop, so it is flushed here; the check skips it
        // only when vHudleRewardInfo is empty. On a first call this yields one group with
        // nWaveIndex 100 holding six rewards, while a second call regroups the earlier rows as
        // well because neither list is cleared.
        if (vTemp.Count != 0)
        {
            HudleRewardData Data = new HudleRewardData();
            Data.nWaveIndex = nGroupIndex;
            Data.bCompleteFlag = false;
            Data.RewardInfo = new List<HudleRewardInfo>();
            // The last group takes vTemp itself rather than a copy, replacing the list created on
            // the previous line; this works because vTemp is not used again.
            Data.RewardInfo = vTemp;
            vHudleRewardData.Add(Data);
        }
    }

    /// <summary>
    /// Linear scan that returns a new list of every story step whose nScenarioIndex equals index,
    /// in load order. An unmatched index returns an empty list, never null, and the result only
    /// reflects what ReadStoryStepData has loaded.
    /// </summary>
    public List<StoryStepData> GetStorySetpData(int index)
    {
        List<StoryStepData> DataClass = new List<StoryStepData>();
        for (int i = 0; i < m_vStoryStepList.Count; i++)
        {
            if (m_vStoryStepList[i].nScenarioIndex == index)
            {
                DataClass.Add(m_vStoryStepList[i]);
            }
        }

        return DataClass;
    }

    public void ReadStoryStepData()
    {
        TextAsset binAsset = Resources.Load("Data/Story") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {

            StoryStepData temp = new StoryStepData();

            // The first Int32 of each story record is read and discarded; the read keeps the
            // reader aligned so nScenarioIndex gets the right bytes.
            reader.ReadInt32();
            temp.nScenarioIndex         = reader.ReadInt32();

            nStringLength               = (int)reader.ReadInt16();
            temp.strImageName           = encoding.GetString(reader.ReadBytes(nStringLength));
            temp.nPositionY             = reader.ReadInt32();

            // Steps from all scenarios share m_vStoryStepList, and GetStorySetpData splits them
            // per scenario.
            m_vStoryStepList.Add(temp);
        }

        reader.Close();

    }

    public void ReadPackageData()
    {
        // Same pattern as ReadHudleData: one PProductInfo is filled and appended for each product
        // row, and the rows are grouped afterwards by nPackageIndex.
        PackageProductInfo PProductInfo;
        PProductInfo = new PackageProductInfo();

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 30;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.GoldBuff;
        // 30 * 60 evaluates to 1800; packages 1 to 3 use 3600, 7200 and 14400 for the same product
        // type.
        PProductInfo.eProductValue          = 30 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.EquipWeapon;
        PProductInfo.eProductValue          = 330;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.EquipArmor;
        PProductInfo.eProductValue          = 330;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.EquipShield;
        PProductInfo.eProductValue          = 330;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.EquipHelmet;
        PProductInfo.eProductValue          = 330;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 0;
        PProductInfo.eProductType           = PackageProductType.CharacterLevelUp;
        // The level-up amount is read from CommonHeader at the moment this method runs, so
        // CommonHeader.GetInstance() must be usable before ReadPackageData is called; the same
        // applies to packages 1 to 3.
        PProductInfo.eProductValue          = CommonHeader.GetInstance().PackageCharacterLevelUpCount;
        vPackageProductInfo.Add(PProductInfo);




        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 50;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.GoldBuff;
        PProductInfo.eProductValue          = 60 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.EquipWeapon;
        PProductInfo.eProductValue          = 9000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.EquipArmor;
        PProductInfo.eProductValue          = 9000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.EquipShield;
        PProductInfo.eProductValue          = 9000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.EquipHelmet;
        PProductInfo.eProductValue          = 9000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 1;
        PProductInfo.eProductType           = PackageProductType.CharacterLevelUp;
        PProductInfo.eProductValue          = CommonHeader.GetInstance().PackageCharacterLevelUpCount;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 150;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.GoldBuff;
        PProductInfo.eProductValue          = 120 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.EquipWeapon;
        PProductInfo.eProductValue          = 40000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.EquipArmor;
        PProductInfo.eProductValue          = 40000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.EquipShield;
        PProductInfo.eProductValue          = 40000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.EquipHelmet;
        PProductInfo.eProductValue          = 40000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 2;
        PProductInfo.eProductType           = PackageProductType.CharacterLevelUp;
        PProductInfo.eProductValue          = CommonHeader.GetInstance().PackageCharacterLevelUpCount;
        vPackageProductInfo.Add(PProductInfo);





        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 300;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.GoldBuff;
        PProductInfo.eProductValue          = 240 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.EquipWeapon;
        PProductInfo.eProductValue          = 500000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.EquipArmor;
        PProductInfo.eProductValue          = 500000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.EquipShield;
        PProductInfo.eProductValue          = 500000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.EquipHelmet;
        PProductInfo.eProductValue          = 500000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 3;
        PProductInfo.eProductType           = PackageProductType.CharacterLevelUp;
        PProductInfo.eProductValue          = CommonHeader.GetInstance().PackageCharacterLevelUpCount;
        vPackageProductInfo.Add(PProductInfo);



        PProductInfo.nPackageIndex          = 4;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 30;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 4;
        PProductInfo.eProductType           = PackageProductType.AttackFairy;
        PProductInfo.eProductValue          = 1;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 4;
        PProductInfo.eProductType           = PackageProductType.HealFairy;
        PProductInfo.eProductValue          = 1;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 5;
        PProductInfo.eProductType           = PackageProductType.AutoFairyAttackBuff;
        // 3 * 60 * 60 evaluates to 10800 for both buff rows of package 5.
        PProductInfo.eProductValue          = 3 * 60 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 5;
        PProductInfo.eProductType           = PackageProductType.AutoFairyHealBuff;
        PProductInfo.eProductValue          = 3 * 60 * 60;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 5;
        PProductInfo.eProductType           = PackageProductType.Gold;
        PProductInfo.eProductValue          = 500000;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 6;
        PProductInfo.eProductType           = PackageProductType.AttackFairy;
        PProductInfo.eProductValue          = 5;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 6;
        PProductInfo.eProductType           = PackageProductType.HealFairy;
        PProductInfo.eProductValue          = 5;
        vPackageProductInfo.Add(PProductInfo);

        PProductInfo.nPackageIndex          = 6;
        PProductInfo.eProductType           = PackageProductType.MagicStone;
        PProductInfo.eProductValue          = 150;
        vPackageProductInfo.Add(PProductInfo);







        // Same consecutive-run grouping as ReadHudleData, keyed by nPackageIndex. The title
        // assignments below address seven groups by position, so the rows above must produce runs
        // 0 through 6 in that order.
        int nGroupIndex = 0;
        List<PackageProductInfo> vTemp = new List<PackageProductInfo>();

        for( int i=0;i < vPackageProductInfo.Count;i++ )
        {
            if ( i == 0 )
            {
            }
            else
            {
                // Only a change of index closes a group; at i == 0 nothing has been collected yet,
                // so the empty branch lets the first row open a run whatever its index.
                if (vPackageProductInfo[i].nPackageIndex != nGroupIndex )
                {
                    PackageProductData Data = new PackageProductData();
                    Data.nPackageIndex              = nGroupIndex;
                    Data.bPackageBuyFlag            = false;
                    Data.PackageProductInfo         = new List<PackageProductInfo>();

                    // The run is copied into a fresh list because vTemp is cleared and refilled on
                    // the next lines.
                    for (int j = 0; j < vTemp.Count; j++)
                    {
                        Data.PackageProductInfo.Add(vTemp[j]);
                    }

                    vPackageProductData.Add(Data);

                    vTemp.Clear();
                    vTemp.Add(vPackageProductInfo[i]);
                    nGroupIndex = vPackageProductInfo[i].nPackageIndex;
                    // continue prevents the shared append below from adding the run-breaking row a
                    // second time.
                    continue;
                }
            }
            vTemp.Add(vPackageProductInfo[i]);
            nGroupIndex = vPackageProductInfo[i].nPackageIndex;
        }

        // The last run is flushed here because no later index change closes it inside the loop.
        if (vTemp.Count != 0)
        {
            PackageProductData Data = new PackageProductData();
            Data.nPackageIndex      = nGroupIndex;
            Data.bPackageBuyFlag    = false;
            Data.PackageProductInfo = new List<PackageProductInfo>();
            // As in ReadHudleData, the final group keeps vTemp itself, which works because vTemp
            // is not used after this point.
            Data.PackageProductInfo = vTemp;
            vPackageProductData.Add(Data);
        }

        // Titles are attached by list position, which assumes vPackageProductData was empty before
        // this call and now holds at least seven groups; with fewer, these index lookups fail.
        // HDText.TextManager.instance must already be able to resolve these keys.
        vPackageProductData[0].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle1");
        vPackageProductData[1].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle2");
        vPackageProductData[2].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle3");
        vPackageProductData[3].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle4");
        vPackageProductData[4].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle5");
        vPackageProductData[5].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle6");
        // Group 6 reuses the sixth title key with the literal 2 appended, so a title text of X
        // becomes X2.
        vPackageProductData[6].strPackageTitle      = HDText.TextManager.instance.GetText("Popup_PackageTitle6") + "2";

        // string.Format substitutes the package number 1 to 4 into the {0} placeholder of the
        // shared little-title text; if that text has no placeholder, the number is simply dropped.
        vPackageProductData[0].strPackageLittleTitle = string.Format(HDText.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 1);
        vPackageProductData[1].strPackageLittleTitle = string.Format(HDText.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 2);
        vPackageProductData[2].strPackageLittleTitle = string.Format(HDText.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 3);
        vPackageProductData[3].strPackageLittleTitle = string.Format(HDText.TextManager.instance.GetText("Popup_PackageLittleTitle1"), 4);

        vPackageProductData[4].strPackageLittleTitle = HDText.TextManager.instance.GetText("Popup_PackageLittleTitle2");
        vPackageProductData[5].strPackageLittleTitle = HDText.TextManager.instance.GetText("Popup_PackageLittleTitle3");
        // Groups 5 and 6 share one little-title key.
        vPackageProductData[6].strPackageLittleTitle = HDText.TextManager.instance.GetText("Popup_PackageLittleTitle3");

        // Condition levels climb 7, 20, 40, 70 for the first four packages, and the last three all
        // get 100000.
        vPackageProductData[0].nPackageConditionLevel = 7;
        vPackageProductData[1].nPackageConditionLevel = 20;
        vPackageProductData[2].nPackageConditionLevel = 40;
        vPackageProductData[3].nPackageConditionLevel = 70;
        vPackageProductData[4].nPackageConditionLevel = 100000;
        vPackageProductData[5].nPackageConditionLevel = 100000;
        vPackageProductData[6].nPackageConditionLevel = 100000;
    }

    public void ReadGPAchievementData()
    {
        TextAsset binAsset = Resources.Load("Data/Google_Achievement") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));
        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            GPAchievementInfo temp = new GPAchievementInfo();

            temp.nIndex         = reader.ReadInt32();
            temp.eType          = (AchievementType)reader.ReadInt32();
            nStringLength       = (int)reader.ReadInt16();
            temp.strCode        = encoding.GetString(reader.ReadBytes(nStringLength));

            temp.nRewardCondition = reader.ReadInt32();

            // Each row starts as incomplete at load; no completion state is read from the file.
            temp.bCompleteFlag  = false;

            vGPAchievementInfo.Add(temp);
        }


        reader.Close();

    }



    //업적 데이터 로드.
    public void ReadAchievementData()
    {

        TextAsset binAsset = Resources.Load("Data/Achievement") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {

            // Achievement records begin with an Int32 that is skipped before nIndex; dropping this
            // read would shift every field that follows.
            reader.ReadInt32();
            AchievementInfo temp = new AchievementInfo();

            temp.nIndex         = reader.ReadInt32();
            temp.eRewardType    = (AchievementRewardType)reader.ReadInt32();
            temp.eType          = (AchievementType)reader.ReadInt32();
            temp.nOrder         = reader.ReadInt32();
            temp.nRewardCount   = reader.ReadInt32();

            nStringLength       = (int)reader.ReadInt16();
            temp.strName        = encoding.GetString(reader.ReadBytes(nStringLength));

            nStringLength       = (int)reader.ReadInt16();
            temp.strText        = encoding.GetString(reader.ReadBytes(nStringLength));

            // Only the GetTotalGold condition stores its maximum in units of 10000, so a stored 50
            // becomes 500000; a stored value above 214748 would overflow int.
            if (temp.nIndex == (int)AchievementConditionType.GetTotalGold)
            {
                temp.nRewardConditionCountMax = reader.ReadInt32() * 10000;
            }
            else
            {
                temp.nRewardConditionCountMax = reader.ReadInt32();
            }

            vAchievementInfo.Add(temp);

            // A tracked progress entry is added only when the dictionary's count equals this row's
            // nIndex, so indices must start at the current count and rise by one. For rows 0, 0,
            // 1, 2 on an empty dictionary, the first 0 is added, the second is skipped because the
            // count is now 1, and then 1 and 2 are added. After a gap such as 0 then 2, nothing
            // more is added until an index equal to the count appears.
            if (m_vAchievementData.Count == temp.nIndex)
            {
                // The tracked entry is a separate new instance with nRewardConditionCount starting
                // at 0 and the same maximum, stored under nIndex cast to AchievementConditionType.
                AchievementInfo Temp1 = new AchievementInfo();

                Temp1.nIndex = temp.nIndex;
                Temp1.eRewardType = temp.eRewardType;
                Temp1.eType = temp.eType;
                Temp1.nOrder = temp.nOrder;
                Temp1.nRewardCount = temp.nRewardCount;
                Temp1.strName = temp.strName;
                Temp1.strText = temp.strText;
                Temp1.nRewardConditionCount = 0;
                Temp1.nRewardConditionCountMax = temp.nRewardConditionCountMax;

                m_vAchievementData.Add((AchievementConditionType)Temp1.nIndex, Temp1);
            }
        }

        reader.Close();
    }



    //업적 칭호 데이터 로드.
    public void ReadAchievementTitleData()
    {
        TextAsset binAsset = Resources.Load("Data/Title") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            AchievementTitleInfo temp = new AchievementTitleInfo();

            temp.nIndex = reader.ReadInt32();
            temp.nNeedAchievementCount = reader.ReadInt32();
            nStringLength = (int)reader.ReadInt16();
            // A title record is an index, the number of achievements it needs, and one
            // length-prefixed text string.
            temp.strText = encoding.GetString(reader.ReadBytes(nStringLength));

            vAchievementTitleInfo.Add(temp);
        }

        reader.Close();
    }






    //스테이지 이동.
    public void ReadStoryData()
    {
        TextAsset binAsset = Resources.Load("Data/Map_Change") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            StoryInfo temp = new StoryInfo();
            temp.nIndex                     = reader.ReadInt32();
            // Every story record carries exactly five wanted indices, held in a fresh array
            // allocated for each record.
            temp.nWantedIndex               = new int[5];
            temp.nWantedIndex[0]            = reader.ReadInt32();
            temp.nWantedIndex[1]            = reader.ReadInt32();
            temp.nWantedIndex[2]            = reader.ReadInt32();
            temp.nWantedIndex[3]            = reader.ReadInt32();
            temp.nWantedIndex[4]            = reader.ReadInt32();
            temp.nWantedMaxCount            = reader.ReadInt32();
            temp.nBonusGold                 = reader.ReadInt32();
            temp.nScenarioIndex             = reader.ReadInt32();
            // Each story entry starts as incomplete at load; the file holds no completion state.
            temp.bCompleteFlag              = false;

            nStringLength                   = (int)reader.ReadInt16();
            temp.strTitleText               = encoding.GetString(reader.ReadBytes(nStringLength));
            nStringLength                   = (int)reader.ReadInt16();
            temp.strText                    = encoding.GetString(reader.ReadBytes(nStringLength));
            nStringLength                   = (int)reader.ReadInt16();
            temp.strQuestText               = encoding.GetString(reader.ReadBytes(nStringLength));
            nStringLength                   = (int)reader.ReadInt16();
            temp.strProgression             = encoding.GetString(reader.ReadBytes(nStringLength));

            // nPortrait follows the four strings, so it is the last column of a story record.
            temp.nPortrait                  = reader.ReadInt32();

            vStoryInfo.Add(temp);
        }

        reader.Close();
    }



    //스킬 데이터 로드.
    public void ReadSkillData()
    {

        TextAsset binAsset = Resources.Load("Data/Skill_Des") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            HeroSkillInfo temp = new HeroSkillInfo();

            temp.nSkillIndex        = reader.ReadInt32();

            nStringLength           = (int)reader.ReadInt16();
            temp.strSkillName       = encoding.GetString(reader.ReadBytes(nStringLength));

            nStringLength           = (int)reader.ReadInt16();
            temp.strSkillText       = encoding.GetString(reader.ReadBytes(nStringLength));

            nStringLength           = (int)reader.ReadInt16();
            temp.strSkillNextText   = encoding.GetString(reader.ReadBytes(nStringLength));

            // nSkillType sits between the third and fourth strings, so it must be read at exactly
            // this point.
            temp.nSkillType         = reader.ReadInt32();

            nStringLength           = (int)reader.ReadInt16();
            temp.strSkillUnlockText = encoding.GetString(reader.ReadBytes(nStringLength));

            temp.nSkillUnlockType       = reader.ReadInt32();
            temp.nSkillUnlockCondition  = reader.ReadInt32();

            vHeroSkillInfo.Add(temp);

            // A matching HeroSkillData is appended for each skill row, so m_vHeroSkillData lines
            // up position by position with vHeroSkillInfo, each entry carrying the same skill
            // index.
            HeroSkillData HSkillData = new HeroSkillData();
            HSkillData.nIndex = temp.nSkillIndex;
            m_vHeroSkillData.Add(HSkillData);
        }
    
        reader.Close();
    }

    //스킬 강화 데이터 로드.
    public void ReadSkillUpgradeData()
    {
        TextAsset binAsset = Resources.Load("Data/Skill_Upgrade") as TextAsset;
        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        for (int i = 0; i < DataCount; i++)
        {
            HeroSkillUpgradeInfo temp = new HeroSkillUpgradeInfo();

            temp.nIndex             = reader.ReadInt32();
            temp.nSkillIndex        = reader.ReadInt32();
            temp.nSkillLevel        = reader.ReadInt32();
            temp.nSkillUpCost       = reader.ReadInt32();
            // Ability is fixed-point, e.g. 1250 becomes 1.25f, while nSkillCoolTime on the next
            // line keeps the raw integer.
            temp.nSkillAbility      = reader.ReadInt32() * 0.001f;      
            temp.nSkillCoolTime     = reader.ReadInt32();

            // The last row read for a skill sets its cap, so rows (skill 2, level 1), (2, 2), (2,
            // 3) leave SkillUpgradeMax[2] at 3; this equals the highest level only when each
            // skill's rows appear in ascending level order.
            SkillUpgradeMax[temp.nSkillIndex] = temp.nSkillLevel;

            vHeroSkillUpgradeInfo.Add(temp);
        }

        reader.Close();
    }


	//드랍 아이템 데이터 로드.
    public void ReadDropItemData()
    {
        TextAsset binAsset = Resources.Load("Data/Item") as TextAsset;

        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for (int i = 0; i < DataCount; i++)
        {
            DropItemInfo temp = new DropItemInfo();

            temp.nIndex     = reader.ReadInt32();

            nStringLength   = (int)reader.ReadInt16();
            temp.strItemName = encoding.GetString(reader.ReadBytes(nStringLength));

            nStringLength   = (int)reader.ReadInt16();
            temp.strItemText = encoding.GetString(reader.ReadBytes(nStringLength));

            vDropItemInfo.Add(temp);
            // Each item row is appended to both vDropItemInfo and m_vHeroItemData, in the same
            // order.
            m_vHeroItemData.Add(temp);
        }

        reader.Close();
    }

    //캐시 상품 데이터
    public void ReadStoreCash()
    {

        TextAsset binAsset = Resources.Load("Data/Store_Cash") as TextAsset;

        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        // Cash records contain no strings: each is seven Int32 fields, two of them fixed-point
        // prices.
        int DataCount = reader.ReadInt32();


        for(int i=0; i< DataCount;i++)
        {
            StoreCashInfo temp = new StoreCashInfo();

            temp.nIndex = reader.ReadInt32(); 

            temp.nCashBase = reader.ReadInt32();

            temp.nRewardMagicStone = reader.ReadInt32();

            temp.nBonusMagicStone = reader.ReadInt32();

            // The iOS price and the US Android price are stored in thousandths, e.g. 4990 becomes
            // 4.99f to float precision, while nPriceToAndroid keeps the raw integer.
            temp.fPriceToiOS = (float)reader.ReadInt32() * 0.001f;

            temp.nPriceToAndroid = reader.ReadInt32();

            temp.fPriceToAndroidUS = (float)reader.ReadInt32() * 0.001f;

            vStoreCashInfo.Add(temp);
        }

        reader.Close();

    }


    //상점 버프 데이터.
    public void ReadStoreBuff()
    {

        TextAsset binAsset = Resources.Load("Data/Store_Buff") as TextAsset;

        BinaryReader reader = new BinaryReader(new MemoryStream(binAsset.bytes));

        int DataCount = reader.ReadInt32();

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true);

        int nStringLength;

        for(int i=0; i< DataCount;i++)
        {

            StoreBuffInfo temp = new StoreBuffInfo();
            temp.nIndex = reader.ReadInt32();

            // The enum cast passes through any integer, including values with no named BuffBuyType
            // member.
            temp.nType = (BuffBuyType)reader.ReadInt32();
            temp.nPrice = reader.ReadInt32();
            temp.nTime = reader.ReadInt32();

            nStringLength = (int)reader.ReadInt16();
            // The buff name and description are the last two columns, each an Int16 byte count
            // followed by UTF-8 bytes.
            temp.strBuffName = encoding.GetString(reader.ReadBytes(nStringLength));

            nStringLength = (int)reader.ReadInt16();
            temp.strBuffText = encoding.GetString(reader.ReadBytes(nStringLength));

            vStoreBuffInfo.Add(temp);
        }

        reader.Close();
    }



}

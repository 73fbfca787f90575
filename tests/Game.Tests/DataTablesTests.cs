/*
 * Loads the shipped data tables through DataManager's local read and checks the shapes the game
 * code depends on. Monster stats must be indexed 0 to 169, each wave from 1 to 1000 needs rows
 * with strong monsters exactly on multiples of ten, several tables have fixed sizes, title
 * thresholds must rise, and equipment levels must be numbered from 0 within each type. It then
 * collects text keys from achievement names and from literal GetText calls anywhere in the source
 * tree. Each key must have non-empty text in all seven country codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class DataTablesTests : GameTest
{
	[Fact]
	public void ShippedTablesMeetWhatTheReadersRelyOn()
	{
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();

		Assert.Equal(170, dm.vMonsterStat.Count);
		// Row i must carry index i, so the 0 to 169 range checked on wave rows below matches list
		// positions.
		for (int i = 0; i < dm.vMonsterStat.Count; i++)
			Assert.Equal(i, dm.vMonsterStat[i].nIndex);
		HashSet<int> waves = new HashSet<int>();
		foreach (DefineStruct.WaveData w in dm.vWaveData)
		{
			waves.Add(w.nWave);
			Assert.InRange(w.nMonsterIndex, 0, 169);
		}
		// Waves 10, 20 and so on need a row whose strong type is not Not; every other wave must
		// have no such row.
		for (int wave = 1; wave <= 1000; wave++)
		{
			Assert.Contains(wave, waves);
			Assert.Equal(wave % 10 == 0, dm.vWaveData.Exists(w => w.nWave == wave && w.eStrongType != DefineEnum.MonsterStrongType.Not));
		}
		Assert.Equal(16, dm.m_vAchievementData.Count);
		Assert.True(dm.vGPAchievementInfo.Count >= 45);
		Assert.Equal(100, dm.vStoryInfo.Count);
		Assert.Equal(10, dm.vHeroSkillInfo.Count);
		Assert.Equal(4, dm.vDropItemInfo.Count);
		Assert.Equal(6, dm.vAttackerFairyInfo.Count);
		Assert.Equal(6, dm.vHealerFairyInfo.Count);
		// Thresholds must rise strictly, and the last one must exceed the number of achievement
		// rows.
		for (int i = 1; i < dm.vAchievementTitleInfo.Count; i++)
			Assert.True(dm.vAchievementTitleInfo[i].nNeedAchievementCount > dm.vAchievementTitleInfo[i - 1].nNeedAchievementCount);
		Assert.True(dm.vAchievementTitleInfo[dm.vAchievementTitleInfo.Count - 1].nNeedAchievementCount > dm.vAchievementInfo.Count);
		for (int type = 0; type < (int)DefineEnum.EquipmentType.MAX; type++)
		{
			// Upgrades stop at the table's end: levels of a type are dense from 0.
			List<DefineStruct.EquipmentData> rows = dm.vEquipmentData.FindAll(e => e.nType == type);
			Assert.NotEmpty(rows);
			for (int i = 0; i < rows.Count; i++)
				Assert.Equal(i, rows[i].nTypeIndex);
		}

		// Every key the code asks for, in all seven languages.
		List<string> keys = new List<string> { "LocalNotification_0", "LocalNotification_1", "LocalNotification_2" };
		foreach (DefineStruct.AchievementInfo a in dm.vAchievementInfo)
			keys.Add(a.strName);
		// The src folder is five levels up from the test binaries. The pattern captures only a
		// string literal given as GetText's first argument, so keys built at run time are not
		// collected.
		string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src"));
		foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "GetText\\s*\\(\\s*\"([^\"]+)\""))
				keys.Add(m.Groups[1].Value);
		foreach (DefineEnum.HDCountryCode code in new[] { DefineEnum.HDCountryCode.KR, DefineEnum.HDCountryCode.US, DefineEnum.HDCountryCode.ES, DefineEnum.HDCountryCode.JP, DefineEnum.HDCountryCode.FR, DefineEnum.HDCountryCode.CN, DefineEnum.HDCountryCode.TW })
		{
			// For each language the text manager is reset and the tables are reread. The country
			// code is set before TextInitialize runs, and an empty string from GetText counts as a
			// missing key.
			HDText.TextManager.instance.Reset();
			dm.ReadTextData();
			dm.m_eCountryCode = code;
			HDText.TextManager.instance.TextInitialize();
			foreach (string key in keys)
				Assert.False(HDText.TextManager.instance.GetText(key) == "", code + " lacks " + key);
		}
	}
}

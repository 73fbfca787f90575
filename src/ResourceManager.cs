/*
 * A plain C# singleton built on the first GetInstance call. Initialize has to run after
 * DataManager's monster table is filled, because it loads one prefab for each distinct
 * strPrefabName in that table. GetMonsterObject then looks a prefab up by that same name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
	public class MonsterResource
	{
		public Object MonsterObject;
	}

	private static ResourceManager pInstance = null;
	public static ResourceManager GetInstance()
	{
		if (pInstance == null)
			pInstance = new ResourceManager();
		return pInstance;
	}

	public GameObject GameItem1Object;
	public GameObject GameItem2Object;
	public GameObject GameItem3Object;
	public GameObject GameItem4Object;
	public GameObject GameCoinObject;
	public GameObject GameBonusCoinObject;
	public GameObject NGUICoinObject;
	public GameObject BonusObject;
	public List<MonsterResource> MonsterObjectList = new List<MonsterResource>();
	/// <summary>
	/// This map is keyed by prefab path and also serves as the set of names already loaded.
	/// </summary>
	private Dictionary<string, GameObject> MonsterObjectByName = new Dictionary<string, GameObject>();

	/// <summary>
	/// Loads the views the game spawns; the monster views are those the Monster table names.
	/// </summary>
	public void Initialize()
	{
		GameItem1Object = Resources.Load("Prefab/Game/Item1") as GameObject;
		GameItem2Object = Resources.Load("Prefab/Game/Item2") as GameObject;
		GameItem3Object = Resources.Load("Prefab/Game/Item3") as GameObject;
		GameItem4Object = Resources.Load("Prefab/Game/Item4") as GameObject;
		GameCoinObject = Resources.Load("Prefab/Game/Coin") as GameObject;
		GameBonusCoinObject = Resources.Load("Prefab/Game/BonusCoin") as GameObject;
		NGUICoinObject = Resources.Load("Prefab/Game/NGUICoin") as GameObject;
		BonusObject = Resources.Load("Prefab/Game/BonusMissile") as GameObject;
		foreach (DefineStruct.MonsterStat stat in DataManager.instance.vMonsterStat)
		{
			// If several rows name the same prefab, only the first row loads it. A second
			// Initialize call reloads the item prefabs but adds no monster entries.
			if (MonsterObjectByName.ContainsKey(stat.strPrefabName))
				continue;
			MonsterResource res = new MonsterResource();
			res.MonsterObject = Resources.Load(stat.strPrefabName);
			MonsterObjectList.Add(res);
			// A path that loads nothing, or loads something other than a GameObject, is stored
			// here as null.
			MonsterObjectByName.Add(stat.strPrefabName, res.MonsterObject as GameObject);
		}
	}

	public GameObject GetMonsterObject(string prefabName)
	{
		// A name that Initialize has not loaded, which includes every name before Initialize has
		// run, throws KeyNotFoundException.
		return MonsterObjectByName[prefabName];
	}
}

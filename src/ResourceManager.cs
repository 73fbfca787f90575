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
}

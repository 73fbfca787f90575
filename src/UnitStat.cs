namespace DefineStruct
{
	/// <summary>
	/// The fighting stats of the hero and of a monster.
	/// </summary>
	public class UnitStat
	{
		public DefineEnum.CharacterState CharacterState;
		public float Att;
		public float SwordEnergyAtt;
		public float AttSpeed;
		public float CoolTime;
		public long HP;
		public long HPMax;
		public float Def;
		public float Critical;
		public float CriticalPercent;
		public float Dex;
		public float Recovery;
	}
}

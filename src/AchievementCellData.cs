public class AchievementCellData
{
	public bool m_bRefreshFlag;
}

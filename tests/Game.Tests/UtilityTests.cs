using UnityEngine;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void J30_BezierAndRectangleRules()
	{
		LHUtill util = new LHUtill();
		util.BezierCreate(7);
		util.BezierPositionAdd(new Vector2(0, 0));
		util.BezierPositionAdd(new Vector2(10, 20));
		util.BezierPositionAdd(new Vector2(20, 0));
		Vector2 mid = util.BezierPositionGet(0, 0.5);
		Assert.Equal(10f, mid.x, 3);
		Assert.Equal(10f, mid.y, 3);
		Vector2 cubic = util.GetBezierPosition(new Vector2(0, 0), new Vector2(8, 8), new Vector2(16, 8), new Vector2(24, 0), 0.5f);
		Assert.Equal(12f, cubic.x, 3);
		Assert.Equal(6f, cubic.y, 3);

		// Edges are inclusive: a rect at x=10 does not touch one covering 0..9.
		Assert.False(util.getRectCollisionCheck(new Vector4(0, 0, 10, 10), new Vector4(10, 0, 10, 10)));
		Assert.True(util.getRectCollisionCheck(new Vector4(0, 0, 10, 10), new Vector4(9, 9, 10, 10)));
		Assert.Equal(90.0, util.GetGradientP2P(new Vector2(0, 0), new Vector2(1, 0)), 6);
	}

	[Fact]
	public void J30_LogNamesAndLoggerBuffer()
	{
		Assert.Equal("coupon", LogStringHelper.Get(LogEventCategory.COUPON));
		Assert.Equal("skill", LogStringHelper.GetApi(LogValues.SKILL_UPGRADE_FREEZE));
		int before = LogManager.GetInstance().LogData.Length;
		HDLogger.Instance.Event(LogEventCategory.COUPON, LogEventItem.COUPON_FAILED, "BADCODE", 0);
		HDLogger.Instance.Value(LogValues.GEM, 12);
		string added = LogManager.GetInstance().LogData.ToString().Substring(before);
		Assert.Contains("coupon/" + LogStringHelper.Get(LogEventItem.COUPON_FAILED) + "/BADCODE/0", added);
		Assert.Contains("gem/" + LogStringHelper.Get(LogValues.GEM) + "=12", added);
	}
}

/*
 * Covers the LHUtill helpers and the log line written for magic stones. One test checks quadratic
 * and cubic Bézier points, edge-inclusive rectangle overlap, the angle between two points, saving,
 * checking and deleting a cache file, and elapsed-time percentages.
 */
using UnityEngine;
using Xunit;

public class UtilityTests : GameTest
{
	[Fact]
	public void BezierRectangleFileAndTimeRules()
	{
		LHUtill util = new LHUtill();
		util.BezierCreate(7);
		util.BezierPositionAdd(new Vector2(0, 0));
		util.BezierPositionAdd(new Vector2(10, 20));
		util.BezierPositionAdd(new Vector2(20, 0));
		// For (0,0), (10,20), (20,0) at t 0.5, the quadratic gives 0.25·0 + 0.5·10 + 0.25·20 = 10
		// in x and 0.5·20 = 10 in y.
		Vector2 mid = util.BezierPositionGet(0, 0.5);
		Assert.Equal(10f, mid.x, 3);
		Assert.Equal(10f, mid.y, 3);
		// At t 0.5 the cubic weights are 1/8, 3/8, 3/8 and 1/8: x = (0 + 24 + 48 + 24)/8 = 12 and
		// y = (0 + 24 + 24 + 0)/8 = 6.
		Vector2 cubic = util.GetBezierPosition(new Vector2(0, 0), new Vector2(8, 8), new Vector2(16, 8), new Vector2(24, 0), 0.5f);
		Assert.Equal(12f, cubic.x, 3);
		Assert.Equal(6f, cubic.y, 3);

		// Edges are inclusive: a rect at x=10 does not touch one covering 0..9.
		Assert.False(util.getRectCollisionCheck(new Vector4(0, 0, 10, 10), new Vector4(10, 0, 10, 10)));
		Assert.True(util.getRectCollisionCheck(new Vector4(0, 0, 10, 10), new Vector4(9, 9, 10, 10)));
		Assert.Equal(90.0, util.GetGradientP2P(new Vector2(0, 0), new Vector2(1, 0)), 6);

		util.SaveFileData("note.txt", "hello");
		Assert.True(util.ExistsFileData("note.txt"));
		// BinaryReader.ReadString reads a length-prefixed string, so SaveFileData must write the
		// text in that form under the cache path.
		using (System.IO.BinaryReader r = new System.IO.BinaryReader(System.IO.File.OpenRead(Application.temporaryCachePath + "/note.txt")))
			Assert.Equal("hello", r.ReadString());
		util.FileDelete("note.txt");
		Assert.False(util.ExistsFileData("note.txt"));
		float start = Time.realtimeSinceStartup;
		Player.RunSeconds(1f);
		// One second into a two-second span gives 0.5; the DateTime overload gives the same for 30
		// of 60 seconds.
		Assert.Equal(0.5, util.GetTimePercent(start, 2.0), 2);
		Assert.Equal(0.5, util.GetTimePercent(System.DateTime.UtcNow.AddSeconds(-30), 60.0), 1);
	}

	[Fact]
	public void MagicStonesAreLoggedUnderTheirNames()
	{
		DataManager dm = StartMain();
		int before = LogManager.GetInstance().LogData.Length;
		dm.AddMagicStone(12, false);
		// Adding stones appends one line holding gem/gem_remain= and the new stone total.
		Assert.Equal("gem/gem_remain=" + dm.m_nMagicStone + "\n", LogManager.GetInstance().LogData.ToString().Substring(before));
	}
}

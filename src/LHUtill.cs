/*
 * Shares helpers through one lazily created instance. They cover elapsed-time fractions, a sine
 * wave, Bezier curves, rectangle overlap, degree trigonometry, small files in the temporary cache
 * folder, and a coroutine for straight-line movement. Curves are built in order: BezierCreate
 * appends one, then BezierPointSet and BezierPositionAdd always act on the last one appended.
 * BezierPositionGet then evaluates a curve by its list position. WorldMoveToPosition raises the
 * shared Complete event when it ends, so every subscriber hears about each finished move.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Random = UnityEngine.Random;

public class LHUtill {

    public List<BezierData> m_vBezierDataList;

public class BezierData
{
    public int Index;
    public List<Vector2> vPosition;
    public int pointCount;

}

    private static LHUtill pInstance = null;
    public static LHUtill GetInstance()
    {
        if( pInstance == null)
        {
            pInstance = new LHUtill();
            }
        return pInstance;
    }
	public LHUtill()
    {
        m_vBezierDataList = new List<BezierData>();
    }
	//-------------- time calc
	public double GetTimePercent( DateTime startTime, double duration)
    {
        // Elapsed seconds over duration, e.g. 1.5 s into 3 s gives 0.5. The result is not clamped,
        // so it passes 1 after the duration.
        return (DateTime.UtcNow - startTime).TotalSeconds / duration;
    }
	public double GetTimePercent( float startTime, double duration)
	{
		// Same fraction on Time.realtimeSinceStartup, so startTime must come from that clock.
		return (Time.realtimeSinceStartup - startTime) / duration;
	}
	public void SpineChangeSkin( SkeletonAnimation SAni, string SlotName, string attachName )
	{
		Spine.Slot slot = SAni.skeleton.FindSlot(SlotName);
		// Sets the name on the slot's SlotData rather than assigning an attachment to the slot. A
		// missing slot is ignored.
		if (slot != null) slot.Data.attachmentName = attachName;
	}
	public void SpineChangeWeapon( SkeletonAnimation SAni, string SlotName, string attachName )
	{
		Spine.Slot slot = SAni.skeleton.FindSlot(SlotName);
		if (slot != null) slot.Data.attachmentName = attachName;
	}

	/// <summary>
	/// Advances fHeightDegree degrees every CycleTime seconds, scaled by fHeightAmplitude. With 360
	/// and 2, one full wave takes 2 s.
	/// </summary>
	public double GetSin(float fHeightDegree, float fStartTime, float fHeightAmplitude, float CycleTime)
	{
		// E.g. 0.5 s elapsed with 360 and 2 gives 90 degrees, so the result equals the amplitude.
		double rad = (fHeightDegree * ((Time.realtimeSinceStartup - fStartTime) / CycleTime)) / 180.0 * Math.PI;
		return Math.Sin (rad) * fHeightAmplitude;
	}
	public void BezierCreate( int Index ){
		BezierData temp = new BezierData ();
		temp.Index = Index;
		temp.vPosition = new List<Vector2>();
		m_vBezierDataList.Add (temp);
	}
	public void BezierPointSet( int count ){
		// BezierPositionGet reads this many positions, so the count must not exceed the positions
		// added. BezierPositionAdd also raises it by one.
		m_vBezierDataList [m_vBezierDataList.Count - 1].pointCount = count;
	}
	public void BezierPositionAdd( Vector2 position ){
		m_vBezierDataList [m_vBezierDataList.Count - 1].vPosition.Add (position);
		m_vBezierDataList [m_vBezierDataList.Count - 1].pointCount++;
	}
	public bool getRectCollisionCheck( Vector4 rect1, Vector4 rect2 ){
		// Rects are (x, y, width, height) with inclusive edges. E.g. rect1 at x 0 with width 10
		// spans 0..9, so rect2 at x 10 does not collide.
		if(rect1.y + rect1.w - 1 < rect2.y) return false; // top
		if(rect1.y > rect2.y + rect2.w - 1) return false; // bottom
		if(rect1.x + rect1.z - 1 < rect2.x) return false; // left
		if(rect1.x > rect2.x + rect2.z - 1) return false; // right - not needed but to feel safe
		return true;
	}
	public Vector2 BezierPositionGet( int index, double step ){
		if( m_vBezierDataList[index] != null){	
			Vector2 result = new Vector2 (0, 0);
			// Degree is pointCount minus 1, and step runs 0..1: step 0 gives the first point and
			// step 1 the last.
			int n = m_vBezierDataList[index].pointCount - 1;
			if (n < 0) 
				return result;

			for( int i=0; i<=n; i++){
				result.x += (float)(Combination (n, i) * Math.Pow (step, i) * Math.Pow( 1.0f - step, (n-i) ) * m_vBezierDataList[index].vPosition[i].x);
				result.y += (float)(Combination (n, i) * Math.Pow (step, i) * Math.Pow( 1.0f - step, (n-i) ) * m_vBezierDataList[index].vPosition[i].y);
			}
				return result;
		}
		return Vector2.zero;
	}
	long Combination( int n, int i){
		// Factorials are held in long, which overflows above 20!, so coefficients are correct only
		// for curves of at most 21 points.
		return  Factorial(n) / ( Factorial(i) * Factorial(n - i) );
	}
	long Factorial( int number){
		long factorial = 1;
		if (number < 0) 
		{
			return -1;
		}
		else if (number == 0) 
		{
			return factorial;
		}
		else 
		{
			for (int i = 1; i <= number; i++) 
			{
				factorial = factorial * i;
			}
			return factorial;
		}
	}

	//--------------Draw Function
	public double Trigon_GetSinWithDegree (double degreeValue)
	{
		return Math.Sin (degreeValue / 180.0 * Math.PI);
	}

	public double Trigon_GetCosWithDegree(double degreeValue)
	{
		// 라디안 = (각도 / 180) * PI
		return Math.Cos((degreeValue/180)*Math.PI);	
	}
	public double GetGradientP2P(Vector2 a, Vector2 b)
	{

		// The axes are swapped, so the angle is measured from +y toward +x. With a at the origin,
		// b at (0,1) gives 0 and b at (1,0) gives 90.
		double dy = (b.x - a.x);
		double dx = (b.y - a.y);
		double theta = Math.Atan2 (dy, dx);		// range (-PI, PI]
		double angle = theta * 180 / Math.PI;		// rads to degs
		return angle;
	}
	public Vector2 GetBezierPosition( Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float mu )
	{
		float mum1, mum13, mu3;
		Vector2 p;
		mum1 = 1 - mu;
		mum13 = mum1 * mum1 * mum1;
		mu3 = mu * mu * mu;

		// Cubic Bezier with endpoints p1 and p4 and control points p2 and p3. mu 0 gives p1 and mu
		// 1 gives p4.
		p.x = mum13 * p1.x + 3 * mu * mum1 * mum1 * p2.x + 3 * mu * mu * mum1 * p3.x + mu3 * p4.x;
		p.y = mum13 * p1.y + 3 * mu * mum1 * mum1 * p2.y + 3 * mu * mu * mum1 * p3.y + mu3 * p4.y;
		return p;
	}
	public void SaveFileData( string FileName, string Contents )
	{
		BinaryWriter		m_BW;
		FileStream			m_FS;

		try{
			// FileMode.Create overwrites an existing file. An IOException while opening returns
			// without writing.
			m_FS		= new FileStream( Application.temporaryCachePath + "/" + FileName, FileMode.Create );
			m_BW		= new BinaryWriter( m_FS );
		}
		catch( IOException e )
		{
			return;			
		}

		try{
			// BinaryWriter.Write(string) stores a length prefix before the UTF-8 bytes, so the
			// file is not plain text. Both streams are closed in the finally block.
			m_BW.Write( Contents );
		}catch( IOException e){
			
		}finally{
			m_BW.Close();
			m_FS.Close();
		}
	}
	public bool ExistsFileData( string FileName )
	{
		return File.Exists( Application.temporaryCachePath + "/" + FileName );
	}
	public void FileDelete( string FileName )
	{
		File.Delete( Application.temporaryCachePath + "/" + FileName );
	}

	//----------event func
		public delegate void CompleteDelegate();
		/// <summary>
		/// Raised by WorldMoveToPosition after the object reaches its end position.
		/// </summary>
		public event CompleteDelegate Complete;

	
	public IEnumerator WorldMoveToPosition( GameObject MoveObject, Vector2 startPosition, Vector2 endPosition, float mTime )
	{		
		float	StartTime = Time.realtimeSinceStartup;
		float	percent		= (float)GetTimePercent (StartTime, mTime);
		// Start minus end, so subtracting it times percent interpolates. E.g. start (0,0) to end
		// (10,0) at percent 0.3 gives x 3.
		Vector2	CulValue	= new Vector2 ( startPosition.x - endPosition.x, startPosition.y - endPosition.y );
		while (percent < 1.0f) 
		{
			// The last frame can use a percent above 1 and pass the end slightly. The assignment
			// after the loop then puts the object exactly at endPosition.
			percent = (float)GetTimePercent (StartTime, mTime);
			// The Vector2 converts with z set to 0.
			MoveObject.transform.localPosition	= new Vector2( startPosition.x - (CulValue.x * percent),startPosition.y - (CulValue.y * percent ) );
            yield return null;
        }
		if (MoveObject != null) {
			MoveObject.transform.localPosition =  endPosition;
		}
		if (Complete != null) {
			Complete ();
		}
		yield break;
	}
}

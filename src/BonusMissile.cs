/*
 * Moves a bonus missile along a swaying curve from its own position to a target over a fixed
 * 0.5-second flight. On touching a collider tagged Monster, it plays a hit effect and sound, lets
 * DataManager apply the hit, and destroys itself. One ShootMissile overload flies to a fixed point
 * and times itself with UTC clock time. The other follows a live monster, re-aims every frame, and
 * advances by frame time scaled by GameSpeed. Both coroutines destroy the missile when the flight
 * ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class BonusMissile : MonoBehaviour
{
	public Transform m_transform;
	public MonsterObject m_MonsterObject;

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Colliders not tagged Monster are ignored, so the missile keeps flying until its
		// coroutine ends.
		if(other.tag == "Monster")
		{
			MonsterObject monsterObject = other.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, monsterObject.Monstertransform, monsterObject.Monstertransform);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Hit_09, false, 0.2f);
			DataManager.instance.AttackBonusMissileMonster(monsterObject);
			Destroy(gameObject);
		}
	}

	void Start()
	{
	}
	
	public void ShootMissile(Vector3 ArrivalPos)
	{
		StartCoroutine(ObjectiveRewardEffect(0.5f, ArrivalPos));
	}

	public void ShootMissile(MonsterObject ArriavalObject)
	{
		StartCoroutine(MonsterShoot(0.5f, ArriavalObject));
	}

	/// <summary>
	/// 공격형 미사일 관련 함수 
	/// </summary>
	/// <param name="CompleteTime"></param>
	/// <param name="ArrivalPos"></param>
	/// <returns></returns>
	public IEnumerator ObjectiveRewardEffect(float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0;
		
		// The curve math works on positions converted to user space; the result is converted back
		// to Unity space when assigned.
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = Util.instance.UnityToUserPosition(ArrivalPos);
		
		Vector3 Gap = ArrivalLocation - StartLocation;
		
		System.DateTime StartTime = System.DateTime.UtcNow;
		float percent = 0;
		
		Vector3 acc = Vector3.zero;	//가속도
        Vector3 accelRate = Vector3.zero;

        int rand = UnityEngine.Random.Range(0, 2);
        float fRand = UnityEngine.Random.Range(1f, 3f);
		
		while(percent < 1)
		{
			// Progress is based on UTC time since the captured start rather than frame time, and
			// on the last frame it can exceed 1.
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			
			// Moving time maps progress onto 0 to 60 and stays at 60 once progress passes 1.
			if(percent > 1)
				m_dMovingTime = 60;
			else
				m_dMovingTime = percent * 60;
			
			// Each axis offset is the stored rate raised to the moving time, then signed by the
			// direction of the gap. The rate used is the one stored on the previous pass, which is
			// still zero on the first pass.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime) ;
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1 );
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1;
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1 );
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1;
            // The sway is sin(percent times pi) times a random factor of 1 to 3 times moving time,
            // so it starts at zero and falls back near zero at the end. For example, percent 0.5
            // with factor 2 gives 1 times 2 times 30, which is 60.
            double wobble = System.Math.Sin(100 * percent / 100 * System.Math.PI) * (fRand * m_dMovingTime);

            // The x sway is always the negated sway taken before the random flip. Only the y sway
            // flips when rand is 0, which picks the side the curve bulges toward.
            float wobbleX = (float)wobble * -1;
            if (rand == 0)
                wobble *= -1;

			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + wobbleX , StartLocation.y + acc.y + (float)wobble , StartLocation.z));
			
			yield return null;
		}		
		
		if(gameObject != null)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 몹 공격형 미사일
	/// </summary>
	/// <param name="CompleteTime"></param>
	/// <param name="ArrivalObject"></param>
	/// <returns></returns>
	public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject)
	{
		float m_dMovingTime = 0;
		
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y + 0.1f, 0));

		Vector3 Gap = ArrivalLocation - StartLocation;
		
		float ElapsedTime = 0;
		float percent = 0;
		
		Vector3 acc = Vector3.zero;	//가속도
        Vector3 accelRate = Vector3.zero;

        int rand = UnityEngine.Random.Range(0, 2);
        float fRand = UnityEngine.Random.Range(1f, 3f);
		
		while(percent < 1)
		{
			// Progress is frame time times GameSpeed, so at speed 2 the 0.5-second flight ends
			// after 0.25 seconds of frame time.
			ElapsedTime += Time.deltaTime * DataManager.instance.GameSpeed;
			
			percent = ElapsedTime / CompleteTime;
			
			if(percent > 1)
				m_dMovingTime = 60;
			else
				m_dMovingTime = percent * 60;
			
			// If the target monster is gone mid-flight, the missile destroys itself and stops
			// instead of flying on.
			if(ArrivalObject == null)
			{
				if(gameObject != null)
				{
					Destroy(gameObject);
				}
				yield break;
			}

			// The gap is recomputed every frame from the monster's current position, 0.05 above
			// its origin, so the missile follows a moving target.
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y + 0.05f, 0)) - StartLocation;
	
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime) ;
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1 );
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1;
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1 );
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1;
            double wobble = System.Math.Sin(100 * percent / 100 * System.Math.PI) * (fRand * m_dMovingTime);
            float wobbleX = (float)wobble * -1;
            if (rand == 0)
                wobble *= -1;
			 

			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + wobbleX , StartLocation.y + acc.y + (float)wobble , StartLocation.z));
			
			yield return null;
		}
		
		if(gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}

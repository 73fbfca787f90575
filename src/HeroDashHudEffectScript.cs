/*
 * At start, gives the object's Rigidbody2D a single push to the left and upward, after which
 * physics alone moves it.
 */
using UnityEngine;


public class HeroDashHudEffectScript : MonoBehaviour
{
	public UILabel			DamageLabel;
	private Rigidbody2D		m_Rigidbody;
	
	// Use this for initialization
	void Start()
	{
		m_Rigidbody		= GetComponent<Rigidbody2D>();
		m_Rigidbody.AddForce (new Vector2 (-25f, 60.0f));
	}
	
	void Update()                                                                                            
	{
	}
}

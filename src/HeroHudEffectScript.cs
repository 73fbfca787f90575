/*
 * At start, gives the object's Rigidbody2D one push left and upward, and Update adds nothing.
 */
using UnityEngine;

public class HeroHudEffectScript : MonoBehaviour
{
    public UILabel DamageLabel;
    private Rigidbody2D m_Rigidbody;

    // Use this for initialization
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_Rigidbody.AddForce(new Vector2(-18.0f, 70.0f));
    }

    void Update()
    {
    }
}

/*
 * Each frame, places this object at the result of Util.instance.UbpToUsp, given the followed
 * object's position raised by 0.08 on y.
 */
using UnityEngine;

public class HudEffectScript : MonoBehaviour
{
    GameObject m_pOjbect;
    
    public void SetParentObject( GameObject pObject )
    {
        m_pOjbect = pObject;
    }

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update () 
	{
	    // Until SetParentObject supplies a target, the object stays where it is.
	    if( m_pOjbect != null )
        {
	        Vector3 UspPosition = Util.instance.UbpToUsp( new Vector3( m_pOjbect.transform.position.x, m_pOjbect.transform.position.y + 0.08f, m_pOjbect.transform.position.z ) );
			this.transform.localPosition = UspPosition;
        }
	}
}

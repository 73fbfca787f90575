/*
 * Keeps one Indicator component and shows or hides the scene object "IndicatorObject".
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	private static Indicator _instance;
	public bool m_bIndicatorFlag;
	public GameObject MyGameObject;

	public static Indicator instance {
		get {
			if( _instance == null){ // 인스턴스 빈값이면
				_instance = FindObjectOfType<Indicator>(); // 찾아서 인스턴스 연결
				
				if( _instance == null){ // 찾았는데도 없음 -> 만들준비
					GameObject container = new GameObject("Indicator");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent<Indicator>();
				}
			}
			return _instance;
		}
	}
	
	void Awake(){

	}

	public void SetIndicator(bool flag)
	{
		m_bIndicatorFlag = flag;
		
		// GameObject.Find returns only active objects, so the first call must happen while
		// IndicatorObject is active. Once the reference is cached, it keeps working after the
		// object is hidden.
		if(MyGameObject == null)
			MyGameObject = GameObject.Find( "IndicatorObject");
		
		MyGameObject.SetActive(flag);
	}
}

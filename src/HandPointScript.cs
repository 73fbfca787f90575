using UnityEngine;

public class HandPointScript : MonoBehaviour {

    public Transform position;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayPressEffect()
    {
        // The effect is placed at the anchor's local position, not its world position.
        EffectManager.instance.PlayEffect(DefineEnum.EffectType.KeyPress, position.localPosition);
        HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.6f, 1f);
    }
}

/*
 * Starts the looping "waiting" animation on track 0. A coroutine then switches AnimationName to
 * "attack1" after one second and back to "waiting" one second later.
 */
using UnityEngine;
using System.Collections;

public class TestScript : MonoBehaviour
{

    public SkeletonAnimation SAni;

    // Use this for initialization
	void Start ()
    {

        SAni.state.SetAnimation(0, "waiting", true);
        StartCoroutine(AnimationModeModify());

    }

    IEnumerator AnimationModeModify()
    {
        yield return new WaitForSeconds(1);
        SAni.AnimationName = "attack1";
        yield return new WaitForSeconds(1);
        SAni.AnimationName = "waiting";
    }

    // Update is called once per frame
    void Update () {
	
	}
}

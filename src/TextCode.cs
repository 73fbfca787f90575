/*
 * Holds inspector references to two objects, their colliders and transforms; Start and Update do
 * nothing.
 */
using UnityEngine;

public class TextCode : MonoBehaviour
{
    public GameObject Me;
    public BoxCollider2D MeBox;
    public Transform MeTransform;

    public GameObject Other;
    public BoxCollider2D OtherBox;
    public Transform OtherTransform;


	void Start () {
	
	}






	void Update ()
    {
	}
}

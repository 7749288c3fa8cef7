/*
 * Stretches its object toward target each frame. It faces the target and sets local z scale to
 * distance times lengthMultiplier; for example, 4 units and 0.5 give 2.
 */
using UnityEngine;

public class Rope : MonoBehaviour 
{
	private Transform tr;
	public Transform target;
    public float lengthMultiplier;
    float dist;
    
	void Start () 
	{
		tr = this.gameObject.transform;		
	}
	

	void Update () 
	{
		tr.LookAt(target);
		dist = Vector3.Magnitude(tr.position - target.position);
	    tr.localScale = new Vector3(1, 1, dist * lengthMultiplier);
	}
}

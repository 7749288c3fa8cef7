/*
 * Returns its object to land when it drops below a fixed water height. Start caches every WP
 * transform, and each frame below 43.5 the object is placed 5 units above the nearest one.
 */
using UnityEngine;

public class RespawnFromUnderwater : MonoBehaviour {

	private Transform[] wps;
	private float WaterHeight = 43.5f;

	// Use this for initialization
	void Start () 
	{
		WP[] wps = FindObjectsOfType<WP>();
		this.wps = new Transform[wps.Length];
		for (int i = 0; i < wps.Length; i++)
		{
			this.wps[i] = wps[i].transform;
		}
	}
	

	void Update () 
	{
		if (transform.position.y < WaterHeight)
		{
			RespawnAtNearestWP();
		}
	}

	public void RespawnAtNearestWP()
	{
		int nearestIndex = 0;
		// The starting bound is a squared distance; if no waypoint is closer, index 0 is used.
		float minDistSqr = 10000000;
		float dist;
		for (int i = 0; i < wps.Length; i++)
		{
			dist = (transform.position - wps[i].position).sqrMagnitude;
			if (dist < minDistSqr)
			{
				minDistSqr = dist;
				nearestIndex = i;
			}
		}
		transform.position = wps[nearestIndex].position + 5 * Vector3.up;
	}
}

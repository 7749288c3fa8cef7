/*
 * Waypoint that holds links to its next and previous waypoints; Traffic spawns cars at these
 * points.
 */
using UnityEngine;
using System.Collections.Generic;

public class WP : MonoBehaviour {

	public List<Transform>next_wps;
	public Transform[] prev_wps;
    
	void OnDrawGizmos(){
		foreach(Transform _t in next_wps){
			if (_t!=null){
				Gizmos.color=Color.green;
			 }
        }

	}

    


	
}

using UnityEngine;

public class TractorModes : MonoBehaviour
{
    public enum state
    {
        driving, parking

    }
    /// <summary>
    /// Not marked Serializable, so Task fields do not show in the Inspector.
    /// </summary>
    public class Task
    {
        public Transform WhatToMove, WhereToMove;
    }
	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

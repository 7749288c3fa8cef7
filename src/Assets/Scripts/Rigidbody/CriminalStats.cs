using UnityEngine;

/// <summary>
/// Data-only component; Start and Update do nothing.
/// </summary>
public class CriminalStats : MonoBehaviour 
{
	public string CarModel;
	public string CarColor;
	public GameObject MyTube;

    // Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

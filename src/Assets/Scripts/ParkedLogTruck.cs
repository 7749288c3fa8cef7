/*
 * Lets the parked truck take logs slot by slot. GetReadyForParking shows the parking place and its
 * map marker. GetReadyForPuttingTree hides both and shows the LogsEthernal log of the next slot.
 * PutTheTree detaches the tree and arms Update. Once TruckModes.CheckParking returns true, Update
 * hides the tree and that LogsEthernal log, shows the LogsSolid log, and moves to the next slot.
 */
using UnityEngine;

public class ParkedLogTruck : MonoBehaviour {    
	public GameObject ParkingPlace;
	public GameObject[] LogsSolid;
	public GameObject[] LogsEthernal;
    private int logsPlaced;

    private Transform freeSpace;
    private Transform tree;
    private bool putting;

    public TruckModes truckModes;

    public void GetReadyForParking()
    {
        ParkingPlace.SetActive(true);
        Map.Instance.AddNew(ParkingPlace, UIManager.Instance.targetOnMap);
    }

    public void GetReadyForPuttingTree()
    {
        ParkingPlace.SetActive(false);
        
        LogsEthernal[logsPlaced].SetActive(true);

        Map.Instance.Remove(ParkingPlace);
    }

    public void PutTheTree(GameObject targetTree)
    {
        tree = targetTree.transform;
        tree.SetParent(null);
        putting = true;
        freeSpace = LogsSolid[logsPlaced].transform;
    }

    void Start()
    {
        
    }

    void Update() 
	{
		if (putting && TruckModes.CheckParking(tree, freeSpace))
		{
			//move the tree and put it in
			LogsEthernal [logsPlaced].SetActive (false);
            tree.gameObject.SetActive(false);
			LogsSolid [logsPlaced].SetActive (true);

			logsPlaced++;
			putting = false;
		}
	}
}

/*
 * Runs the tree-harvesting loop of one vehicle as a state machine: drive to a tree, park, place
 * the arm and grab, saw on a timer, roll the tree into a log, drive to the parked log truck, park,
 * release, reset the arm and drive again. While checkMeInUpdate is set, Update calls StateCheck
 * every frame. StateCheck compares the arm values in TowTruckControls against the ControlValuesReq
 * entry for the current state, and uses the result to show a UI button or to advance. The BTN_
 * methods, relayed by UIManager, advance on player input. The trigger callbacks supply goodPlace
 * and currentCar, which the parking states need before they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class TruckModes : MonoBehaviour
{
    /// <summary>
    /// Arm-position requirement for one state. Each valueIndexes[i] names a TowTruckControls part
    /// whose currentValue must lie within a tolerance of values[i]. The tolerance is sqrLimits[i]
    /// when customSqrLimits is set, otherwise 0.01, and the three arrays are read with the same
    /// index.
    /// </summary>
    [System.Serializable]
    public class ControlValuesReq
    {
        public State state;
        public int[] valueIndexes;
        public float[] values;
        public bool customSqrLimits;
        public float[] sqrLimits;
    }
    /// <summary>
    /// The numbers matter: driving through moveArmToDefault run from 0 to 15, the two truck states
    /// are 1000 and 1001, and UIManager starts from forUIstart (12000). StateCheck has no case for
    /// drivingTruck, parkingTruck, moveArmForLogUnload or logUnloading, so those reach default and
    /// log.
    /// </summary>
    public enum State
    {
        drivingTruck = 1000, parkingTruck, //Other Vehicle

        driving = 0,
        parking,
        moveArmsToGrab,
        grabbing,
        sawing,
        moveArmForTreeRolling,
        treeRollingUp,
        transformTreeToLog,
        treeRollingDown,
        moveArmForLogMoveToTruck,
        drivingToTruck,
        parkingToTruck,
        moveArmForLogUnload,
        unGrabbing,
        logUnloading,
        moveArmToDefault,

        forUIstart = 12000
    }
	/// <summary>
	/// Seconds that the saw and tree-fall phases last; each is loaded into moviesTimer and counted
	/// down by CheckMovieTimer.
	/// </summary>
	private const float movieSawing = 3f;
	private const float movieTreeFall = 4f;
	private bool isInsideParkingTrigger;
	private Transform goodPlace;
	private bool isInsideUnloadTrigger;
	private float dotProduct;
	public RCCCarControllerV2 rccCarController;
	private Rigidbody rb;
    public ControlValuesReq[] controlValuesReqs;
    public TowTruckControls towTruckControls;

	private float moviesTimer;
	public GameObject packSawing;
    public GameObject[] commonControls;
    public GameObject[] grabControls;
    public GameObject[] workWithTreeControls;
    public GameObject[] moveTreeToTruckControls;
    public GameObject[] AfterGrabControls;
    public GameObject[] FinalControls;
    /// <summary>
    /// When false, Update skips StateCheck and GoodPosition triggers are ignored, but UnloadHere
    /// triggers still register.
    /// </summary>
    public bool checkMeInUpdate = true;
    public GrabableCar currentCar;
    public Transform grabPoint;

    public ParkedLogTruck parkedLogTruck;

	public State state = State.driving;

    /// <summary>
    /// Falls back to the controller on this object, and to its Rigidbody, when they are not
    /// assigned; rb must exist before any BTN_ method runs.
    /// </summary>
    void Start()
    {
        if (!rccCarController)
        {
            rccCarController = GetComponent<RCCCarControllerV2>();
        }
        if (!rb)
        {
            rb = rccCarController.GetComponent<Rigidbody>();
        }
    }

    void Update()
    {
        if (checkMeInUpdate)
        {
            StateCheck();
        }
    }

    /// <summary>
    /// From driving, it stamps the grab time on the tree found by OnTriggerEnter and starts
    /// parking; from drivingToTruck, it starts parking at the log truck. The Rigidbody turns
    /// kinematic so that physics does not fight the direct transform moves in CheckParking. In any
    /// other state the last two steps still run and the state stays as it was.
    /// </summary>
    public void BTN_StartParking()
    {
        
        if (state == State.driving)
        {
            Debug.Log("grabable car = " + currentCar);
            currentCar.grabTime = Time.time;
            state = State.parking;
        }
        else if (state == State.drivingToTruck)
        {
            state = State.parkingToTruck;
        }
        rb.isKinematic = true;
        UIManager.Instance.RCCCanvas.enabled = false;
    }

    /// <summary>
    /// Swaps the arm controls for the grab controls; StateCheck then shows the cut button once the
    /// grabbing requirement is met.
    /// </summary>
    public void BTN_GrabTheTree()
    {
        ActivateGOArray(commonControls, false);
        ActivateGOArray(grabControls, true);
        state = State.grabbing;

        
        towTruckControls.SetControls(TowTruckControls.ControlScheme.moveGrabbers);
        
        UIManager.Instance.grabTreeButton.SetActive(false);
    }

    /// <summary>
    /// Detaches the stump and parents the tree to grabPoint, so from now on the tree follows the
    /// arm. Scheme none freezes the arm while the sawing pack plays for movieSawing seconds.
    /// </summary>
    public void BTN_CutTheTree()
    {
        currentCar.myStump.transform.SetParent(null);
        currentCar.transform.SetParent(grabPoint);

        state = State.sawing;
        towTruckControls.SetControls(TowTruckControls.ControlScheme.none);
        UIManager.Instance.cutTreeButton.SetActive(false);
        ActivateGOArray(grabControls, false);
        packSawing.SetActive(true);
        moviesTimer = movieSawing;
    }
    /// <summary>
    /// Starts rolling; StateCheck moves on to transformTreeToLog once the treeRollingUp requirement
    /// is met.
    /// </summary>
    public void BTN_WorkWithTree()
    {
        state = State.treeRollingUp;
        towTruckControls.SetControls(TowTruckControls.ControlScheme.workWithTree);
        UIManager.Instance.workWithTreeButton.SetActive(false);
        ActivateGOArray(commonControls, false);
        ActivateGOArray(workWithTreeControls, true);
    }
    /// <summary>
    /// Restores only driving input and physics; the state is left unchanged.
    /// </summary>
    public void BTN_DriveWithTree()
    {
        ActivateGOArray(workWithTreeControls, false);
        UIManager.Instance.RCCCanvas.enabled = true;
        rccCarController.enabled = true;
        rb.isKinematic = false;
    }
    /// <summary>
    /// Hands control back to the driving controller and leaves kinematic mode. From
    /// moveArmForLogMoveToTruck it heads for the log truck and tells the truck to get ready. From
    /// moveArmToDefault it ends the cycle: the arm is frozen, its values are reset to those from
    /// Start, and MissionManager is told a tree was cut.
    /// </summary>
    public void BTN_Drive()
    {        
        ActivateGOArray(commonControls, false);
        UIManager.Instance.RCCCanvas.enabled = true;        
        UIManager.Instance.driveWithTreeButton.SetActive(false);
        rccCarController.enabled = true;
        rb.isKinematic = false;
        if (state == State.moveArmForLogMoveToTruck)
        {
            state = State.drivingToTruck;
            parkedLogTruck.GetReadyForParking();
        }
        else if (state == State.moveArmToDefault)
        {
            state = State.driving;
            towTruckControls.SetControls(TowTruckControls.ControlScheme.none);
            towTruckControls.ReturnValuesToDefault();
            MissionManager.Instance.TreeCutted();

        }
    }

    /// <summary>
    /// Runs once per frame. Each case either copies a requirement check onto a UI button or, when a
    /// check or timer passes, switches state and the active controls; because the state changes,
    /// each transition runs only once.
    /// </summary>
    public void StateCheck()
    {
        switch (state)
        {
            //Player
            case State.driving:
                if (isInsideParkingTrigger)
                {
                    // A dot product of the two forward vectors above 0.9 means the vehicle faces
                    // within about 26 degrees of the spot's direction; only then is the parking
                    // button offered.
                    dotProduct = Vector3.Dot(rccCarController.transform.forward, goodPlace.forward);
                    if (dotProduct > 0.9f)
                    {
                        UIManager.Instance.parkingNearTreeButton.SetActive(true);

                    }
                    else
                    {
                        UIManager.Instance.parkingNearTreeButton.SetActive(false);

                    }
                }
                break;
            case State.parking:

                // CheckParking eases the vehicle toward goodPlace each frame and reports when it
                // arrives; only then are the arm controls and the grab scheme switched on and the
                // tree's parking markers hidden.
                if (CheckParking(rccCarController.transform, goodPlace))
                {
                    ActivateGOArray(commonControls, true);

                    ActivateGOArray(currentCar.goodParkingPositions, false);
                    isInsideParkingTrigger = false;
                    state = State.moveArmsToGrab;
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.moveArmToGrab);
                }
                break;
            //Parking end

            case State.moveArmsToGrab:
                UIManager.Instance.grabTreeButton.SetActive(CheckReqs(state));
                break;
            case State.grabbing:
                UIManager.Instance.cutTreeButton.SetActive(CheckReqs(state));
                break;
            case State.sawing:
                // Counts down the movieSawing seconds that BTN_CutTheTree loaded.
                if (CheckMovieTimer())
                {
                    state = State.moveArmForTreeRolling;
                    packSawing.SetActive(false);
                    ActivateGOArray(commonControls, true);
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.moveArmToWorkWithTree);
                }

                break;
            case State.moveArmForTreeRolling:
                UIManager.Instance.workWithTreeButton.SetActive(CheckReqs(state));
                break;
            case State.treeRollingUp:
                // Reaching the rolled-up position shows the log and starts the tree's fall, then
                // the code waits movieTreeFall seconds in transformTreeToLog.
                if (CheckReqs(state))
                {
                    state = State.transformTreeToLog;
                    ActivateGOArray(workWithTreeControls, false);
                    moviesTimer = movieTreeFall;
                    currentCar.myLog.SetActive(true);
                    currentCar.StartFalling();
                }
                break;
            case State.transformTreeToLog:
                if (CheckMovieTimer())
                { 
                    state = State.treeRollingDown;
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.workWithTree);
                    ActivateGOArray(workWithTreeControls, true);
                }
                break;
            case State.treeRollingDown:
                if (CheckReqs(state))
                {
                    state = State.moveArmForLogMoveToTruck;
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.moveArmToRCCWithTree);
                    ActivateGOArray(workWithTreeControls, false);
                    ActivateGOArray(moveTreeToTruckControls, true);
                }
                break;
            case State.moveArmForLogMoveToTruck:
                UIManager.Instance.driveWithTreeButton.SetActive(CheckReqs(state));
                break;
            case State.drivingToTruck:

                // Same alignment test as in driving, but against the UnloadHere spot stored by
                // OnTriggerEnter, and it reuses the same parking button.
                if (isInsideUnloadTrigger)
                {
                    
                    dotProduct = Vector3.Dot(rccCarController.transform.forward, goodPlace.forward);
                    if (dotProduct > 0.9f)
                    {
                        UIManager.Instance.parkingNearTreeButton.SetActive(true);
                    }
                    else
                    {
                        UIManager.Instance.parkingNearTreeButton.SetActive(false);
                    }
                }
                break;
            case State.parkingToTruck:

                if (CheckParking(rccCarController.transform, goodPlace))
                {
                    state = State.unGrabbing;
                    parkedLogTruck.GetReadyForPuttingTree();
                    ActivateGOArray(grabControls, true);
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.moveGrabbers);
                }
                break;
            case State.unGrabbing:
                // Once the release is reached, the log goes to the parked truck, the tree is
                // removed from Map, its GrabableCar component is destroyed, and the arm switches
                // to its return-to-default scheme.
                if (CheckReqs(state))
                {
                    parkedLogTruck.PutTheTree(currentCar.myLog.gameObject);
                    Map.Instance.Remove(currentCar.gameObject);
                    Destroy(currentCar);
                    state = State.moveArmToDefault;
                    ActivateGOArray(grabControls, false);
                    ActivateGOArray(moveTreeToTruckControls, true);
                    towTruckControls.SetControls(TowTruckControls.ControlScheme.moveArmToDefault);
                }
                break;
            case State.moveArmToDefault:
                // The drive button appears once the arm matches its default requirement; BTN_Drive
                // then finishes the cycle.
                if (CheckReqs(state))
                {
					UIManager.Instance.driveWithTreeButton.SetActive(CheckReqs(state));
                }
                break;
            default:
                Debug.Log("Default state!" + state);
                break;
        }
    }

    void ActivateGOArray(GameObject[] arr, bool on)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].SetActive(on);
        }
    }
    /// <summary>
    /// Returns false at the first part outside its tolerance. With the default 0.01, a value of
    /// 0.50 against a target of 0.505 passes and 0.52 fails; an entry with no indexes always
    /// passes.
    /// </summary>
    bool CheckReqs(ControlValuesReq cvq)
    {
        for (int i = 0; i < cvq.valueIndexes.Length; i++)
        {
            if (cvq.customSqrLimits)
            {
                if (Mathf.Abs(towTruckControls.controlableParts[cvq.valueIndexes[i]].currentValue - cvq.values[i]) > cvq.sqrLimits[i])
                {
                    return false;
                }
            }
            else
            {
                if (Mathf.Abs(towTruckControls.controlableParts[cvq.valueIndexes[i]].currentValue - cvq.values[i]) > 0.01f)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Uses the first entry whose state matches. With no match it logs and returns false, so the
    /// related button stays hidden and the state never advances.
    /// </summary>
    bool CheckReqs(TruckModes.State st)
    {
        for (int i = 0; i < controlValuesReqs.Length; i++)
        {
            if (controlValuesReqs[i].state == st)
            {
                return CheckReqs(controlValuesReqs[i]);
            }
        }
        Debug.Log("No match in controlValuesReqs");
        return false;
    }
    /// <summary>
    /// A Lerp with t = deltaTime closes that fraction of the remaining gap each frame, about 1.7%
    /// at 60 fps, so the approach slows as it nears. Once the squared distance drops under 0.001
    /// (about 0.03 units), it snaps position and rotation exactly and returns true; rotation plays
    /// no part in the test.
    /// </summary>
    public static bool CheckParking(Transform vehicleTr, Transform parkingPlace)
    {
        vehicleTr.position = Vector3.Lerp(vehicleTr.position, parkingPlace.position, Time.deltaTime);
        vehicleTr.rotation = Quaternion.Slerp(vehicleTr.rotation, parkingPlace.rotation, Time.deltaTime);

        if (Vector3.SqrMagnitude(vehicleTr.position - parkingPlace.position) < 0.001f)
        {
            vehicleTr.position = parkingPlace.position;
            vehicleTr.rotation = parkingPlace.rotation;
            return true;
        }
        return false;
    }
	/// <summary>
	/// Keeps returning true after the timer runs out, so a caller must leave its state or reload
	/// moviesTimer.
	/// </summary>
	bool CheckMovieTimer()
	{
		moviesTimer -= Time.deltaTime;
		if (moviesTimer <= 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}	
	/// <summary>
	/// The parent of a GoodPosition trigger is taken as the tree only while driving, so later
	/// triggers cannot swap trees during a task. goodPlace is the trigger's own transform, which is
	/// the target CheckParking moves toward.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
        if (other.CompareTag("GoodPosition") && checkMeInUpdate)
        {
            if (state == State.driving)
            {
                currentCar = other.transform.parent.GetComponent<GrabableCar>();
            }
            goodPlace = other.transform;
            isInsideParkingTrigger = true;
        }
        if (other.CompareTag("UnloadHere"))
        {
            isInsideUnloadTrigger = true;
            goodPlace = other.transform;
        }
    }
    /// <summary>
    /// Leaving a GoodPosition while driving forgets the tree, so parking must start from inside the
    /// trigger; both kinds of exit hide the shared parking button.
    /// </summary>
    void OnTriggerExit (Collider other)
	{
        if (state == State.driving && other.CompareTag("GoodPosition"))
        {
            currentCar = null;
        }

        if (other.CompareTag("GoodPosition") && checkMeInUpdate)
        {
            isInsideParkingTrigger = false;
            UIManager.Instance.parkingNearTreeButton.SetActive(false);
        }

        if (other.CompareTag("UnloadHere"))
        {
            isInsideUnloadTrigger = false;
            UIManager.Instance.parkingNearTreeButton.SetActive(false);
        }
		
	}
}

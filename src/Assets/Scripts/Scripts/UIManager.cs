/*
 * Relays UI button presses to the player's TruckModes and shows a tutorial line for its current
 * state. The scene's single instance is found on first access through Instance. Start binds
 * truckModes from the vehicle that MissionManager controls, and Update refreshes the text every
 * frame. ShowTime writes the timer text that WinPanel later copies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Starts at forUIstart so that the first SetTutorialText call sees a change and writes text.
    /// </summary>
    TruckModes.State state = TruckModes.State.forUIstart;

	private static UIManager _instance;
	/// <summary>
	/// Finds the scene object on first use and caches it; if none exists, it returns null.
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = GameObject.FindObjectOfType<UIManager>();

			return _instance;
		}
	}
    public Canvas RCCCanvas;
    public GameObject parkingNearTreeButton, grabTreeButton, cutTreeButton, workWithTreeButton, driveWithTreeButton;
    public TruckModes[] allTruckModes;
    public TruckModes truckModes;
    public Text tutorialText;
    bool RopeIsOn;
    public Sprite treeOnMap, targetOnMap;
    public Text timerText;
    public WinPanel winPanel;
    public GameObject LosePanel;
    
	void Start()
    {
        truckModes = MissionManager.Instance.controlableVehicle.GetComponent<TruckModes>();
		// Outside missions 2 to 4 the tutorial is one fixed line, and the component disables
		// itself, which stops Update from changing the text.
		if(MissionManager.Instance.missionIndex < 2 || MissionManager.Instance.missionIndex > 4)
		{
			tutorialText.text = "Drive to the target location";
			this.enabled = false;
		}
    }
    /// <summary>
    /// Rewrites the text only when the truck's state changes. States with no case here, such as
    /// parkingToTruck, moveArmForLogUnload, logUnloading and parkingTruck, keep the previous line.
    /// </summary>
    public void SetTutorialText()
    {
        if (state != truckModes.state)
        {
            state = truckModes.state;
            switch (state)
            {
                
                //Player drive
                case TruckModes.State.driving:
                    tutorialText.text = "Find target tree and park in the green area";
                    break;
                case TruckModes.State.parking:
                    tutorialText.text = "Parking...";
                    break;


                case TruckModes.State.moveArmsToGrab:
                    tutorialText.text = "Move grabber closer to tree root";
                    break;
                case TruckModes.State.grabbing:
                    tutorialText.text = "Grab tree and cut it down";
                    break;
                case TruckModes.State.sawing:
                    tutorialText.text = "Cut down a tree...";
                    break;
                case TruckModes.State.moveArmForTreeRolling:
                    tutorialText.text = "Lift up this tree for further processing";
                    break;
                case TruckModes.State.treeRollingUp:
                    tutorialText.text = "To make a fine log move tree down";
                    break;
                case TruckModes.State.transformTreeToLog:
                    tutorialText.text = "Processing...";
                    break;
                case TruckModes.State.treeRollingDown:
                    tutorialText.text = "Now move log up";
                    break;
                case TruckModes.State.moveArmForLogMoveToTruck:
                    tutorialText.text = "Lift down arms with log for further transportation";
                    break;
                case TruckModes.State.drivingToTruck:
                    tutorialText.text = "Park at the back of the truck";
                    break;
                case TruckModes.State.unGrabbing:
                    tutorialText.text = "Release log";
                    break;
                case TruckModes.State.moveArmToDefault:
                    tutorialText.text = "Move grabber arm to its default state";
                    break;

				case TruckModes.State.drivingTruck:
				tutorialText.text = "Drive to the target location";
				break;
            }
        }
    }

    void Update()
    {
        SetTutorialText();
    }

    public void ShowTime(string result)
    {
        timerText.text = result;
    }

    public void BTN_StartParking()
    {
        truckModes.BTN_StartParking();
    }
    public void BTN_GrabTheTree()
    {
        truckModes.BTN_GrabTheTree();
    }
    public void BTN_CutTheTree()
    {
        truckModes.BTN_CutTheTree();
    }
    public void BTN_WorkWithTree()
    {
        truckModes.BTN_WorkWithTree();
    }
    public void BTN_DriveWithTree()
    {
    }
    /// <summary>
    /// Hands the respawn to CarRecovery, the same call UnderWaterRestore makes when the vehicle
    /// touches the water trigger.
    /// </summary>
    public void BTN_Respawn()
    {
        CarRecovery.Instance.StartRecovery();
    }

    public void BTN_Drive()
    {
        truckModes.BTN_Drive();
    }
}

/*
 * Sets up and runs one timed mission. Awake reads the chosen location and level from PlayerPrefs
 * and picks that location's forest. It then decides which vehicle is driven, where the tractor
 * starts, the target, the trees to cut and the time budget. Trees are handed out one at a time
 * through TreeCutted, and the last one triggers Win, which scores by remaining time and unlocks
 * the next level. Update counts down once per second and calls Lose at zero. Map.Start reads
 * controlableVehicle, which Awake sets before any Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    private static MissionManager _instance;

    public GameObject tractor;
    public GameObject truck;
    public GameObject parkedTruck;
    public GameObject controlableVehicle;
    public int currentVehicle; // 0 - tractor, 1 - truck

    public GameObject targetPosition;
    public GameObject sawMill;

    public Transform tractorStartPosition;
    public Transform truckStartPosition;

    public int locationIndex; 
    [HideInInspector]
    public int missionIndex; //=levelIndex

    [System.Serializable]
    public class Forest
    {
        public GrabableCar[] trees;
        public GameObject truckParkingPlace;
        public GameObject tractorPosition;
    }
    public Forest[] forests;

    public Forest forest;
    public GrabableCar[] targetTrees;
    /// <summary>
    /// In Awake it first holds how many leading trees are already stumps, for SetForest. It is then
    /// reset to 0 to index targetTrees.
    /// </summary>
    private int currentTree;

    float timeLeft = 120;
    float timeAtTheBeginning = 120;

    public static MissionManager Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<MissionManager>();
            return _instance;
        }
    }

    /// <summary>
    /// True activates the tractor and the parked truck and hides the drivable truck. False drives
    /// the truck and hides its parked copy.
    /// </summary>
    void SetVehicles(bool tractorIsOn)
    {
        tractor.SetActive(tractorIsOn);

        if (tractorIsOn)
        {
            truck.SetActive(false);
            parkedTruck.SetActive(true);

            controlableVehicle = tractor;
            currentVehicle = 0;
        }
        else
        {
            truck.SetActive(true);
            parkedTruck.SetActive(false);

            controlableVehicle = truck;
            currentVehicle = 1;
        }
    }

    void Awake()
    {
        // Tells the menu on its next Start to reopen level selection.
        PlayerPrefs.SetInt("fromGame", 1);

        locationIndex = PlayerPrefs.GetInt("currentLocation");
        missionIndex = PlayerPrefs.GetInt("levelCurrent", 0);

        forest = forests[locationIndex];

        parkedTruck.transform.position = forest.truckParkingPlace.transform.position;
        parkedTruck.transform.rotation = forest.truckParkingPlace.transform.rotation;

        // Missions 0 and 6 drive the tractor with TruckModes disabled. Missions 1 and 5 drive the
        // truck while the tractor stands frozen. Missions 2 to 4 cut 1, 2 or 3 trees with 120, 240
        // or 360 seconds.
        switch(missionIndex)
        {
            case 0:
                SetVehicles(true);

                //start position for loading a log
                tractor.GetComponent<TruckModes>().enabled = false;
                tractor.GetComponent<DrivingMission>().isActiv = true;
                tractorStartPosition = sawMill.transform;

                targetPosition.transform.position = forest.tractorPosition.transform.position;

                timeAtTheBeginning = 120;
                break;
            case 1:
                SetVehicles(false);
                
                truck.transform.position = sawMill.transform.position;
                targetPosition.transform.position = forest.truckParkingPlace.transform.position;

                tractor.SetActive(true);
                tractorStartPosition = forest.tractorPosition.transform;

                //Stop the tractor
                tractor.GetComponent<RCCCarControllerV2>().canControl = false;
                tractor.GetComponent<Rigidbody>().isKinematic = true;

                timeAtTheBeginning = 120;
                break;
            case 2:
                SetVehicles(true);

                targetTrees = new GrabableCar[1]{forest.trees[0]};
                tractorStartPosition = forest.tractorPosition.transform;
                Map.Instance.Remove(targetPosition);

                timeAtTheBeginning = 120;
                break;
            case 3:
                SetVehicles(true);
                // Mission 3 cuts trees 1 and 2, so SetForest shows tree 0, cut in mission 2, as a
                // stump.
                currentTree = 1;

                targetTrees = new GrabableCar[2] { forest.trees[1], forest.trees[2] };
                tractorStartPosition = forest.tractorPosition.transform;
                Map.Instance.Remove(targetPosition);

                timeAtTheBeginning = 240;
                break;
            case 4:
                SetVehicles(true);
                currentTree = 3;

                targetTrees = new GrabableCar[3] { forest.trees[3], forest.trees[4], forest.trees[5] };
                tractorStartPosition = forest.tractorPosition.transform;
                Map.Instance.Remove(targetPosition);

                timeAtTheBeginning = 360;
                break;
            case 5:
                SetVehicles(false);
                
                targetPosition.transform.position = sawMill.transform.position;

                tractor.SetActive(true);
                tractorStartPosition = forest.tractorPosition.transform;

                //Stop the tractor
                tractor.GetComponent<RCCCarControllerV2>().canControl = false;
                tractor.GetComponent<Rigidbody>().isKinematic = true;

                timeAtTheBeginning = 120;
                break;
            case 6:
                SetVehicles(true);

                //start position for loading a log
                tractor.GetComponent<TruckModes>().enabled = false;
                tractor.GetComponent<DrivingMission>().isActiv = true;
                tractorStartPosition = forest.tractorPosition.transform;

                // Here targetPosition becomes the saw mill object itself rather than being moved.
                targetPosition = sawMill;

                timeAtTheBeginning = 120;
                break;
            default:
                break;
        }
        // Each later location loses 10 seconds; for example, mission 4 at location 2 gets 360 - 20
        // = 340 seconds.
        timeAtTheBeginning -= 10*locationIndex;
        timeLeft = timeAtTheBeginning;

        tractor.transform.position = tractorStartPosition.position;
        tractor.transform.rotation = tractorStartPosition.rotation;

        SetForest();
        // Reset after SetForest so that it indexes targetTrees from the first target.
        currentTree = 0;
        if (currentTree < targetTrees.Length)
        {
            ActivateTree();
        }

        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Starting game (location, level) ", locationIndex.ToString(), missionIndex.ToString());
    }

    //set tree for every case (stump/stay/work)
    void SetForest()
    {
        // The three loops share i, so the trees fall into consecutive ranges. Mission 4
        // (currentTree 3, three targets) gives stumps 0 to 2, work 3 to 5, and stay from 6 onward.
        int i = 0;        
        for (; i < currentTree; i++)
        {
            forest.trees[i].treeDestiny = GrabableCar.TreeDestiny.stump;
        }
        for (; i < currentTree + targetTrees.Length; i++) 
        {
            forest.trees[i].treeDestiny = GrabableCar.TreeDestiny.work;
        }
        for (; i < forest.trees.Length; i++)
        {
            forest.trees[i].treeDestiny = GrabableCar.TreeDestiny.stay;
        }        
    }

    void ActivateTree()
    {
        // Marks the tree on the map before activating it.
        Map.Instance.AddNew(targetTrees[currentTree].gameObject, UIManager.Instance.treeOnMap);
        targetTrees[currentTree].ActivateTree();
    }

    public void TreeCutted()
    {
        // Moves to the next target tree, or wins after the last one.
        currentTree++;
        if (currentTree < targetTrees.Length)
        {
            ActivateTree();
        }
        else
        {
            Win();
        }
    }

    public void Win()
    {
        GameController.Instance.SetTimeScale(0);
        int stars = 1;
        int money = 100;
        // Thresholds are fractions of the starting time. With 120 seconds, more than 36 left earns
        // 3 stars and 500 money, more than 18 left earns 2 stars and 250, and otherwise 1 star and
        // 100.
        if (timeLeft > timeAtTheBeginning * 0.3f)
        {
            stars = 3;
            money = 500;
        }
        else if (timeLeft > timeAtTheBeginning * 0.15f)
        {
            stars = 2;
            money = 250;
        }
        else
        {
            stars = 1;
            money = 100;
        }

        GameController.Instance.UpdateMoney(money);

        PlayerPrefs.SetInt("levelStars_" + locationIndex + "_" + missionIndex, stars);

        // A missing or -1 next level is set to 0, which the menu treats as playable with no stars.
        // A next level that has already been played keeps its stars.
        int nextLevel = PlayerPrefs.GetInt("levelStars_" + locationIndex + "_" + (missionIndex + 1), -1);
        if (nextLevel == -1)
        {
            PlayerPrefs.SetInt("levelStars_" + locationIndex + "_" + (missionIndex + 1), 0);
        }

        UIManager.Instance.winPanel.ShowWinPanel(stars, money);

        GBNHZshow.Instance.ShowNow();
        Debug.Log("Win");
        
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player win (location, level) ", locationIndex.ToString(), missionIndex.ToString());
    }

    void Update()
    {
        ShowTime();
    }

    string result;
    float showTimer;

    void ShowTime()
    {
        showTimer += Time.deltaTime;
        if (showTimer > 1)
        {
            // Subtracting 1 instead of zeroing keeps the leftover fraction, so ticks stay one
            // second apart on average.
            showTimer--;
            timeLeft--;
            if (timeLeft <= 0)
            {
                Lose();
            }
            result = "";
            int timeRes = (int)timeLeft;
            // Seconds below 10 get a leading zero: 65 shows as 1:05 and 130 as 2:10.
            if (timeRes % 60 < 10)
            {
                result += (timeRes / 60) + ":0" + (timeRes % 60);
            }
            else
            {
                result += (timeRes / 60) + ":" + (timeRes % 60);
            }
        }
        // Sent every frame; it stays empty until the first full second has passed.
        UIManager.Instance.ShowTime(result);
    }

    void Lose()
    {
        UIManager.Instance.LosePanel.SetActive(true);
        GameController.Instance.SetTimeScale(0);

        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player lose (location, level) ", locationIndex.ToString(), missionIndex.ToString());
    }

    public void ExtraTimeReward()
    {
        // Adds a minute, hides the lose panel and resumes time.
        timeLeft += 60;
        UIManager.Instance.LosePanel.SetActive(false);
        GameController.Instance.SetTimeScale(1);
        
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player uses extra time reward (location, level) ", locationIndex.ToString(), missionIndex.ToString());
    }
}

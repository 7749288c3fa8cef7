/*
 * Runs the menu's garage, shop and level selection, with all progress kept in PlayerPrefs. That
 * covers money, which vehicles and levels are open (marked by whether a key exists), upgrade
 * levels per vehicle, stars per level, and the chosen location and level. Button handlers change
 * those keys and then call UpdateVehicle or UpdateLevels, which reread PlayerPrefs and redraw the
 * UI. Purchases may queue an ad, and Update shows it once its delay has passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a vehicle's display name, purchase price, starting levels for its four upgrade slots and
/// the labels for those slots.
/// </summary>
public class Vehicle
{
    public string Name;
    public int Cost;
    public float MaxSpeed;
    public float Acceleration;
    public float Turning;
    public float TurboCapacity;
    public string[] parametersNames;
    
    public Vehicle(string name, int cost, float maxSpeed, float acceleration, float turning, float turboCapacity, string[] paramNames)
    {
        this.Name = name;
        this.Cost = cost;
        this.MaxSpeed = maxSpeed;
        this.Acceleration = acceleration;
        this.Turning = turning;
        this.TurboCapacity = turboCapacity;
        this.parametersNames = paramNames;
    }
}

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Top level for every upgrade slot. Bars fill as level divided by this, so level 2 shows a
    /// quarter-full bar.
    /// </summary>
    private const int MAX_UPGRADE = 8;

    private static MenuManager _instance;  // Static instance of MenuManager, which allows it to be accessed by any other script.

    public GameObject[] VehiclesOnScene;

    //the name of the variables for different types of vehicles should end with '_<type_index>'
    private Vehicle[] Vehicles = { new Vehicle("Log Harvester", 0, 0, 0, 0, 0, new string[] { "Driving", "", "Arm speed", "Wood processing" }),
                                   new Vehicle("Truck", 0, 0, 0, 0, 0, new string[] { "Max speed", "", "Steering", "Power" }) };
    /// <summary>
    /// Index into both Vehicles and VehiclesOnScene, reloaded from the current_vehicle key in
    /// UpdateVehicle.
    /// </summary>
    private int CurrentVehicle;

    public GameObject BTN_Left;
    public GameObject BTN_Right;
    public Text Text_VehicleName;
    public Text[] UpgradeNames;
    public Image[] UpgradeBars;
    //bars of how much improvements are possible to purchase now
    public Image[] UpgradeBarsPossible;

    /// <summary>
    /// Price to open each LevelLocks entry by index; for example, BTN_TryToBuyLevel(2) costs 1000.
    /// </summary>
    private int[] Level_Costs = { 600, 750, 1000, 1350, 1800, 2350 };

    /// <summary>
    /// Price of the next step, indexed by the slot's current level: going from level 3 to level 4
    /// costs 500. Only levels 0 to 7 have an entry.
    /// </summary>
    private int[] UpgradeCosts = { 100, 200, 300, 500, 800, 1300, 2100, 3400 };

    private int[] UpgradeLevels = new int[4];
    /// <summary>
    /// Upper bound for buying in each slot; UpdateVehicle sets every entry to MAX_UPGRADE.
    /// </summary>
    private int[] UpgradeLevelsPossible = new int[4];

    public Text[] UpgradeCostsTexts;
    public GameObject[] UpgradeButtons;

    public Text Text_Money;

    public GameObject BTN_BuyVehicle;
    public GameObject Image_PurchasedVehicle;
    public Text Text_BuyVehicleCost;
    public GameObject UnavailableSign;

    private bool vehicleOpen;

    /// <summary>
    /// In the shop, locked vehicles can be browsed and bought and upgrade buttons appear. Outside
    /// it, only open vehicles can be selected.
    /// </summary>
    public bool InsideShopWindow;
    
    //for locks on menu
    public GameObject[] LevelLocks;

    public Button Button_QuickRace;
    
    /// <summary>
    /// Static, so the ad schedule is shared by every MenuManager instance. A queued ad shows after
    /// this Time.time, and no new ad is queued before it.
    /// </summary>
    private static float adsTimer;
    private static bool needToShowAds = false;
    private float adsDelay = 4.5f;

    private float adsCooldown;

    /// <summary>
    /// Counts successful upgrade purchases only; every third one tries to queue an ad.
    /// </summary>
    private static int upgradeAdsCounter = 0;

    private int currentLocation;
    private int currentLevel;     
    
    [Header("Level select")]
    public SingleLevel[] singleLevels;
    public Sprite starOn;
    public Sprite starOff;

    [Header("Start from game")]
    public GameObject mainScreen;
    public GameObject levelSelectScreen;


    public static MenuManager Instance
    {
        get
        {
            if (_instance == null)  // If no instance has been created, search the scene for one.
            {
                _instance = FindObjectOfType<MenuManager>();
            }

            return _instance;  // Return instance of the singleton class.
        }
    }

    private void Start()
    {
        // Each Vehicles entry is paired with the scene object at the same index.
        if (Vehicles.Length != VehiclesOnScene.Length) 
        {
            Debug.LogError("Vehicles.Length != VehiclesOnScene.Length");
        }
        // First-run keys must be written before UpdateMoney(0) creates the money key that
        // SetStartParameters checks for.
        SetStartParameters();
        Time.timeScale = 1;
        UpdateVehicle();
        UpdateMoney(0);
        UpdateLevels();

        StartFromGame();
    }

    void StartFromGame()
    {
        // MissionManager.Awake sets fromGame to 1, so returning from a mission reopens level
        // selection for the last location. The flag is then cleared so that a fresh launch shows
        // the main screen.
        if (PlayerPrefs.GetInt("fromGame") == 1) 
        {
            BTN_SelectLocation(PlayerPrefs.GetInt("currentLocation"));

            levelSelectScreen.SetActive(true);
            mainScreen.SetActive(false);
        }

        PlayerPrefs.SetInt("fromGame", 0);
    }

    void SetStartParameters()
    {
        // A missing money key means a first run. Vehicles 0 and 1 are opened. For each of four
        // locations, level 0 gets 0 stars (playable) and every other level gets -1 (locked).
        if (!PlayerPrefs.HasKey("money")) 
        {
            //open woodCutter
            PlayerPrefs.SetInt("vehicle_open_" + 0, 1);
            //open truck
            PlayerPrefs.SetInt("vehicle_open_" + 1, 1);

            //set empty locations
            for (int l = 0; l < 4; l++)
            {
                //open the first level
                PlayerPrefs.SetInt("levelStars_" + l + "_0", 0);

                //close other levels
                for (int i = 1; i < singleLevels.Length; i++)
                {
                    PlayerPrefs.SetInt("levelStars_" + l + "_" + i, -1);
                }
            }
        }
    }

    void Update()
    {
        // Shows a queued ad once Time.time passes adsTimer, that is, adsDelay seconds after
        // TryToShowADS queued it.
        if (needToShowAds && adsTimer < Time.time)
        {
            GBNHZshow.Instance.ShowNow();
            needToShowAds = false;
        }
    }

    /// <summary>
    /// Rebuilds the vehicle panel from PlayerPrefs. It picks the vehicle, sets the arrows, shows
    /// its model, seeds upgrade defaults on first view, then loads the levels and updates bars,
    /// cost texts and buttons.
    /// </summary>
    void UpdateVehicle()
    {
        CurrentVehicle = PlayerPrefs.GetInt("current_vehicle");
        // Outside the shop, a locked selection falls back to vehicle 0 and is saved that way.
        if (!InsideShopWindow && !PlayerPrefs.HasKey("vehicle_open_" + CurrentVehicle))
        {
            //vehicle is not open, while it is not shopping time
            CurrentVehicle = 0;
            PlayerPrefs.SetInt("current_vehicle", 0);
        }

        //BTN_Left
        if (CurrentVehicle == 0)
        {
            BTN_Left.SetActive(false);
        }
        else
        {
            BTN_Left.SetActive(true);
        }
        //BTN_Right
        if (CurrentVehicle >= VehiclesOnScene.Length - 1)
        {
            BTN_Right.SetActive(false);
        }
        else
        {
            //count if there are open vehicles
            if (InsideShopWindow)
            {
                BTN_Right.SetActive(true);
            }
            else
            {
                bool moreAvailableVehicles = false;
                for (int i = CurrentVehicle + 1; i < VehiclesOnScene.Length; i++)
                {
                    if (PlayerPrefs.HasKey("vehicle_open_" + i))
                    {
                        moreAvailableVehicles = true;
                    }
                }
                if (moreAvailableVehicles)
                {
                    BTN_Right.SetActive(true);
                }
                else
                {
                    BTN_Right.SetActive(false);
                }
            }
        }
        //enables only necessary vehicle
        for (int i = 0; i < VehiclesOnScene.Length; i++)
        {
            if (i == CurrentVehicle)
            {
                VehiclesOnScene[i].SetActive(true);
            }
            else
            {
                VehiclesOnScene[i].SetActive(false);
            }
        }

        Text_VehicleName.text = Vehicles[CurrentVehicle].Name;

        //set up every upgrade in vehicle. both if it is new and not.
        if (!PlayerPrefs.HasKey("vehicle_" + CurrentVehicle + "_upgrade_0"))
        {
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_0", Vehicles[CurrentVehicle].MaxSpeed);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_1", Vehicles[CurrentVehicle].Acceleration);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_2", Vehicles[CurrentVehicle].Turning);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_3", Vehicles[CurrentVehicle].TurboCapacity);
        }
        for (int i = 0; i < Vehicles[CurrentVehicle].parametersNames.Length; i++)
        {
            UpgradeNames[i].text = Vehicles[CurrentVehicle].parametersNames[i];
        }
        //load each upgrade level of current vehicle
        UpgradeLevels[0] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_0", Vehicles[CurrentVehicle].MaxSpeed);
        UpgradeLevels[1] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_1", Vehicles[CurrentVehicle].Acceleration);
        UpgradeLevels[2] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_2", Vehicles[CurrentVehicle].Turning);
        UpgradeLevels[3] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_3", Vehicles[CurrentVehicle].TurboCapacity);
        
        UpgradeLevelsPossible[0] = MAX_UPGRADE;
        UpgradeLevelsPossible[1] = MAX_UPGRADE;
        UpgradeLevelsPossible[2] = MAX_UPGRADE;
        UpgradeLevelsPossible[3] = MAX_UPGRADE;
        
        vehicleOpen = PlayerPrefs.HasKey("vehicle_open_" + CurrentVehicle);
        // An open vehicle hides the buy button and lock sign and allows a quick race. For a locked
        // vehicle, the shop shows its price and buy button; elsewhere the unavailable sign shows
        // instead.
        if (vehicleOpen)
        {
            BTN_BuyVehicle.SetActive(false);
            UnavailableSign.SetActive(false);

            Button_QuickRace.interactable = true;
            
            if (InsideShopWindow)
            {
                Image_PurchasedVehicle.SetActive(true);
            }
            else
            {
                Image_PurchasedVehicle.SetActive(false);
            }
        }
        else
        {
            Button_QuickRace.interactable = false;
            
            if (InsideShopWindow)
            {   
                UnavailableSign.SetActive(false);
                Text_BuyVehicleCost.text = Vehicles[CurrentVehicle].Cost.ToString();
                BTN_BuyVehicle.SetActive(true);
                Image_PurchasedVehicle.SetActive(false);
            }
            else
            {
                UnavailableSign.SetActive(true);
                BTN_BuyVehicle.SetActive(false);
                Image_PurchasedVehicle.SetActive(true);
            }
        }

        for (int i = 0; i < UpgradeLevels.Length; i++)
        {
            UpgradeBars[i].fillAmount = (float)UpgradeLevels[i] / MAX_UPGRADE;

            // At MAX_UPGRADE the cost text is left as it was, since UpgradeCosts has no entry for
            // that level.
            if (UpgradeLevels[i] < MAX_UPGRADE)
            {
                UpgradeCostsTexts[i].text = UpgradeCosts[UpgradeLevels[i]].ToString();
            }

            // Upgrade buttons show only in the shop, for an open vehicle, in a slot below its
            // limit.
            if (InsideShopWindow && vehicleOpen && UpgradeLevels[i] < UpgradeLevelsPossible[i])
            {
                UpgradeButtons[i].SetActive(true);
            }
            else
            {
                UpgradeButtons[i].SetActive(false);
            }
        }
    }    

    /// <summary>
    /// index is a step such as +1 or -1. In the shop it moves straight to the neighbouring vehicle.
    /// Otherwise it keeps stepping that way until it reaches a vehicle whose open key exists.
    /// </summary>
    public void BTN_ChangeVehicle(int index)
    {
        if (InsideShopWindow)
        {
            PlayerPrefs.SetInt("current_vehicle", PlayerPrefs.GetInt("current_vehicle") + index);
        }
        else
        {
            //find the next available vehicle (may be it is unnecessary, and it is enough to just change the model) 
            bool cycle = true;
            int count = PlayerPrefs.GetInt("current_vehicle") + index;
            while (cycle)
            {
                if (PlayerPrefs.HasKey("vehicle_open_" + count))
                {
                    PlayerPrefs.SetInt("current_vehicle", count);
                    cycle = false;
                }
                if (count < 0 || count > VehiclesOnScene.Length)
                {
                    Debug.LogError("Atata! Shame on you.");
                }
                count += index;
            }
        }

        UpdateVehicle();
    }

    public void BTN_TryToBuyUpgrade(int index)
    {
        // The price is read at the slot's current level. On success, money drops and the stored
        // level rises by one; for example, level 3 with 1000 money leaves 500 money and level 4.
        if (PlayerPrefs.GetInt("money") >= UpgradeCosts[UpgradeLevels[index]])
        {
            UpdateMoney(-UpgradeCosts[UpgradeLevels[index]]);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + index, UpgradeLevels[index] + 1);

            //try to show ADS
            upgradeAdsCounter++;
            // Because the static counter survives across menus, the 3rd, 6th, 9th and later
            // successful purchases queue an ad.
            if (upgradeAdsCounter % 3 == 0)
            {
                TryToShowADS();
            }

			LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Player bought upgrade (vehicle, upgrade) ", CurrentVehicle.ToString(), index.ToString());
        }
        UpdateVehicle();
    }

    public void BTN_TryToBuyVehicle()
    {
        if (PlayerPrefs.GetInt("money") >= Vehicles[CurrentVehicle].Cost)
        {
            UpdateMoney(-Vehicles[CurrentVehicle].Cost);
            PlayerPrefs.SetInt("vehicle_open_" + CurrentVehicle, 1);

			LANRIDORFlurry.Instance.pSetEventKeyVal ("Player bought vehicle ", CurrentVehicle.ToString());
        }
        UpdateVehicle();

        // An ad is attempted whether or not the purchase went through.
        TryToShowADS();
    }

    public void BTN_TryToBuyLevel(int index)
    {
        if (PlayerPrefs.GetInt("money") >= Level_Costs[index])
        {
            UpdateMoney(-Level_Costs[index]);
            // UpdateLevels then hides the lock of each level whose level_open key exists.
            PlayerPrefs.SetInt("level_open_" + index, 1);

			LANRIDORFlurry.Instance.pSetEventKeyVal ("Player bought level ", index.ToString());
        }
        UpdateLevels();

        TryToShowADS();
    }

    public void BTN_SelectLocation(int index)
    {
        currentLocation = index;
        // Saved so that a return from a mission can reopen this location. Each level shows its
        // stored star count, where -1 marks a locked level.
        PlayerPrefs.SetInt("currentLocation", currentLocation);

        for (int i = 0; i < singleLevels.Length; i++)
        {
            string starsName = "levelStars_" + currentLocation + "_" + i;
            singleLevels[i].SetStars(PlayerPrefs.GetInt(starsName));
        }
        
        LANRIDORFlurry.Instance.pSetEventKeyVal ("Player select location ", index.ToString());
    }

    public void BTN_EnterShop(bool Enter)
    {
        InsideShopWindow = Enter;
        UpdateVehicle();
    }

    public void BTN_ApplicationQuit()
    {
        // Quit is looked up by name one second later, so the method name must stay as it is.
        Invoke("Quit", 1);
    }

    private void TryToShowADS()
    {
        // Queues at most one ad per adsDelay window: a request while adsTimer is still ahead is
        // ignored.
        if (Time.time > adsTimer)
        {
            needToShowAds = true;
            adsTimer = Time.time + adsDelay;
        }
    }

    void Quit()
    {
        Application.Quit();
    }
    
    public void BTN_SelectLevel(int index)
    {
        // levelCurrent is read by MissionManager.Awake to choose the mission setup.
        PlayerPrefs.SetInt("levelCurrent", index);
        currentLevel = index;
        
        LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Player select level (location, level) ", currentLocation.ToString(), index.ToString());
    }

    public void BTN_QuickRaceStart()
    {
        // Restores normal time before loading scene index 1.
        Time.timeScale = 1;
        
        LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Player start level MM (location, level) ", currentLocation.ToString(), currentLevel.ToString());
        Application.LoadLevel(1);
    }

    public void UpdateMoney(int amount)
    {
        // amount is negative for purchases. UpdateMoney(0) just writes and shows the current
        // total.
        int m = PlayerPrefs.GetInt("money") + amount;
        PlayerPrefs.SetInt("money", m);
        Text_Money.text = m.ToString();
    }

    public void UpdateLevels()
    {
        for (int i = 0; i < LevelLocks.Length; i++)
        {
            if (PlayerPrefs.HasKey("level_open_" + i))
            {
                LevelLocks[i].SetActive(false);
            }
            else
            {
                LevelLocks[i].SetActive(true);
            }
        }
    }
}

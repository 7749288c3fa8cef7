/*
 * Spawns civilian traffic at waypoints outside the camera's view. Start collects every WP in the
 * scene and spawns six cars. Each spawn that gives up is counted in lostCars, and Update retries
 * one of them per second.
 */
using UnityEngine;

public class Traffic : MonoBehaviour {

	static Traffic _instance;
    GameObject NPC;

    public GameObject[] CriminalPrefab;

    public WP[] wp;

    private Transform camTrans;

    bool doesNotSpawnedYet;
    int infinityBreaker;

    int lostCars;

    float Timer;

    public static Traffic instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<Traffic>();

            return _instance;
        }
    }

    /// <summary>
    /// Camera.main is looked up once and then cached.
    /// </summary>
    public Transform CamTrans
    {
        get
        {
            if (camTrans == null)
                camTrans = Camera.main.transform;

            return camTrans;
        }
    }

	// Use this for initialization
	void Start () 
    {
        wp = FindObjectsOfType<WP>();

        for (int i = 0; i < 6; i++)
        {
            SpawnRandomNPC();
        }

    }

	// Update is called once per frame
	void Update () 
    {

        if (lostCars > 0 && Timer < Time.time)
        {
            SpawnRandomNPC();
            lostCars--;
            Timer = Time.time + 1f;
        }
		
	}

    public void SpawnRandomNPC()
    {

        // Tries random waypoints until one passes the distance and view tests, giving up after 101
        // attempts.
        doesNotSpawnedYet = true;
        infinityBreaker = 0;


        while (doesNotSpawnedYet)
        {
            int randomInt = Random.Range(0, wp.Length);

            infinityBreaker++;

            // A squared XZ distance between 4000 and 50000 means about 63 to 224 units away; a dot
            // product below 0.7 puts the point more than about 46 degrees off the camera's
            // forward.
            if ((new Vector2(CamTrans.position.x - wp[randomInt].transform.position.x, CamTrans.position.z - wp[randomInt].transform.position.z).sqrMagnitude < 50000f)
                && (new Vector2(CamTrans.position.x - wp[randomInt].transform.position.x, CamTrans.position.z - wp[randomInt].transform.position.z).sqrMagnitude > 4000f)
                && (Vector3.Dot((wp[randomInt].transform.position - CamTrans.position).normalized, CamTrans.forward) < 0.7f)
                )
            {
                NPC = Instantiate(CriminalPrefab[Random.Range(0, CriminalPrefab.Length)], wp[randomInt].transform.position, Quaternion.identity);
                NPC.GetComponent<Car>().current_wp = wp[randomInt].transform;
                NPC.GetComponent<Car>().botType = Car.BotType.Civil;
                NPC.name = "CarBotCivil";
                NPC.tag = "CanDamage";

                // Hides MyTube and removes CriminalStats, so the car runs only as a Civil bot.
                NPC.GetComponent<CriminalStats>().MyTube.SetActive(false);
                Destroy(NPC.GetComponent<CriminalStats>());

                doesNotSpawnedYet = false;
            }

            if (infinityBreaker > 100)
            {
                Debug.Log("<color=magenta>Can't spawn car</color>");
                lostCars++;
                doesNotSpawnedYet = false;
            }
        }
    }

}

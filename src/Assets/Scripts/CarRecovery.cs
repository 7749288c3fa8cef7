using UnityEngine;

public class CarRecovery : MonoBehaviour
{
    private static CarRecovery _instance;

    public static CarRecovery Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<CarRecovery>();
            return _instance;
        }
    }

    //back on the road at the nearest waypoint, upright, with the same heading
    public void StartRecovery()
    {
        GameObject vehicle = MissionManager.Instance.controlableVehicle;
        vehicle.GetComponent<RespawnFromUnderwater>().RespawnAtNearestWP();
        vehicle.transform.rotation = Quaternion.Euler(0, vehicle.transform.eulerAngles.y, 0);
    }
}

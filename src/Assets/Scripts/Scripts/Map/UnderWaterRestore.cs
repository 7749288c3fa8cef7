using UnityEngine;

public class UnderWaterRestore : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the vehicle the player controls starts a recovery; any other collider entering the
    /// water is ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == MissionManager.Instance.controlableVehicle)
        {
            CarRecovery.Instance.StartRecovery();
        }
    }
}

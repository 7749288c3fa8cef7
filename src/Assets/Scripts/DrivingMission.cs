using UnityEngine;

public class DrivingMission : MonoBehaviour
{
    private const float targetDistance = 5f;
    public bool isActiv;

    //on the ground plane: a recovered vehicle is dropped from above the road
    void Update()
    {
        Vector3 toTarget = MissionManager.Instance.targetPosition.transform.position - transform.position;
        if (isActiv && toTarget.x * toTarget.x + toTarget.z * toTarget.z < targetDistance * targetDistance)
        {
            isActiv = false;
            MissionManager.Instance.Win();
        }
    }
}

using UnityEngine;

public class DrivingMission : MonoBehaviour
{
    private const float targetDistance = 5f;
    public bool isActiv;

    void Update()
    {
        if (isActiv && (transform.position - MissionManager.Instance.targetPosition.transform.position).sqrMagnitude < targetDistance * targetDistance)
        {
            isActiv = false;
            MissionManager.Instance.Win();
        }
    }
}

/*
 * Each frame steers a traffic car straight at its waypoint, choosing one of that waypoint's next
 * entries at random once within 1 unit, and moves it at the brake-zone speed while inBrakeZone is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

//a traffic car, driving from waypoint to waypoint
public class Car : MonoBehaviour
{
    public enum BotType
    {
        Civil
    }
    public BotType botType;
    public Transform current_wp;
    public bool inBrakeZone;
    public float speed = 8f;
    public float brakeZoneSpeed = 3f;

    void Update()
    {
        if ((current_wp.position - transform.position).sqrMagnitude < 1f)
        {
            List<Transform> next = current_wp.GetComponent<WP>().next_wps;
            current_wp = next[Random.Range(0, next.Count)];
        }
        transform.LookAt(current_wp);
        transform.position = transform.position + transform.forward * (inBrakeZone ? brakeZoneSpeed : speed) * Time.deltaTime;
    }
}

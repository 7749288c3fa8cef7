/*
 * Holds a mission's task list and a parallel list of objects, one per task.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour 
{
	public Transform tractorPosition;
	public Transform truckPosition;

	public enum Task
	{
		driveTruck,
		driveTractor,
		parking,
		grabTree,
		workWithTree,
		putTreeInTruck,
		moveArmToDefault,

		fullCycle = 100
	}

	public List<Task> tasks;
	//same length
	public List<GameObject> taskObjects;

	public int logsInTruckAmount;
    
    public void SetStartParameters()
    {
        while (tasks.Count > taskObjects.Count)
        {
            Debug.Log("<color=magenta>tasks.Count > taskObjects.Count. Not cool, man.</color>");
            taskObjects.Add(null);
        }
        for (int i = 0; i < tasks.Count; i++)
        {
            // Each fullCycle is expanded in place into driveTractor, parking, grabTree,
            // workWithTree, putTreeInTruck and moveArmToDefault. The five inserts go at the same
            // index in reverse order, and the task's object is copied so that all six steps share
            // it.
            if (tasks[i] == Task.fullCycle)
            {
                tasks[i] = Task.moveArmToDefault;
                tasks.Insert(i, Task.putTreeInTruck);
                tasks.Insert(i, Task.workWithTree);
                tasks.Insert(i, Task.grabTree);
                tasks.Insert(i, Task.parking);
                tasks.Insert(i, Task.driveTractor);
                for(int j = 0; j < 5; j++)
                    taskObjects.Insert(i, taskObjects[i]);
            }
        }
    }
}

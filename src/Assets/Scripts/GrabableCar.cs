using UnityEngine;

//a tree of the forest, cut by the harvester
public class GrabableCar : MonoBehaviour
{
    public enum TreeDestiny
    {
        stay, work, stump
    }
    public TreeDestiny treeDestiny;
    public float grabTime;

    public GameObject myTree;
    public GameObject myStump;
    public GameObject myLog;
    //green parking areas beside the tree, their forward is the harvester's way
    public GameObject[] goodParkingPositions;

    void Start()
    {
        if (treeDestiny == TreeDestiny.stump)
        {
            //cut in an earlier level
            myTree.SetActive(false);
        }
    }

    public void ActivateTree()
    {
        for (int i = 0; i < goodParkingPositions.Length; i++)
        {
            goodParkingPositions[i].SetActive(true);
        }
    }

    //the trunk leaves the grabber and lies on the ground, the log stays
    public void StartFalling()
    {
        Transform trunk = myTree.transform;
        trunk.SetParent(null);
        trunk.position = new Vector3(trunk.position.x, myStump.transform.position.y, trunk.position.z);
        trunk.rotation = Quaternion.Euler(90, trunk.eulerAngles.y, 0);
    }
}

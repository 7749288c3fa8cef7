// Stand-in for RCCCarControllerV2 of the Realistic Car Controller asset: no wheels or physics, it drives its object
// at a fixed speed and turn rate from the "Vertical" and "Horizontal" axes, while it can control and isn't kinematic.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public float speed = 10f;
    public float turnRate = 90f;

    void Update()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!canControl || (rb && rb.isKinematic))
        {
            return;
        }
        transform.Rotate(new Vector3(0, CrossPlatformInputManager.GetAxis("Horizontal") * turnRate * Time.deltaTime, 0), Space.World);
        transform.position = transform.position + transform.forward * CrossPlatformInputManager.GetAxis("Vertical") * speed * Time.deltaTime;
    }
}

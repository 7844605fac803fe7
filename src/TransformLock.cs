/*
 * Holds chosen axes of an object's position and rotation at their Start values by reapplying those
 * values every Update. The lock flags are read each frame, so toggling one at runtime takes effect
 * on the next Update. Each checked axis is reset, while unchecked axes keep whatever moved them.
 */
using UnityEngine;

public class TransformLock : MonoBehaviour
{
    public bool bLockPositionX;
    public bool bLockPositionY;
    public bool bLockPositionZ;
    public bool bLockRotationX;
    public bool bLockRotationY;
    public bool bLockRotationZ;


    private Vector3 mInitialRotation;
    private Vector3 mInitialPosition;

    private Vector3 mInitialLocalRotation;
    private Vector3 mInitialLocalPosition;

    // Use this for initialization
    void Start()
    {
        mInitialPosition = gameObject.transform.position;
        mInitialRotation = gameObject.transform.eulerAngles;

        mInitialLocalPosition = gameObject.transform.localPosition;
        mInitialLocalRotation = gameObject.transform.localEulerAngles;

    }

    // Update is called once per frame
    void Update()
    {
        // For example, with the Y lock on and a starting local y of 1.5, moving the object to (2,
        // 3, 0) gives (2, 1.5, 0) on the next Update. Position locks use local values, so a locked
        // position still follows the parent.
        if (bLockPositionX)
            gameObject.transform.localPosition = new Vector3(mInitialLocalPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        if (bLockPositionY)
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, mInitialLocalPosition.y, gameObject.transform.localPosition.z);
        if (bLockPositionZ)
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, mInitialLocalPosition.z);

        // Rotation locks use world Euler angles instead, so turning the parent does not change a
        // locked rotation axis.
        if (bLockRotationX)
            gameObject.transform.eulerAngles = new Vector3(mInitialRotation.x, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
        if (bLockRotationY)
            gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, mInitialRotation.y, gameObject.transform.eulerAngles.z);
        if (bLockRotationZ)
            gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, mInitialRotation.z);

    }
}

/*
 * Aligns this target with its parent rigidbody and, each LateUpdate, eases it forward along local
 * z and widens the main camera's view with speed; InitializeCarCamera must run first to cache what
 * LateUpdate reads.
 */
using UnityEngine;

public class CarCameraTarget : MonoBehaviour
{
    [SerializeField]
    private Camera mainCamera;

    private Rigidbody parentRigidBody;
    private Vector3 targetPosition;

    private float defaultFieldOfView;

    public int offset = 4;

    private void LateUpdate()
    {
        if(mainCamera != null)
        {
            transform.rotation = parentRigidBody.transform.rotation;
            // At speed 10 and offset 4 the target z is 9; only z changes, so x and y keep their
            // initial local values, and the Lerp by 0.05 closes 5% of the remaining gap each
            // frame.
            targetPosition.z = (parentRigidBody.velocity.magnitude / 2) + offset;
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, 0.05f);
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, defaultFieldOfView + (parentRigidBody.velocity.magnitude / 2), 0.15f);
        }
    }

    public void InitializeCarCamera()
    {
        mainCamera = Camera.main;
        parentRigidBody = GetComponentInParent<Rigidbody>();
        targetPosition = transform.localPosition;
        defaultFieldOfView = mainCamera.fieldOfView;
    }
}

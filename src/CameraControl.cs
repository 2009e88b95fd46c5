/*
 * Makes the camera trail a tagged object. Awake resolves the follow target once, plus the rotate
 * target when RotateWithObject is set. LateUpdate then eases the camera toward the follow target's
 * position plus the MoveOffsetWithAR offset, and can copy the rotate target's rotation with
 * RotateOffset applied. UpdatePositionRotation jumps to the same position at once and aims at the
 * target plus LookAtOffset.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public bool RotateWithObject = false;
    public float SmoothTime = 0.1f;
    public AspectRatioArrayVector3 MoveOffsetWithAR = new AspectRatioArrayVector3();
    public Vector3 LookAtOffset = new Vector3(0f, 1.2f, 0f);
    public string FollowObject = "Player";
    public string ChildObjectToFollow = string.Empty;
    public string RotateObject = "Player";
    public string ChildObjectToRotateWith = string.Empty;
    // Rotate camera relative to above obj
    public Vector3 RotateOffset = new Vector3(0f, 0f, 0f);


    /// <summary>
    /// Carries SmoothDamp's velocity from frame to frame, so it must persist between calls.
    /// </summary>
    Vector3 m_CurrentVelocity;

    Transform m_FollowTarget;
    Transform m_RotateTarget;

    void Awake()
    {
        // Targets are looked up only here, so objects tagged or spawned later are not picked up.
        m_FollowTarget = GetTarget(FollowObject, ChildObjectToFollow);
        if (RotateWithObject)
            m_RotateTarget = GetTarget(RotateObject, ChildObjectToRotateWith);
    }

    Transform GetTarget(string ParentTag, string ChildName)
    {
        Transform TargetTransform = null;

        GameObject ParentObject = GameObject.FindGameObjectWithTag(ParentTag);
        if (ParentObject == null)
            return null;

        if (!string.IsNullOrEmpty(ChildName))
        {
            TargetTransform = ParentObject.transform.Find(ChildName);
        }

        // A missing or unnamed child falls back to the tagged object itself.
        if (TargetTransform == null)
            TargetTransform = ParentObject.transform;

        return TargetTransform;
    }

    void LateUpdate()
    {
        if (!enabled || m_FollowTarget == null)
            return;

        
        var target = m_FollowTarget.position + MoveOffsetWithAR.GetValue();
                                    
        // SmoothTime sets roughly how long the camera takes to catch up; smaller values track more
        // tightly.
        transform.position = Vector3.SmoothDamp(transform.position, target, ref m_CurrentVelocity, SmoothTime);
        if (RotateWithObject)
        {
            var RO_Quat = Quaternion.Euler(RotateOffset);
            // The offset applies in the target's local frame, so (0, 180, 0) makes the camera face
            // opposite the target's forward.
            transform.rotation = m_RotateTarget.rotation * RO_Quat;
        }
    }

    public void UpdatePositionRotation()
    {
        if (m_FollowTarget == null)
            return;

        transform.position = m_FollowTarget.position + MoveOffsetWithAR.GetValue();
        transform.LookAt(m_FollowTarget.position + LookAtOffset);

    }

    void EnableCamera()
    {
        enabled = true;
    }

    void DisableCamera()
    {
        enabled = false;
        // Once disabled, LateUpdate no longer moves the camera, so it is placed onto its parent's
        // pose.
        transform.position = transform.parent.position;
        transform.rotation = transform.parent.rotation;
    }
}

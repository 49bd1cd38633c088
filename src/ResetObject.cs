/*
 * Records a GameObject's local position, rotation and scale and its Rigidbody2D mass, drag,
 * gravity scale, fixed-angle and kinematic settings once, and Reset writes them back. Each group
 * is captured and restored only when its flag is set, so every Reset returns to the first recorded
 * state.
 */
using UnityEngine;

[System.Serializable]
public class ResetObject : MonoBehaviour {

    private Vector3 initPos;
    private Quaternion initRot;
    private Vector3 initScale;
    
    public bool resetRigidbody;
    public bool resetTransform;

    /// <summary>
    /// Holds the Rigidbody2D settings that get restored; velocity is not among them and is left as
    /// it is.
    /// </summary>
    public class RigidbodyValues
    {
        public float mass;
        public float linearDrag;
        public float angularDrag;
        public float gravityScale;
        public bool angleLocked;
        public bool isKinematic;
    }

    private RigidbodyValues m_rbValues = new RigidbodyValues();

    private void SetRigidBodyValues()
    {
        m_rbValues.mass = rigidbody2D.mass;
        m_rbValues.linearDrag = rigidbody2D.drag;
        m_rbValues.angularDrag = rigidbody2D.angularDrag;
        m_rbValues.gravityScale = rigidbody2D.gravityScale;
        m_rbValues.angleLocked = rigidbody2D.fixedAngle;
        m_rbValues.isKinematic = rigidbody2D.isKinematic;
    }

    /// <summary>
    /// Repeats Awake's one-time capture in case it has not run yet, then copies the stored values
    /// back onto the Rigidbody2D.
    /// </summary>
    private void ResetRigidbody()
    {
        if (!inited)
        {
            if (resetTransform)
            {
                initPos = transform.localPosition;
                initScale = transform.localScale;
                initRot = transform.localRotation;
            }

            if (resetRigidbody)
            {
                SetRigidBodyValues();
            }

            inited = true;
        }

        rigidbody2D.mass = m_rbValues.mass;
        rigidbody2D.drag = m_rbValues.linearDrag;
        rigidbody2D.angularDrag = m_rbValues.angularDrag;
        rigidbody2D.gravityScale = m_rbValues.gravityScale;
        rigidbody2D.fixedAngle = m_rbValues.angleLocked;
        rigidbody2D.isKinematic = m_rbValues.isKinematic;
    }
    
    public void Awake()
    {
        if (!inited)
        {
            if (resetTransform)
            {
                initPos = transform.localPosition;
                initScale = transform.localScale;
                initRot = transform.localRotation;
            }

            if (resetRigidbody)
            {
                SetRigidBodyValues();
            }

            inited = true;
        }
    }

    /// <summary>
    /// Set after the first capture so later calls never overwrite the recorded starting state.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Uses local transform values, so the object returns to its place relative to its parent.
    /// </summary>
    public void Reset()
    {
        if(resetTransform)
        {
            transform.localPosition = initPos;
            transform.localScale = initScale;
            transform.localRotation = initRot;
        }
        
        if(resetRigidbody)
        {
            ResetRigidbody();
        }
    }
}

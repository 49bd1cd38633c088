/*
 * Marker that PhysicsToggle looks for on entering objects; it carries kinematic, gravity and layer
 * values.
 */
using UnityEngine;

public class PhysicsToggle_Trigger : MonoBehaviour 
{
    public bool m_newKinematicValue;
    public float m_newGravityValue;
    public int m_modifierLayer;
}

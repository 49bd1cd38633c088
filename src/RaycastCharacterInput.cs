/*
 * Defines the input values that a character reads. Subclasses fill them in through the protected
 * setters.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class RaycastCharacterInput : MonoBehaviour
{
    public virtual float x { get; protected set; }
    public virtual float y { get; protected set; }
    public virtual bool jumpButtonHeld { get; protected set; }
    public virtual bool jumpButtonDown { get; protected set; }
    public virtual bool swimButtonDown { get; protected set; }
    public virtual bool dropFromPlatform { get; protected set; }

    /// <summary>
    /// Clears both jump flags, so the current jump press no longer reads as pressed or held.
    /// </summary>
    public virtual void CancelJump ()
    {
        jumpButtonDown = false;
        jumpButtonHeld = false;
    }
}

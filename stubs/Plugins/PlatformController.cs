// Stand-in for the raycast platform-controller asset: the types the scripts name. It moves nothing;
// in runs the host moves the player.
using UnityEngine;

public enum MovementStyle
{
    PHYSICS_LIKE,
}

public enum RC_Direction
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
}

public class RaycastCharacterController : MonoBehaviour
{
    // Layer numbers of the background, pass-through platforms and climbables.
    public int backgroundLayer;
    public int passThroughLayer;
    public int climableLayer;
}

public class RaycastCharacterController2D : MonoBehaviour
{
    public Vector2 Velocity { get; }
}

// One of a character's ray colliders, pointing the way it casts.
public class RaycastCollider2D
{
    public RC_Direction direction;
}

// A platform that reacts when a character's ray collider hits it; the plain platform does nothing.
public class Platform2D : MonoBehaviour
{
    public virtual void DoAction(RaycastCollider2D collider, RaycastCharacterController2D character)
    {
    }
}

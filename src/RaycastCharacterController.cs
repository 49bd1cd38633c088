using System;

using UnityEngine;

/// <summary>
/// Marked Serializable so Unity shows these settings in the inspector and saves them with the
/// owning component.
/// </summary>
[Serializable]
public class MovementDetails
{
    public MovementStyle movementStyle; 	// default to simple force
    public bool jumpAtRunSpeed = false;		// jump at run or walk speed

    public float walkSpeed = 3.0f;
    public float runSpeed = 5.0f;
    public float acceleration = 75.0f;      // dependent on movement joystick/button amounts [0...1]
    public float drag = 1.15f;              // for more of a skidding drag
    /// <summary>
    /// Negative because it bounds a downward y velocity.
    /// </summary>
    public float terminalVelocity = -12.0f;
    public float skinSize = 0.001f;
}

/// <summary>
/// Like the other detail classes here, it only holds tunable values, and each default applies until
/// changed in the inspector.
/// </summary>
[Serializable]
public class SlopeDetails
{
    public bool allowSlopes = false;		// whether able to run on slopes
    public float slopeLookAhead = 0.5f;     // amount to look ahead for rotation
    public float rotationSpeed = 0.25f;
    public float maxRotation = 45.0f;
}

[Serializable]
public class JumpDetails
{
    public int doubleJumpCount = 0;					// number of jumps before hitting the ground
    public float inheritParentVelocityFactor = 0.0f;		// amount of velocity to inherit (for kickoffs, jump pads, red bull)
    public float jumpVelocity = 10.0f;				// jump velocity
    public float doubleJumpVelocity = 8.0f;			// double jump case (use if doubleJumpCount > 0)
    public float jumpTimer = 0.2f;					// how quickly you can fire a jump before hitting ground
    public float jumpHeldTime = 0.25f;				// how long the jump button can be held for extra velocity
    public float jumpFrameVelocity = 25.0f;			// jump frame velocity amount
    public float drag = 1.005f;                     // for falling increased here to counter gravity
    public float fallVelocity = -1.0f;              // if going fast enough go into falling state              
}

[Serializable]
public class WallDetails
{
    public bool canWallJump = false;				// whether able to jump off walls
    public bool canWallSlide = false;				// whether able to slide down walls
    public bool easyWallJump = true;                // whether to detect collisions/edges for the wall or is the wall big enough to always bump
    /// <summary>
    /// Defaults to zero offsets unless set in the inspector.
    /// </summary>
    public Vector2 edgeDetectionOffset;             // offsets for detecting an edge to wall slide on
    public bool wallJumpOnlyInOppositeDirection = true;     // you can only wall jump to the opposite direction

    public float wallSlideGravityFactor = 0.33f;    // factor to gravity acceleration
    public float oppositeDirectionTime = 0.5f;      // amount of time to disallow forward movement of a wall slide
    public float wallSlideAdditionalDistance = 0.05f;
    public string wallJumpTag;
    public Vector2 wallJumpSpeed;                   // amount of horizontal and vertical velocity when wall jump occurs
    public float wallJumpTime = 0.33f;              // amount of time to disallow forward movement after a wall jump
}

[Serializable]
public class ClimbDetails
{
    public bool autoStick = false;                      // auto stick to a taggedClimb that is the same tag
    public Vector3 climbOffset;                         // position to be in when climbing
    public bool allowClimbing = true;				// shall we allow climbing?
    public float speed = 2.5f;						// climbing speed
    public float horizontalSpeed = 1.5f;            // sidestep speed
    public int collidersRequired = 3;               // number of collider rays that can climableLayer required for climbing
    public float ropeVelocityFactor = 1.33f;        // multipler on events as rope in motion
    public float ropeSwingForce = 1.5f;             // strength of the rope swing when letting go
    public float climbTopAnimationTime = 1.5f;      // amount of time to disallow input once it uses controller event for top animation       
    public float climbTopDownAnimationTime = 1.5f;  // amount of time to disallow input once it uses controller event for bottom animation (space bar)       

}

[Serializable]
public class LedgeDetails
{
    public bool canLedgeHang = true;
    public bool autoGrab = false;
    public Vector2 edgeDetectionOffset;             // offsets for detecting an edge to hang on from (make it tight)
    public Vector3 hangOffset;                      // if animating this is where transition to is

    public bool grabOnlyInFacingDirection = true;   // likely player only grabs edges in the direction facing
    public float autoGrabDistance = 0.1f;           // if not grabbing automatically this is how close to activate
    public bool jumpOnlyInOppositeDirection = true;     // can only jump from the ledge to the opposite side
    public float oppositeDirectionTime = 0.5f;      // timer to force orientation left or right time of jump
    public float jumpVelocity = 7.0f;               // amount of velocity to use when jumping from ledge
    public float graspPoint = 0.4f;					// Maintain a minimum space between the edge of the ledge and the edge of the wall
    public float graspLeeway = 0.1f;

    public float ledgeDropTime = 0.15f;             // time amount to press down to climb down before we force a drop and infinite loop popoff

    public float transitionTime = 0.0f;				// time amount to wait before transition to climb state
    public float climbTime = 0.0f;
    public Vector3 climbOffset;
    /// <summary>
    /// A LayerMask is a bit mask, so several layers can be chosen at once in the inspector.
    /// </summary>
    public LayerMask m_hangLayers;
}

[Serializable]
public class CrouchDetails
{
    public bool canCrouch = true;                   // whether able to crouch
    public bool canCrouchJump = false;              // jump from a crouch
    public bool canCrouchSlide = true;              // given a kick slide
    public bool useHeightReduction = false;         // whether to use a crouch height reduction factor in collider calcs
    public float minVelocityForSlide = 3.0f;        // must be at least this fast to trigger a slide
    public float minVelocityForStopSlide = 1.75f;   // when collapsing into a slide need to be fast enough to slide
    public float slideDrag = 0.6f;                  // slide drag + velocity builds until a critical point then you go into slide animation
    public float heightReductionFactor = 2.0f;      // the amount to reduce the height to crouch when enabled
    /// <summary>
    /// Given as a percentage of the collider height, with no default, so zero unless set.
    /// </summary>
    public float ignoredSideCollidersHigherThan;    // percentage up collider we will ignore when crouched
    public float headDetectionDistance;             // you hit a head on crouch stop uncrouching      
}

[Serializable]
public class SwimDetails
{
    /// <summary>
    /// Only the two flags have defaults; the remaining swim values start at zero unless set in the
    /// inspector.
    /// </summary>
    public bool canSwim = true;						// whether able to swim
    public bool canRun = true;						// whether can run while submerged
    public Vector2 swimStrokeAcceleration;			// swim stroke acceleration
    public float maxYSpeed;							// maximum y speed while swimming
    public float gravityOverride;					// to float faster then sink faster to feel like it is more buoyant
    public Vector2 waterResistance;					// speed of drag slower then movement
    public float swimStrokeTime;					// duration of swim stroke
}



/// <summary>
/// Holds no state, and its constructor does nothing.
/// </summary>
public class CharacterControllerEventDelegate
{
    public CharacterControllerEventDelegate()
    {

    }
}

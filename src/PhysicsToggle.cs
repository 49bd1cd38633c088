/*
 * A Platform2D that begins as a trigger and becomes a dynamic body with gravity 0.2 seconds after
 * an object carrying PhysicsToggle_Trigger enters it. DoAction pushes its rigid body with a fixed
 * force of 20 along the side the character's ray hit, but only when the character is moving that
 * way.
 */
using UnityEngine;
using System.Collections;

public class PhysicsToggle : Platform2D
{
    void Awake()
    {
        collider2D.isTrigger = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        PhysicsToggle_Trigger ptt =  other.gameObject.GetComponent<PhysicsToggle_Trigger>();
        if (ptt != null)
        {
			// Each qualifying entry starts its own delayed coroutine, and repeated entries apply
			// the same settings again.
			StartCoroutine(EnablePhysics());
        }
    }

	IEnumerator EnablePhysics()
	{
		yield return new WaitForSeconds(0.2f);
        rigidbody2D.interpolation = RigidbodyInterpolation2D.None;
        rigidbody2D.isKinematic = false;
        rigidbody2D.gravityScale = 1;
        collider2D.isTrigger = false;
	}

	public override void DoAction(RaycastCollider2D collider, RaycastCharacterController2D character)
    {
        switch (collider.direction)
        {
            case RC_Direction.UP:
                // Example: on an UP hit with Velocity.y of 3, the body gets (0, 20); with
                // Velocity.y of -3, nothing is added.
                if (character.Velocity.y > 0)
                {
                    rigidbody2D.AddForce(new Vector2(0, 20));
                }
                break;
            case RC_Direction.RIGHT:
                if (character.Velocity.x > 0)
                {
                    rigidbody2D.AddForce(new Vector2(20, 0));
                }
                break;
            case RC_Direction.DOWN:
                if (character.Velocity.y < 0)
                {
                    rigidbody2D.AddForce(new Vector2(0, -20));
                }
                break;
            case RC_Direction.LEFT:
                if (character.Velocity.x < 0)
                {
                    rigidbody2D.AddForce(new Vector2(-20, 0));
                }
                break;
        }
    }
}

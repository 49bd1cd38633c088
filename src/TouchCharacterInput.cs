using UnityEngine;

/// <summary>
/// The player's input: pressing the pointer jumps, holding it keeps the jump held. Stays
/// disabled until play starts.
/// </summary>
public class TouchCharacterInput : RaycastCharacterInput
{
    void Update()
    {
        jumpButtonDown = Input.GetMouseButtonDown(0);
        jumpButtonHeld = Input.GetMouseButton(0);
    }

    void OnDisable()
    {
        CancelJump();
    }
}

/*
 * In Start, sets 3D gravity, stops the listed layers from colliding with layers 0 and 2 and with
 * the character's layers, then sets the global time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUpPhysics : MonoBehaviour
{
    public RaycastCharacterController character;

    public float gravity = -12.0f;
    public float timeScale = 1.2f;
    public int[] ignoreColliderLayers = new int[] { 2 };


    void Start ()
    {
        // setup physics quickly
        Physics.gravity = new Vector3(0.0f, gravity, 0.0f);

        foreach(int layer in ignoreColliderLayers)
        {
            // Each entry in ignoreColliderLayers is paired with five layers. The character
            // reference must be assigned before Start runs.
            Physics.IgnoreLayerCollision(0, layer);
            Physics.IgnoreLayerCollision(2, layer);
            Physics.IgnoreLayerCollision(character.backgroundLayer, layer);
            Physics.IgnoreLayerCollision(character.passThroughLayer, layer);
            Physics.IgnoreLayerCollision(character.climableLayer, layer);
        }

        Time.timeScale = timeScale;
    }
}

/*
 * Runs a pickup that is triggered by a collider tagged "Collector". Awake caches the parent, the
 * local positions and the child renderers and colliders, then calls Reset. On contact, the chosen
 * CollectMethod either hides the pickup at once or detaches it so that Update flies it toward a
 * target. When it arrives, Deactivate hides it, may play particles, and reports to
 * CollectibleManager if the pickup is managed. Reset restores it for reuse.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Collectible : MonoBehaviour
{
    /// <summary>
    /// Hide vanishes on contact, and Particles also plays system 1. Tween flies to the target, then
    /// vanishes. TweenParticles plays system 1 on arrival. ParticlesTween plays system 1 at pickup.
    /// ParticlesTweenParticles plays system 1 at pickup and system 2 on arrival.
    /// </summary>
    public enum CollectMethod
    {
        Hide,
        Particles,
        Tween,
        TweenParticles,
        ParticlesTween,
        ParticlesTweenParticles
    }

    public CollectMethod m_destroyMethod;
    public ParticleSystem m_particleSystem1;
    public ParticleSystem m_particleSystem2;
    /// <summary>
    /// This amount is passed to CollectibleManager along with m_managedID when a managed pickup
    /// deactivates.
    /// </summary>
    public int m_quantity = 1;
    /// <summary>
    /// Speed in units per second. Update divides the remaining distance by it to get the time left
    /// in the flight.
    /// </summary>
    public float m_tweenSpeed = 30.0f;

    public bool m_useCustomTweenLocation;
    public Transform m_tweenLoc;

    /// <summary>
    /// Active and collected together mean the pickup is in flight. Deactivate clears active, so it
    /// reports to the manager only once per collection.
    /// </summary>
    private bool m_bIsActive;
    private bool m_bCollected;

    private Vector3 m_initialPos;
    private Vector3 m_initParticlePos1;
    private Vector3 m_initParticlePos2;

    public bool m_managed = false;
    public int m_managedID;

    private Renderer[] childRenderers;
    private Collider[] childColliders;

    private Transform m_transformParent;
    
    void Awake()
    {
        m_transformParent = transform.parent;
        collider2D.isTrigger = true;
        m_initialPos = transform.localPosition;
        
        if(m_particleSystem1 != null)
        {
            m_initParticlePos1 = m_particleSystem1.transform.localPosition;
        }
        
        if(m_particleSystem2 != null)
        {
            m_initParticlePos2 = m_particleSystem2.transform.localPosition;
        }

        // unparent the particle systems so they are not gathered as child renderers and colliders
        if (m_particleSystem1 != null)
        {
            m_particleSystem1.transform.parent = null;
        }
        if (m_particleSystem2 != null)
        {
            m_particleSystem2.transform.parent = null;
        }

        childRenderers = transform.GetComponentsInChildren<Renderer>();
        childColliders = transform.GetComponentsInChildren<Collider>();

        // reparent the particle systems
        if (m_particleSystem1 != null)
        {
            m_particleSystem1.transform.parent = this.transform;
        }
        if (m_particleSystem2 != null)
        {
            m_particleSystem2.transform.parent = this.transform;
        }

        Reset();
    }

    /// <summary>
    /// The tween methods detach the pickup and may detach the particle systems, so this restores
    /// the parent, positions and visibility before the pickup can be collected again.
    /// </summary>
    public void Reset()
    {
        m_bIsActive = true;
        m_bCollected = false;
        renderer.enabled = true;
        collider2D.enabled = true;

        transform.parent = m_transformParent;
        transform.localPosition = m_initialPos;


        // reparent the particle systems and restore their positions
        if (m_particleSystem1 != null)
        {
            if (m_particleSystem1.transform.parent == null)
            {
                m_particleSystem1.transform.parent = this.transform;
            }
            m_particleSystem1.transform.localPosition = m_initParticlePos1;
        }
        if (m_particleSystem2 != null)
        {
            if (m_particleSystem2.transform.parent == null)
            {
                m_particleSystem2.transform.parent = this.transform;
            }
            m_particleSystem2.transform.localPosition = m_initParticlePos2;
        }


        // Null entries are skipped, which covers child objects that have been destroyed since
        // Awake.
        for( int i = 0; i < childRenderers.Length; ++i )
        {
            if (childRenderers[i] != null)
            {
                childRenderers[i].enabled = transform;
            }
        }

        for (int i = 0; i < childColliders.Length; ++i)
        {
            if (childColliders[i] != null)
            {
                childColliders[i].enabled = transform;
            }
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        // Further trigger contacts are ignored while the pickup is in flight or after it has been
        // deactivated.
        if(!m_bIsActive || m_bCollected)
            return;

        if(other.tag == "Collector")
        {
            m_bCollected = true;
            
            if(!m_useCustomTweenLocation) 
            {
                // By default the target is the collector itself. Because it is a transform, the
                // flight follows the collector if it moves.
                m_tweenLoc = other.transform;
            }
            
            collider2D.enabled = false;

            switch(m_destroyMethod)
            {
                case CollectMethod.Hide:
                    {
                        Deactivate();                      
                    }
                    break;
                case CollectMethod.Particles:
                    {
                        Deactivate();
                        // System 1 stays a child here. It still plays because Deactivate's arrays
                        // exclude it.
                        m_particleSystem1.Play(true);
                    }
                    break;

                // The tween methods only detach the pickup here. The flight and the hiding happen
                // in Update.
                case CollectMethod.Tween:
                    {
                        // unparent so we keep the transform space
                        transform.parent = null;
                    }
                    break;
                case CollectMethod.TweenParticles:
                    {
                        // unparent so we keep the transform space
                        transform.parent = null;
                    }
                    break;
                case CollectMethod.ParticlesTween:
                    {
                        // unparent so we keep the transform space
                        transform.parent = null;

                        // unparent the particles and play them
                        m_particleSystem1.transform.parent = null;
                        m_particleSystem1.Play(true);
                    }
                    break;
                case CollectMethod.ParticlesTweenParticles:
                    {
                        // unparent so we keep the transform space
                        transform.parent = null;

                        // unparent the particles and play them
                        m_particleSystem1.transform.parent = null;
                        m_particleSystem1.Play(true);
                    }
                    break;
            }
        }
    }

    void Update()
    {
        if(m_bIsActive && m_bCollected)
        {
            Vector2 pos = transform.position;
            // For example, a distance of 3 at speed 30 gives 0.1 s, so the flight continues. The
            // pickup counts as arrived once it is within 1.5 units.
            float timeLeft = ((Vector2)m_tweenLoc.position - pos).magnitude / m_tweenSpeed;

            if(timeLeft < 0.05f)
            {
                Deactivate();

                // Plain Tween needs no step beyond Deactivate. ParticlesTween only needs its
                // parent restored, because its particles were already played at pickup.
                switch (m_destroyMethod)
                {
                    case CollectMethod.ParticlesTween:
                        {
                            // restore the original parent
                            transform.parent = m_transformParent;
                        }
                        break;
                    case CollectMethod.TweenParticles:
                        {
                            // restore the original parent, then unparent the particles and play them
                            transform.parent = m_transformParent;
                            m_particleSystem1.transform.parent = null;
                            m_particleSystem1.Play(true);
                        }
                        break;
                    case CollectMethod.ParticlesTweenParticles:
                        {
                            // restore the original parent, then unparent the particles and play them
                            transform.parent = m_transformParent;
                            m_particleSystem2.transform.parent = null;
                            m_particleSystem2.Play(true);
                        }
                        break;
                }


                return;
            }

            Vector3 tweenPos = transform.position;
            float deltaTime = Time.deltaTime;

            // The step is capped at the remaining time so that a long frame is not asked to run
            // past the end of the tween.
            if(deltaTime > timeLeft)
                deltaTime = timeLeft;

            // Every frame the tween starts from the current position, with the remaining offset as
            // the change and timeLeft as the duration. This lets it re-aim at a target that moves.
            tweenPos.x = Tweener.Tween(Tweener.Type.None, deltaTime, pos.x, (m_tweenLoc.position.x - pos.x), timeLeft, 0f, 0f);
            tweenPos.y = Tweener.Tween(Tweener.Type.None, deltaTime, pos.y, (m_tweenLoc.position.y - pos.y), timeLeft, 0f, 0f);
            transform.position = tweenPos;
        }
    }

    /// <summary>
    /// Only the pickup's own and cached child renderers and colliders are hidden. The particle
    /// systems keep playing.
    /// </summary>
    public virtual void Deactivate()
    {
        m_bIsActive = false;

        if (m_managed)
        {
            CollectibleManager.Instance.Collected(m_managedID, m_quantity);
        }

        renderer.enabled = false;

        foreach (Renderer childRenderer in childRenderers)
        {
            if (childRenderer != null)
            {
                childRenderer.enabled = false;
            }
        }

        foreach (Collider childColl in childColliders)
        {
            if (childColl != null)
            {
                childColl.enabled = false;
            }
        }
    }
}

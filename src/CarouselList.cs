/*
 * Arranges child objects on a ring about the carousel's up axis and turns the ring in response to
 * mouse swipes or drags, easing it to rest with an item at the front. AddItem parents each object,
 * recomputes the spacing and the starting angles, and lays the items out. Update turns input into
 * either direct angle changes or a target angle, and a shared tween step then drives item 0's
 * angle toward m_targetAngle. While dragging and while tweening, the other items follow at fixed
 * steps from item 0, those past m_loopAngle wrap to the other side, and the focused index is
 * updated, raising FocusChanged. RepositionItems then turns every stored angle into position,
 * scale, rotation and visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarouselList : MonoBehaviour {

	/// <summary>
	/// Pairs a scene object with its angle on the ring in degrees, measured about the carousel's up
	/// axis from the front position at angle 0.
	/// </summary>
	[System.Serializable]
	public class CarouselItem
	{
		public GameObject m_item;
		[HideInInspector]public float m_currentAngle;
	    [HideInInspector]public bool mActive;
	}

	/// <summary>
	/// Longest press, in seconds, that still counts as a swipe in Swipe mode.
	/// </summary>
	private const float m_swipeWindow = 0.5f;

    /// <summary>
    /// Direction flag used by the wrap logic; it is set by swipes, by the sign of the drag velocity
    /// and by snapping to a slot.
    /// </summary>
    bool m_clockWise = true;
	public CarouselControl m_controlMethod = CarouselControl.Drag;
	public Tweener.Type m_easing;
	public float m_radius = 10f;
	public float m_speed = 5;

	public float maxScale = 50f;
	public float minScale = 10f;
    public float hardMinScale = 10;
	/// <summary>
	/// Items whose angle lies strictly between this and 360 minus this are deactivated; at the
	/// default of 180 that range is empty, so every item stays visible.
	/// </summary>
	public float hideBeyondAngle = 180;

	public bool m_residualVelocity = false;

	public bool m_fakePerspective = false;

	/// <summary>
	/// When positive, this sets a fixed angle between items instead of spreading them over 360
	/// degrees, and it turns on wrapping at m_loopAngle.
	/// </summary>
	public float m_forcedSpacing = 0;

	/// <summary>
	/// Half the arc that the items cover when spacing is forced; items past it in either direction
	/// wrap to the other side, and zero turns wrapping off.
	/// </summary>
	private 
	float m_loopAngle = 0;

	/// <summary>
	/// Seconds elapsed in the current tween; it is reset to 0 whenever a new target is set.
	/// </summary>
	float tweenDur = 0f;

	/// <summary>
	/// True while the tween step in Update moves item 0 toward m_targetAngle.
	/// </summary>
	bool rotating = false;
	bool m_interactable = true;

	public bool m_swiped = false;
	float m_lastDist;

	Vector3 m_mouseStartLoc;
	Vector3 m_mouseDistance;

	float m_pressStartTime;
	float m_pressDuration;

    float rotationDist;
    bool changedDir = false;

    /// <summary>
    /// Angle of item 0 when the current tween or drag step began, and the angle that the tween ends
    /// on.
    /// </summary>
    float m_startAngle;
    float m_targetAngle;

	public System.Action FocusChanged;

	List<CarouselItem> m_listItems;

	public enum CarouselControl
	{
		Drag,
		Press,
		Swipe,
	}

	public bool m_rotateItems = false;

	/// <summary>
	/// Degrees between neighbouring items: 360 divided by the item count, or m_forcedSpacing.
	/// </summary>
	float m_angleInc;

	int m_goalitemIndex = 0;
	/// <summary>
	/// Index of the item at the front; it anchors the starting angles in AddItem and changes
	/// whenever another item enters the focus window.
	/// </summary>
	int m_currentItemIndex = 0;

	/// <summary>
	/// Ring buffer holding the last three per-frame drag steps, which are averaged on release to
	/// give the coasting speed.
	/// </summary>
	float[] recentVelocity = new float[3];
	int velocityIterator;
	float averageVelocity;

	public void SetInteractable(bool state)
	{
		m_interactable = state;
	}
	
	void Awake()
	{
		// Created in Awake so that AddItem works even before Start runs.
		m_listItems = new List<CarouselItem>();
	}
	// Use this for initialization
	void Start () 
    {
		// Forced spacing is applied only here, so with it set, AddItem needs Start to have run for
		// m_angleInc to hold the spacing.
		if(m_forcedSpacing > 0)
		{
			m_angleInc = m_forcedSpacing;
		}
	}

	public void AddItem(GameObject newItem)
	{
		CarouselItem item = new CarouselItem();
		// Parenting to the carousel makes the local positions set in RepositionItems relative to
		// the ring's centre.
		newItem.transform.parent = gameObject.transform;
		item.m_item = newItem;

		m_listItems.Add(item);

		if(m_forcedSpacing > 0)
		{
			// Evaluates to count × spacing / 2; four items at 30 degrees give 60.
			m_loopAngle = (((float)(m_listItems.Count-1)/2 + 0.5f) * m_forcedSpacing);
		}
		else 
		{
			m_loopAngle = 0;
			m_angleInc = (360f/m_listItems.Count);
		}

		// Gives each item a slot counted from the focused item, so that m_currentItemIndex lands
		// on angle 0; with 4 items, focus 1 and 90-degree spacing, item 1 gets 0, item 2 gets 90,
		// item 3 gets 180 and item 0 gets 270.
		for(int i = 0; i < m_listItems.Count; ++i)
		{	
			int j = i + (m_listItems.Count - m_currentItemIndex);

			if(j >= m_listItems.Count)
			{
				j-= m_listItems.Count;
			}

			m_listItems[i].m_currentAngle = j*m_angleInc;
		}
	
		// Walks back from the focused item through the other n-1 items, wrapping the index, so
		// that each item can be placed relative to the neighbour after it.
		for(int i = m_currentItemIndex - 1; i > m_currentItemIndex - m_listItems.Count; --i)
		{
			int j = i;
			
			if(j < 0)
			{
				j+= m_listItems.Count;
			}

			// Items beyond m_loopAngle are moved to one step before their next neighbour, which
			// puts them on the far side of the front; with four items at 30 degrees, the angles 0,
			// 30, 60, 90 become 0, 30, 60, 330.
			if(m_loopAngle > 0 && m_listItems.Count > 2 && m_listItems[j].m_currentAngle > m_loopAngle)
			{
				int k = j + 1;

				if(k >= m_listItems.Count)
				{
					k = 0;
				}

				m_listItems[j].m_currentAngle = m_listItems[k].m_currentAngle - m_angleInc;
			}

			// Brings angles back into 0 to 360, so -30 becomes 330 and 400 becomes 40.
			if(m_listItems[j].m_currentAngle > 360)
			{
				m_listItems[j].m_currentAngle = m_listItems[j].m_currentAngle % 360; 
			}
			else if(m_listItems[j].m_currentAngle < 0)
			{
				m_listItems[j].m_currentAngle = 360 - (Mathf.Abs(m_listItems[j].m_currentAngle) % 360); 
			}

		}
		RepositionItems();
	}

	void RepositionItems()
	{
		// Each item is placed m_radius along the carousel's back-facing axis, rotated by its angle
		// about the carousel's up axis.
		Vector3 up = transform.rotation * new Vector3(0f,1,0f);
        Vector3 forward = transform.rotation * new Vector3(0f,0,-1);

		up.Normalize();
        forward.Normalize();

		for(int i = 0; i < m_listItems.Count; ++i)
		{
			Quaternion q = Quaternion.AngleAxis(m_listItems[i].m_currentAngle,up);
            Vector3 newLoc = q * forward * m_radius;

			// An item is shown only near the front, within hideBeyondAngle of 0 on either side.
			if(m_listItems[i].m_currentAngle <= hideBeyondAngle || m_listItems[i].m_currentAngle >= 360 - hideBeyondAngle) 
			{
				if(!m_listItems[i].m_item.activeSelf)
				{
					m_listItems[i].m_item.SetActive(true);
				}
				
				// Scales items from maxScale at the front down to minScale directly behind, and
				// flattens them onto the local XY plane; at 90 or 270 degrees, with limits of 10
				// and 50, the scale is 30.
				if(m_fakePerspective)
				{
					float scale;
					if(m_listItems[i].m_currentAngle > 180f)
					{
						scale = (180f - (360f - m_listItems[i].m_currentAngle))/180f;
					}
					else
					{
						scale = (180f - m_listItems[i].m_currentAngle)/180f;
					}

					scale = minScale+(scale*(maxScale-minScale));

					if(scale < hardMinScale)
					{
						// hardMinScale sets a floor on the scale; an item is hidden here only when
						// that floor lets the scale reach 0 or less.
						scale = hardMinScale;
					}

                    if(scale <= 0)
                    {
                        if(m_listItems[i].m_item.activeSelf)
                        {
                            m_listItems[i].m_item.SetActive(false);
                        }
                    }
                    else
                    {
                        if(!m_listItems[i].m_item.activeSelf)
                        {
                            m_listItems[i].m_item.SetActive(true);
                        }
                    }
					
					m_listItems[i].m_item.transform.localScale = new Vector3(scale,scale,scale);
					m_listItems[i].m_item.transform.localPosition = new Vector3(newLoc.x,newLoc.y,0);
				}
				else
				{
					m_listItems[i].m_item.transform.localPosition = newLoc;
				}

				// Either each item faces outward along its own position on the ring, or every item
				// shares the carousel's facing.
				if(m_rotateItems)
				{
					m_listItems[i].m_item.transform.rotation = Quaternion.LookRotation(newLoc.normalized,up);
				}
				else
				{
					m_listItems[i].m_item.transform.rotation = Quaternion.LookRotation(forward,up);
				}
			}	
			else
			{
				if(m_listItems[i].m_item.activeSelf)
				{
					m_listItems[i].m_item.SetActive(false);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
		if(!m_interactable)
		{
			// While the carousel is not interactable or has no items, nothing runs, not even a
			// tween already under way.
			return;
		}

		if(m_listItems.Count <= 0)
		{
			return;
		}

		// Input is ignored while UIManager holds the lock, but a tween that has already started
		// still finishes below.
		if(!UIManager.Instance.InputLocked())
		{


			switch(m_controlMethod)
		        {
		            case CarouselControl.Swipe:
		            {
		                if(Input.GetMouseButtonDown(0))
		                {
		                    m_pressStartTime = Time.time;
		                    m_mouseStartLoc = Input.mousePosition;
		                }

		                if(Input.GetMouseButtonUp(0))
		                {
		                    m_pressDuration = Time.time - m_pressStartTime;

		                    if( m_pressDuration <= m_swipeWindow )
		                    {
		                        m_mouseDistance = (Input.mousePosition - m_mouseStartLoc);

		                        // A swipe needs a mainly horizontal direction, with x at least 60%
		                        // of the drag's length, and more than 40 pixels; for example, a
		                        // 100-pixel drag to the left with 30 pixels of vertical motion
		                        // qualifies.
		                        if(m_mouseDistance.normalized.x <= -0.6f && m_mouseDistance.x < -40f)
		                        {
		                            m_swiped = true;
		                            if(rotating && m_clockWise)
		                            {
		                                changedDir = true;
		                            }
		                            m_clockWise = false;
		                        }
		                        else if(m_mouseDistance.normalized.x >= 0.6f && m_mouseDistance.x > 40f)
		                        {
		                            m_swiped = true;
		                            if(rotating && m_clockWise == false)
		                            {
		                                changedDir = true;
		                            }
		                            m_clockWise = true;
		                        }

		                    }

		                }

		                // A new swipe restarts the tween from item 0's current angle; if the ring
		                // is already turning, the target moves one step further, so quick repeated
		                // swipes add up.
		                if(m_swiped)
		                {

		                    m_swiped = false;
		                    tweenDur = 0;

		                    m_startAngle = m_listItems[0].m_currentAngle;

								if(!rotating)
								{

				                    if(m_clockWise)
				                    {
				                        m_targetAngle = m_startAngle + m_angleInc;
				                    }
				                    else
				                    {
				                        m_targetAngle = m_startAngle - m_angleInc;
				                    }

				                    rotating = true;

				                    // Returning here skips the tween step until the next frame.
				                    return;
				                }
				                else
				                {
				                    if(m_clockWise)
				                    {
				                        m_targetAngle += m_angleInc;
				                    }
				                    else
				                    {
				                        m_targetAngle -= m_angleInc;
				                    }
				                }

		                }
		                break;
		            }

		            case CarouselControl.Drag:
		            {
		                // A new press cancels any tween or coasting and clears the velocity
		                // history.
		                if(Input.GetMouseButtonDown(0))
		                {
							recentVelocity[0] = 0;
							recentVelocity[1] = 0;
							recentVelocity[2] = 0;

							velocityIterator = 0;

							averageVelocity = 0;

		                    rotating = false;


		                    m_pressStartTime = Time.time;
		                    m_mouseStartLoc = Input.mousePosition;
		                
		                }
		                else if(Input.GetMouseButton(0))
		                {
		                    // This is the horizontal movement since the previous frame, because
		                    // the start point is moved to the current position on every frame.
		                    float mouseDelta = (Input.mousePosition.x - m_mouseStartLoc.x);

		                    
		                    m_mouseStartLoc = Input.mousePosition;

		                    m_startAngle = m_listItems[0].m_currentAngle;

		                    // The step in degrees is m_speed × pixels × frame time, and it is
		                    // subtracted from item 0's angle.
		                    recentVelocity[velocityIterator] = (m_speed*mouseDelta*Time.deltaTime);

		                    float angle = m_startAngle - recentVelocity[velocityIterator];
		                            
		                    ++velocityIterator;

		                    if(velocityIterator >= 3)
		                    {
		                        velocityIterator = 0;
		                    }
		                    
		                    // Lays the items out one m_angleInc apart, starting from item 0's new
		                    // angle, and brings each angle into 0 to 360.
		                    for(int i = 0; i < m_listItems.Count; ++i)
		                    {
		                        if(angle > 360f)
		                        {
		                            angle = angle % 360; 
		                        }
		                        else if(angle < 0)
		                        {
		                            angle = 360 - (Mathf.Abs(angle) % 360); 
		                        }
		                        
		                        // Angles in the gap between m_loopAngle and 360 minus it jump by
		                        // count × spacing; with four items at 30 degrees, 90 becomes 90 -
		                        // 120 = -30, which wraps to 330. Item 0 moves forward instead when
		                        // m_clockWise is false.
		                        if(m_loopAngle > 0 && m_listItems.Count > 2 && angle > m_loopAngle && angle < 360 - m_loopAngle)
		                        {
									if(m_clockWise == false && i == 0)
									{
			                            angle = Mathf.Repeat(angle + (m_listItems.Count * m_angleInc),360); 
									}
									else{
			                            angle = Mathf.Repeat(angle - (m_listItems.Count * m_angleInc),360); 
									}

		                        }	

		                        m_listItems[i].m_currentAngle = angle;
		                                
		                        angle += m_angleInc;
		                           
								// An item counts as focused when it lies within 45% of a step of
								// angle 0; with 90-degree spacing that means below 40.5 or above
								// 319.5 degrees. FocusChanged fires only when the index actually
								// changes.
								if((m_listItems[i].m_currentAngle < m_angleInc*0.45f || m_listItems[i].m_currentAngle > 360 - m_angleInc*0.45f) && m_currentItemIndex != i)
								{
									m_currentItemIndex = i;
									
									if(FocusChanged != null)
									{
										FocusChanged();
									}
								}
		                    }

		                    RepositionItems();

		                }
		                else if(Input.GetMouseButtonUp(0))
		                {
		                    tweenDur = 0;
		                    m_startAngle = m_listItems[0].m_currentAngle;

		                    if(m_residualVelocity)
		                    {
				                // A positive average means the drag was lowering the angles, and
				                // that sets m_clockWise to true.
				                averageVelocity = (recentVelocity[0] + recentVelocity[1] + recentVelocity[2]) / 3f;
																
								if(averageVelocity > 0)
				                {
									m_clockWise = true;
				                }
				                else
				                {
				                    m_clockWise = false;
				                }

								averageVelocity = Mathf.Abs(averageVelocity);
								
								Debugger.Print("Residual Velocity: " + averageVelocity);

								// With no velocity there is nothing to coast, so the carousel
								// snaps straight to the nearest slot.
								if(averageVelocity <= 0)
								{
									tweenDur = 0;
									m_startAngle = m_listItems[0].m_currentAngle;
									// Rounds to the nearest multiple of m_angleInc: 130 with
									// 90-degree spacing becomes 90, and because that is below the
									// start, m_clockWise is set to true.
									m_targetAngle = Mathf.Round(m_startAngle/m_angleInc)*m_angleInc;

									if(m_targetAngle < m_startAngle)
									{
										m_clockWise = true;
									}
									else
									{
										m_clockWise = false;
									}

									averageVelocity = 0;
		                            rotating = true;
								}
		                    }
		                    else
		                    {
		                        rotating = true;
								m_targetAngle = Mathf.Round(m_startAngle/m_angleInc)*m_angleInc;

								if(m_targetAngle < m_startAngle)
								{
									m_clockWise = true;
								}
								else
								{
									m_clockWise = false;
								}
		                    }
		                }
		                else	if(m_residualVelocity && averageVelocity > 0)
		                {
		                    // While coasting, on every frame after release, item 0 moves by the
		                    // remaining speed in the drag's direction and the other items follow
		                    // at fixed spacing.
		                    m_startAngle = m_listItems[0].m_currentAngle;

		                    float rotationAmt = m_startAngle;

							if(!m_clockWise)
							{
								rotationAmt += averageVelocity;
							}
							else
							{
								rotationAmt -= averageVelocity;
							}
		                    
			                  for(int i = 0; i < m_listItems.Count; ++i)
			                    {
			                        if(rotationAmt > 360f)
			                        {
			                            rotationAmt = rotationAmt % 360; 
			                        }
			                        else if(rotationAmt < 0)
			                        {
			                            rotationAmt = 360 - (Mathf.Abs(rotationAmt) % 360); 
			                        }
			                        

			                        m_listItems[i].m_currentAngle = rotationAmt;

			                             
			                        rotationAmt += m_angleInc;

									if((m_listItems[i].m_currentAngle < m_angleInc*0.45f || m_listItems[i].m_currentAngle > 360 - m_angleInc*0.45f) && m_currentItemIndex != i)
									{
										m_currentItemIndex = i;
										
										if(FocusChanged != null)
										{
											FocusChanged();
										}
									}
			                    }

			                RepositionItems();

		                    // The speed decays by 5% each frame; starting at 10, it falls below 1
		                    // after 45 frames, and the carousel then snaps to the nearest slot.
		                    averageVelocity *= 0.95f;
								
			                if(averageVelocity < 1)
			                {
			                    
			                    tweenDur = 0;

			                    m_startAngle = m_listItems[0].m_currentAngle;
								
								m_targetAngle = Mathf.Round(m_startAngle/m_angleInc)*m_angleInc;
			                    
								if(m_targetAngle < m_startAngle)
								{
									m_clockWise = true;
								}
								else
								{
									m_clockWise = false;
								}
				                averageVelocity = 0;
			                    rotating = true;
			                }

		                }

		                break;
		            }

		            case CarouselControl.Press:
		            {
		                break;
		            }
		        }
		}
		
		// This tween step runs whether or not input is locked, and it is shared by swipes,
		// snapping and the end of coasting.
		if(rotating)
        {
            // Distances of a full turn or more either way are cut back to under one turn.
            float dist = m_targetAngle-m_startAngle;

            if(Mathf.Abs(dist) >= 360f)
            {
                dist = dist % 360f;
            }

            float duration = 0;

            float angle = m_targetAngle;

            // Treats m_speed as degrees per second, so a 90-degree turn at a speed of 5 takes 18
            // seconds. A zero distance finishes on the first frame, because the elapsed time
            // already exceeds a zero duration.
            duration = Mathf.Abs(dist) / m_speed;

            tweenDur += Time.deltaTime;

            if(tweenDur > duration)
            {
                tweenDur = duration;
                rotating = false;
                angle = m_targetAngle;
            }
            else
            {
                // Tweener.Tween supplies the eased angle for the time elapsed so far, using the
                // m_easing curve.
                angle = Tweener.Tween(m_easing,tweenDur,m_startAngle,dist,duration,0f,0f);
            }
            
            // Uses the same layout, wrapping and focus detection as a drag, driven by the tweened
            // angle of item 0.
            for(int i = 0; i < m_listItems.Count; ++i)
            {
                if(angle > 360f)
                {
                    angle = angle % 360; 
                }
                else if(angle < 0)
                {
                    angle = 360 - (Mathf.Abs(angle) % 360); 
                }
                
                if(m_loopAngle > 0 && m_listItems.Count > 2 && angle > m_loopAngle && angle < 360 - m_loopAngle)
                {
					if(m_clockWise == false && i == 0)
					{
                    	angle = Mathf.Repeat(angle + (m_listItems.Count * m_angleInc),360); 
					}
					else
					{
                    	angle = Mathf.Repeat(angle - (m_listItems.Count * m_angleInc),360); 
					}
						
                }
                
                m_listItems[i].m_currentAngle = angle;
                         
                angle += m_angleInc;

				if((m_listItems[i].m_currentAngle < m_angleInc*0.45f || m_listItems[i].m_currentAngle > 360 - m_angleInc*0.45f) && m_currentItemIndex != i)
				{
					m_currentItemIndex = i;
					
					if(FocusChanged != null)
					{
						FocusChanged();
					}
				}
            }
            
            RepositionItems();
        }
	}

	public int GetItemCount()
	{
		return m_listItems.Count;
	}

	public GameObject GetItem(int index)
	{
		// The index is not range-checked here; a value out of range throws from the List indexer.
		return m_listItems[index].m_item;
	}

	public GameObject GetFocusedItem()
	{
		// Returns the item last found in the focus window, or the AddItem anchor; with no items it
		// throws.
		return m_listItems[m_currentItemIndex].m_item;
	}

	
}

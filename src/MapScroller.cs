/*
 * Moves the map camera within position limits using one of three pointer schemes chosen by
 * m_scrollType. Awake fits the camera viewport to the screen and narrows the x limits, Start
 * centres the camera on the current level's button, and Update routes input to the chosen scroll
 * method unless a panel or input lock blocks it. Every move clamps the camera to m_lowerPosLimits
 * and m_upperPosLimits.
 */
using System;
using UnityEngine;
using Utils_JSONObject;

public class MapScroller : MonoBehaviour 
{
	public enum ScrollType
	{
		PointOfOrigin,
		Drag,
		InverseDrag
	}

	public ScrollType m_scrollType;
	
	public Camera m_mapCamera;

    public Vector2 m_lowerPosLimits;
    public Vector2 m_upperPosLimits;


	public float m_minScrollDistance;
	public float m_maxScrollDistance;
	private float m_scrollDifference;
	
	public float m_minSpeed;
	public float m_maxSpeed;
	private float m_speedDifference;

	private Vector3 m_scrollOrigin;

	private bool m_scrolling;

    private void Awake()
    {
        // Compares the screen's aspect to 4:3; at 16:9 the ratio is 1.333, so the rect's x offset
        // is scaled by 0.75 and its width fills the rest of the screen.
        float screenRatio = ((float)Screen.width / Screen.height) / (4f / 3f);
        Rect cameraRect = m_mapCamera.rect;
        cameraRect.x = cameraRect.x * (1f / screenRatio);
        cameraRect.width = 1f - cameraRect.x;
        // Orthographic size times screen aspect times rect aspect is the half-width of the view,
        // so the limits keep the view's edges inside the original bounds.
        m_lowerPosLimits.x = m_lowerPosLimits.x + (m_mapCamera.orthographicSize * ((float)Screen.width / Screen.height) * (cameraRect.width / cameraRect.height));
        m_upperPosLimits.x = m_upperPosLimits.x - (m_mapCamera.orthographicSize * ((float)Screen.width / Screen.height) * (cameraRect.width / cameraRect.height));
        m_mapCamera.rect = cameraRect;
    }

    private void Start()
    {
        m_scrollDifference = m_maxScrollDistance - m_minScrollDistance;
        m_speedDifference = m_maxSpeed - m_minSpeed;

        // Levels are numbered from 1, so the current level's button sits at index currentLevel -
        // 1; the position is clamped and keeps the camera's own z.
        Vector3 focusPos = TempMapController.Instance.m_mapButtons[(LevelManagement.currentLevel - 1)].transform.position;

        if (focusPos.x < m_lowerPosLimits.x)
            focusPos.x = m_lowerPosLimits.x;
        if (focusPos.x > m_upperPosLimits.x)
            focusPos.x = m_upperPosLimits.x;

        if (focusPos.y < m_lowerPosLimits.y)
            focusPos.y = m_lowerPosLimits.y;
        if (focusPos.y > m_upperPosLimits.y)
            focusPos.y = m_upperPosLimits.y;

        focusPos.z = m_mapCamera.transform.position.z;

        m_mapCamera.transform.position = focusPos;
    }

	private void Update()
	{
        // Input is ignored while the first panel group has an active panel or UI input is locked.
        if (PanelManager.Instance.m_panelGroups[0].IsPanelActive() || UIManager.Instance.InputLocked())
            return;

		switch(m_scrollType)
		{
			case ScrollType.Drag:
				DragScrolling();
				break;
			case ScrollType.InverseDrag:
				InverseDragScrolling();
				break;
			case ScrollType.PointOfOrigin:
				PointOfOriginScrolling();
				break;
		}
	}
	
	private void PointOfOriginScrolling()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_scrollOrigin = m_mapCamera.ScreenToViewportPoint(Input.mousePosition);
			
			// A press only starts scrolling when it lands inside the map camera's viewport, 0 to 1
			// on both axes.
			if(m_scrollOrigin.x >= 0 && m_scrollOrigin.x <= 1 && m_scrollOrigin.y >= 0 && m_scrollOrigin.y <= 1)
			{
				m_scrolling = true;
				return;
			}
		}
		
		if(m_scrolling)
		{
			if(Input.GetMouseButtonUp(0))
			{
				m_scrolling = false;
				return;
			}
			
			if(Input.GetMouseButton(0))
			{
				Vector3 scrollOffset = m_mapCamera.ScreenToViewportPoint(Input.mousePosition) - m_scrollOrigin;
				if(Mathf.Abs(scrollOffset.magnitude) > m_minScrollDistance)
				{
					// Speed grows linearly between the speed bounds as the offset goes from
					// m_minScrollDistance to m_maxScrollDistance; with distances 0.1 to 0.5,
					// speeds 2 to 10 and an offset of 0.3, the fraction is 0.5 and the speed 6
					// units per second.
					float percentageOfTotalScrollSpeedVsMaxScroll = Mathf.Clamp((Mathf.Abs(scrollOffset.magnitude) - m_minScrollDistance) / m_scrollDifference, 0, 1.0f);
					
					scrollOffset.Normalize();
					scrollOffset *= (m_minSpeed + (m_speedDifference * percentageOfTotalScrollSpeedVsMaxScroll)); 
					
					
					//Normal Scrolling
					Vector3 mapPos = m_mapCamera.transform.position;
					mapPos += (scrollOffset * Time.deltaTime);
					
                    if (mapPos.x < m_lowerPosLimits.x)
                    {
                        mapPos.x = m_lowerPosLimits.x;
                        // Resetting the origin on a clamped axis zeroes the offset there, so the
                        // camera stops pushing into the limit until the pointer moves again.
                        m_scrollOrigin.x = m_mapCamera.ScreenToViewportPoint(Input.mousePosition).x;
                    }

                    if (mapPos.x > m_upperPosLimits.x)
                    {
                        mapPos.x = m_upperPosLimits.x;
                        m_scrollOrigin.x = m_mapCamera.ScreenToViewportPoint(Input.mousePosition).x;
                    }


                    if (mapPos.y < m_lowerPosLimits.y)
                    {
                        mapPos.y = m_lowerPosLimits.y;
                        m_scrollOrigin.y = m_mapCamera.ScreenToViewportPoint(Input.mousePosition).y;
                    }

                    if (mapPos.y > m_upperPosLimits.y)
                    {
                        mapPos.y = m_upperPosLimits.y;
                        m_scrollOrigin.y = m_mapCamera.ScreenToViewportPoint(Input.mousePosition).y;
                    }

                    m_mapCamera.transform.position = mapPos;
				}
			}
		}
	}
	private void DragScrolling()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_scrollOrigin = m_mapCamera.ScreenToViewportPoint(Input.mousePosition);
			
			if(m_scrollOrigin.x >= 0 && m_scrollOrigin.x <= 1 && m_scrollOrigin.y >= 0 && m_scrollOrigin.y <= 1)
			{
				// The origin is taken again in world space, because drag scrolling compares world
				// positions.
				m_scrollOrigin = m_mapCamera.ScreenToWorldPoint(Input.mousePosition);
				m_scrolling = true;
				return;
			}
		}
		
		if(m_scrolling)
		{
			if(Input.GetMouseButtonUp(0))
			{
				m_scrolling = false;
				return;
			}
			
			if(Input.GetMouseButton(0))
			{
				Vector2 distance = m_mapCamera.ScreenToWorldPoint(Input.mousePosition) - m_scrollOrigin;
				//Normal Scrolling
				Vector3 mapPos = m_mapCamera.transform.position; //use minus mouse position
				// Moving the camera against the pointer's world movement keeps the same map point
				// under the pointer.
				mapPos -= (Vector3)distance;
				
                if (mapPos.x < m_lowerPosLimits.x)
                    mapPos.x = m_lowerPosLimits.x;

                if (mapPos.x > m_upperPosLimits.x)
                    mapPos.x = m_upperPosLimits.x;

                if (mapPos.y < m_lowerPosLimits.y)
                    mapPos.y = m_lowerPosLimits.y;

                if (mapPos.y > m_upperPosLimits.y)
                    mapPos.y = m_upperPosLimits.y;

                m_mapCamera.transform.position = mapPos;
				
				// Taken after the camera moves, since ScreenToWorldPoint depends on the camera's
				// position.
				m_scrollOrigin = m_mapCamera.ScreenToWorldPoint(Input.mousePosition);
			}
		}
	}
	
	private void InverseDragScrolling()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_scrollOrigin = m_mapCamera.ScreenToViewportPoint(Input.mousePosition);
			
			if(m_scrollOrigin.x >= 0 && m_scrollOrigin.x <= 1 && m_scrollOrigin.y >= 0 && m_scrollOrigin.y <= 1)
			{
				m_scrollOrigin = m_mapCamera.ScreenToWorldPoint(Input.mousePosition);
				m_scrolling = true;
				return;
			}
		}
		
		if(m_scrolling)
		{
			if(Input.GetMouseButtonUp(0))
			{
				m_scrolling = false;
				return;
			}
			
			if(Input.GetMouseButton(0))
			{
				Vector2 distance = m_mapCamera.ScreenToWorldPoint(Input.mousePosition) - m_scrollOrigin;
				Vector3 mapPos = m_mapCamera.transform.position;
				// Unlike DragScrolling, the camera moves with the pointer, so the map slides
				// opposite to the drag.
				mapPos += (Vector3)distance;
				
                if (mapPos.x < m_lowerPosLimits.x)
                    mapPos.x = m_lowerPosLimits.x;

                if (mapPos.x > m_upperPosLimits.x)
                    mapPos.x = m_upperPosLimits.x;

                if (mapPos.y < m_lowerPosLimits.y)
                    mapPos.y = m_lowerPosLimits.y;

                if (mapPos.y > m_upperPosLimits.y)
                    mapPos.y = m_upperPosLimits.y;

                m_mapCamera.transform.position = mapPos;
				
				m_scrollOrigin = m_mapCamera.ScreenToWorldPoint(Input.mousePosition);
			}
		}
	}
}

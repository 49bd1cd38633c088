/*
 * Lays out a scrolling list along one axis. Awake creates a content RectTransform under this
 * object, sets it as the ScrollRect's content, limits scrolling to the chosen axis and adds the
 * scene items and copies of the prefab items. Items are anchored at the left middle (horizontal)
 * or top centre (vertical) and stacked with m_currentListLength as the running offset. That offset
 * starts at m_padding and grows by each item's size plus spacing, and the content size is that
 * offset plus m_padding. Insert and remove shift the later items and adjust the offset so these
 * sums stay true.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
[RequireComponent (typeof(ScrollRect))]
[RequireComponent (typeof(Mask))]
public class ScrollList : MonoBehaviour {

	public enum ScrollDirection
	{
		Horizontal,
		Vertical
	}

	public ScrollDirection m_direction;
	/// <summary>
	/// Space before the first item and, through the content size, after the last.
	/// </summary>
	public float m_padding = 0;
	/// <summary>
	/// Added after every item, including the last one.
	/// </summary>
	public float m_additionalItemSpacing = 0;

	private List<RectTransform> m_listItems = new List<RectTransform>();
	private RectTransform m_listContents;
	/// <summary>
	/// Offset where the next appended item begins: m_padding plus, for each item, its size on the
	/// list axis plus spacing.
	/// </summary>
	private float m_currentListLength = 0;
	private ScrollRect m_scrollRect;

	public RectTransform[] m_sceneItems;
	/// <summary>
	/// Scene items are reparented as they are; prefab items are instantiated as copies first.
	/// </summary>
	public RectTransform[] m_prefabItems;
    
    public int Count() { return m_listItems.Count; }

	void Awake() {

		m_scrollRect = GetComponent<ScrollRect>();

		if(m_scrollRect != null) {
			m_listContents = new GameObject().AddComponent<RectTransform>();
			m_scrollRect.content = m_listContents;
			switch(m_direction) {
			case ScrollDirection.Horizontal:
				m_scrollRect.vertical = false;
				m_scrollRect.horizontal = true;
				// Left-middle anchoring measures item x from the left edge; vertical mode anchors
				// at the top centre, so items sit at negative y going down.
				m_listContents.anchorMax = new Vector2(0,0.5f);
				m_listContents.anchorMin = new Vector2(0,0.5f);
				m_listContents.pivot = new Vector2(0,0.5f);
				break;
			case ScrollDirection.Vertical:
				m_scrollRect.vertical = true;
				m_scrollRect.horizontal = false;
				m_listContents.anchorMax = new Vector2(0.5f,1);
				m_listContents.anchorMin = new Vector2(0.5f,1);
				m_listContents.pivot = new Vector2(0.5f,1);
                break;
			}

			m_listContents.name = "ListContents";
			m_listContents.SetParent(transform);
			// Content starts at zero size and is resized as each item is added.
			m_listContents.sizeDelta = Vector2.zero;
			m_listContents.localScale = Vector3.one;
			m_listContents.localPosition = Vector3.zero;
			m_listContents.anchoredPosition = Vector2.zero;

			// The first item starts after the leading padding.
			m_currentListLength = m_padding;

			if(m_sceneItems.Length > 0) {
				for(int i = 0; i < m_sceneItems.Length; i++) {
					AddItem(m_sceneItems[i]);
				}
			}
			if(m_prefabItems.Length > 0) {
				Object item;
				for(int i = 0; i < m_prefabItems.Length; i++) {
					// Instantiating a RectTransform returns the copy's RectTransform as an Object,
					// hence the cast below.
					item = Instantiate(m_prefabItems[i]);
					AddItem(item as RectTransform);
				}
			}
		}

	}

	/// <summary>
	/// Public entry for GameObjects; logs an error and adds nothing if the object has no
	/// RectTransform.
	/// </summary>
	public void AddItem(GameObject newItem) {
		RectTransform newTransform = newItem.GetComponent<RectTransform>();
		if(newTransform != null) {
			m_listItems.Add(newTransform);
			newTransform.SetParent(m_listContents.transform);
			newTransform.localScale = Vector3.one;
			newTransform.localPosition = Vector3.zero;

			switch(m_direction) {
			case ScrollDirection.Horizontal:
				newTransform.anchorMax = new Vector2(0,0.5f);
				newTransform.anchorMin = new Vector2(0,0.5f);
				newTransform.pivot = new Vector2(0,0.5f);
				// Example: padding 10, spacing 5, items 100 wide. The first item goes at x=10, the
				// offset becomes 115 and the content width 125. The second goes at x=115, the
				// offset becomes 220 and the content width 230.
				newTransform.anchoredPosition = new Vector2(m_currentListLength, 0);
				m_currentListLength += newTransform.sizeDelta.x + m_additionalItemSpacing;
				m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
				break;
			case ScrollDirection.Vertical:
				newTransform.anchorMax = new Vector2(0.5f,1);
				newTransform.anchorMin = new Vector2(0.5f,1);
				newTransform.pivot = new Vector2(0.5f,1);
				// Negative because positions are measured down from the top anchor.
				newTransform.anchoredPosition = new Vector2(0, -m_currentListLength);
				m_currentListLength += newTransform.sizeDelta.y + m_additionalItemSpacing;
				m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
				break;
			}
		} else {
			Debug.LogError("Trying to add none UI item to scroll list");
		}
	}

	/// <summary>
	/// Same layout steps as the GameObject overload, for callers that already hold the
	/// RectTransform.
	/// </summary>
	private void AddItem(RectTransform newTransform) {
		if(newTransform != null) {
			m_listItems.Add(newTransform);
			newTransform.SetParent(m_listContents.transform);
			newTransform.localScale = Vector3.one;
			newTransform.localPosition = Vector3.zero;
			
			switch(m_direction) {
			case ScrollDirection.Horizontal:
				newTransform.anchorMax = new Vector2(0,0.5f);
				newTransform.anchorMin = new Vector2(0,0.5f);
				newTransform.pivot = new Vector2(0,0.5f);
				newTransform.anchoredPosition = new Vector2(m_currentListLength, 0);
				m_currentListLength += newTransform.sizeDelta.x + m_additionalItemSpacing;
				m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
				break;
			case ScrollDirection.Vertical:
				newTransform.anchorMax = new Vector2(0.5f,1);
				newTransform.anchorMin = new Vector2(0.5f,1);
				newTransform.pivot = new Vector2(0.5f,1);
				newTransform.anchoredPosition = new Vector2(0, -m_currentListLength);
				m_currentListLength += newTransform.sizeDelta.y + m_additionalItemSpacing;
				m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
				break;
			}
		} else {
			Debug.LogError("Trying to add none UI item to scroll list");
		}
	}


	public void InsertItem(int index, GameObject newItem) {
		// An index at or past the end appends through AddItem.
		if(index < m_listItems.Count) {
			RectTransform newTransform = newItem.GetComponent<RectTransform>();
			if(newTransform != null) {
				m_listItems.Insert(index, newTransform);
				newTransform.SetParent(m_listContents.transform);
				newTransform.localScale = Vector3.one;
				newTransform.localPosition = Vector3.zero;
				
				switch(m_direction) {
				case ScrollDirection.Horizontal:
					newTransform.anchorMax = new Vector2(0,0.5f);
					newTransform.anchorMin = new Vector2(0,0.5f);
					newTransform.pivot = new Vector2(0,0.5f);
					if(index == 0) {
						newTransform.anchoredPosition = new Vector2(m_padding, 0);
					} else {
						// Placed right after the previous item. Example: previous at x=115, 100
						// wide, spacing 5 gives x=220.
						newTransform.anchoredPosition = m_listItems[index-1].anchoredPosition + new Vector2(m_listItems[index-1].sizeDelta.x + m_additionalItemSpacing, 0);
					}
					// Every later item moves along by the new item's size plus spacing, so the gap
					// it fills is opened.
					for(int i = index + 1; i < m_listItems.Count; i++) {
						m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition + new Vector2(newTransform.sizeDelta.x + m_additionalItemSpacing, 0);
					}

					m_currentListLength += newTransform.sizeDelta.x + m_additionalItemSpacing;
					m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
					break;
				case ScrollDirection.Vertical:
					newTransform.anchorMax = new Vector2(0.5f,1);
					newTransform.anchorMin = new Vector2(0.5f,1);
					newTransform.pivot = new Vector2(0.5f,1);
					if(index == 0) {
						// Index 0 starts at the top padding, like the first appended item.
						newTransform.anchoredPosition = new Vector2(0, -m_padding);
					} else {
						newTransform.anchoredPosition = m_listItems[index-1].anchoredPosition - new Vector2(0 , m_listItems[index-1].sizeDelta.y + m_additionalItemSpacing);
					}

					for(int i = index + 1; i < m_listItems.Count; i++) {
						// Subtracting moves later items further down, since vertical positions are
						// negative.
						m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition - new Vector2(0, newTransform.sizeDelta.y + m_additionalItemSpacing);
					}
					m_currentListLength += newTransform.sizeDelta.y + m_additionalItemSpacing;
					m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
					break;
				}
			} else {
				Debug.LogError("Trying to add none UI item to scroll list");
			}
		} else {
			AddItem(newItem);
		}
	}
		
	public void RemoveItem(int index) 
	{
		// Indices at or past the end are ignored.
		if(index < m_listItems.Count) {
			Vector2 removedSize = Vector2.zero;
			switch(m_direction) {
			case ScrollDirection.Horizontal:
				removedSize.x = m_listItems[index].sizeDelta.x + m_additionalItemSpacing;
				RectTransform itemTransform = m_listItems[index];
				m_listItems.RemoveAt(index);
				// The item's GameObject is destroyed, not just dropped from the list.
				Destroy(itemTransform.gameObject);
				for(int i = index; i < m_listItems.Count; i++) {
					m_listItems[i].anchoredPosition -= removedSize;
				}
				m_currentListLength -= removedSize.x;
				m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
				break;
			case ScrollDirection.Vertical:
				removedSize.y = m_listItems[index].sizeDelta.y + m_additionalItemSpacing;
				RectTransform itemTransformY = m_listItems[index];
				m_listItems.RemoveAt(index);
				Destroy(itemTransformY.gameObject);
				for(int i = index; i < m_listItems.Count; i++) {
					// Adding moves later items back up, since vertical positions are negative.
					m_listItems[i].anchoredPosition += removedSize;
				}
				m_currentListLength -= removedSize.y;
				m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
				break;
			}
		}
	}
	public void RemoveItem (GameObject item) 
	{
		RectTransform itemTransform = item.GetComponent<RectTransform>();
		if(itemTransform != null) {
			// Logs an error rather than removing if the item is not in this list.
			if(m_listItems.Contains(itemTransform)) {
				RemoveItem(m_listItems.IndexOf(itemTransform));
			} else {
				Debug.LogError("Cannot find item in list for removal");
			}
		} else {
			Debug.LogError("Trying to remove none UI item to scroll list");
		}
	}

	public void ClearList(bool destroyItems) {
        if (destroyItems) {
            // Iterates from the end so RemoveAt does not shift indices still to be visited.
            for (int i = m_listItems.Count - 1; i >= 0; i--)
            {
                Destroy(m_listItems[i].gameObject);
                m_listItems.RemoveAt(i);
            }
        }
        else {
            // Without destroying, items stay parented under the content but are no longer tracked
            // or laid out.
            for (int i = m_listItems.Count - 1; i >= 0; i--)
            {
                m_listItems.RemoveAt(i);
            }
        }
        // Resetting the content also scrolls it back to its start; the offset returns to m_padding
        // so the next add starts fresh.
        m_listContents.sizeDelta = Vector2.zero;
		m_listContents.localScale = Vector3.one;
		m_listContents.localPosition = Vector3.zero;
		m_listContents.anchoredPosition = Vector2.zero;

		m_currentListLength = m_padding;
	}

	public int IndexOf(GameObject item) {
		// Returns -1 when the item is not tracked.
		return m_listItems.IndexOf(item.GetComponent<RectTransform>());
	}
	public GameObject GetItem(int index) {
		// The list indexer throws for an index outside 0 to Count-1.
		return m_listItems[index].gameObject;
	}
}

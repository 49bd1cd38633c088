using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only collects entries; nothing here lays them out.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class CharacterList : MonoBehaviour 
{
	public float m_spacing = 10;

	List<GameObject> m_entries = new List<GameObject>();

	public void AddEntry(GameObject newEntry)
	{
		m_entries.Add(newEntry);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

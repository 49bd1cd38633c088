/*
 * Panel with one Text, whose contents callers replace through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : BasePanel
{
	
	public Text m_infoText;

	public void SetText(string newText)
	{
		m_infoText.text = newText;
	}

}

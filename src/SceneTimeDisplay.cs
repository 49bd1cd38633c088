using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class SceneTimeDisplay : MonoBehaviour
{
	private Text m_displayText;

	void Awake (){
		m_displayText = GetComponent<Text>();
	}

	void Update (){
		// This value is whole seconds despite the name; for example, 125 s shows as "02.05".
		int minutes = Mathf.FloorToInt(Time.timeSinceLevelLoad);
		m_displayText.text = string.Format("{0:00}.{1:00}", minutes/60, minutes%60);
	}

}

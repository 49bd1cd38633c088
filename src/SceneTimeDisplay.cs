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
		// Whole seconds as minutes.seconds; for example, 125 s shows as "02.05".
		int seconds = Mathf.FloorToInt(Time.timeSinceLevelLoad);
		m_displayText.text = string.Format("{0:00}.{1:00}", seconds/60, seconds%60);
	}

}

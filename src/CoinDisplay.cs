/*
 * Shows the player's coin total in a Text and, rather than jumping, counts the shown number toward
 * the CurrencyManager total each frame, taking bigger steps the further off it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CoinDisplay : MonoBehaviour 
{
    Text m_textField;
    int coins;

	void Awake()
	{
		m_textField = GetComponent<Text>();
	}

	// Use this for initialization
	void Start () 
    {
	    // Starts in step with the real total, so the first display does not count up.
	    coins = CurrencyManager.Instance.GetCoins();
        m_textField.text = CurrencyManager.Instance.GetCoins().ToString();

	}
	
	// Update is called once per frame
	void Update () 
    {
        // The step is 200, 50 or 5 per frame depending on the gap; a gap of 1500 counts down by
        // 200 a frame, and the last step is clamped so the target is never overshot.
        int difference = Mathf.Abs(coins - CurrencyManager.Instance.GetCoins());

        int modifier;
        if(difference >= 1000)
        {
            modifier = 200;
        }
        else if(difference >= 100)
        {
            modifier = 50;
        }
        else
        {
            modifier = 5;
        }

        if(coins > CurrencyManager.Instance.GetCoins())
        {
            coins -= modifier;
            
			if(coins < CurrencyManager.Instance.GetCoins())
			{
				coins = CurrencyManager.Instance.GetCoins();
			}

            m_textField.text = coins.ToString();
        }
        else if(coins < CurrencyManager.Instance.GetCoins())
        {
            coins += modifier;
			
			if(coins > CurrencyManager.Instance.GetCoins())
			{
				coins = CurrencyManager.Instance.GetCoins();
			}

            m_textField.text = coins.ToString();
        }
	}
}

using UnityEngine;
using UnityEngine.UI;

public class mc : SingletonManager<mc>
{
	public enum userstat { MENU, PLAYING, DEAD }

	public static userstat stat = userstat.MENU;
	public int currentPlayformId = 0;
	public Image progression;
	public bool isGameStarted = false;

	private void Awake()
	{
		stat = userstat.MENU;
	}

	/// <summary>
	/// Back to the run; each revive is counted, and UI.ShowRevive charges more once there is one.
	/// </summary>
	public void Revive()
	{
		stat = userstat.PLAYING;
		UI.Instance.reviveBlock.SetActive(false);
		UI.Instance.reviveGuid.SetActive(false);
		PlayerPrefs.SetInt("ReviveCount", PlayerPrefs.GetInt("ReviveCount", 0) + 1);
	}

	/// <summary>
	/// Sets "spirit" or "revivemoney", saves it under the key Base loads it from and shows it.
	/// </summary>
	public void setPrefs(string key, int value)
	{
		if (key == "spirit")
		{
			Base.currentSpirit = value;
			PlayerPrefs.SetInt("currentSpirit", value);
		}
		else if (key == "revivemoney")
		{
			Base.currentReverseMoney = value;
			PlayerPrefs.SetInt("revivemoney", value);
		}
		UI.Instance.updateDataCurrency();
	}
}

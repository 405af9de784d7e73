using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A day cell of the 7-day sign-in (7day/C/1..7/Content); its day is its cell's name.
/// </summary>
public class Acitivity7DayInit : MonoBehaviour
{
	// The day offered now (-1 none), and whether it is the loop gift after a full week.
	public static int targetDay = -1;
	public static bool loopGet = false;

	private void OnEnable()
	{
		refreshUI();
	}

	/// <summary>
	/// Shows the day's gift, marked taken once SignCount reaches the day, or offered on targetDay.
	/// </summary>
	public void refreshUI()
	{
		int day = int.Parse(transform.parent.name);
		Dictionary<int, int> items = Activity7dayConfig.instance._7dayConfig[day - 1]._typecounts;
		string text = "Day " + day + ": spirit x" + items[1] + ", revive x" + items[2];
		if (PlayerPrefs.GetInt("SignCount", 0) >= day)
		{
			text += " (taken)";
		}
		else if (day == targetDay)
		{
			text += " (offered)";
		}
		GetComponent<Text>().text = text;
	}
}

/*
 * Decides which day of a seven-day sign-in reward to offer, using the count, start date and loop
 * date stored in PlayerPrefs. The chosen day is published through Acitivity7DayInit's static
 * fields, and the "7day" panel is shown only for days 1 to 7. The button's listener claims that
 * gift, updates the stored count and dates, refreshes the seven day entries and hides the panel. A
 * broken or inconsistent streak clears the stored state, so day 1 is offered.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class M_7dayShowCheck : MonoBehaviour
{
	private static UnityAction cb;

	private void Start()
	{
		int signCount = PlayerPrefs.GetInt("SignCount", 0);
		int showDay = -1;
		string startDateText = PlayerPrefs.GetString("SignStartDate", string.Empty);
		int dayNumber = -1;
		if (startDateText == string.Empty)
		{
			showDay = 1;
			dayNumber = 1;
		}
		else
		{
			DateTime startDate = Convert.ToDateTime(startDateText, CultureInfo.InvariantCulture);
			DateTime today = DateTime.Today;
			TimeSpan timeSpan = today - startDate;
			// A stored start date later than today resets the streak.
			if (timeSpan.TotalDays < 0.0)
			{
				PlayerPrefs.SetInt("SignCount", 0);
				PlayerPrefs.DeleteKey("SignStartDate");
				PlayerPrefs.DeleteKey("SignLoopDate");
				startDateText = string.Empty;
				showDay = 1;
			}
			// The start date counts as day 1, so a start date two days ago gives day 3.
			dayNumber = (int)timeSpan.TotalDays + 1;
			// More claims than elapsed days also resets the streak.
			if (dayNumber - signCount < 0)
			{
				PlayerPrefs.SetInt("SignCount", 0);
				PlayerPrefs.DeleteKey("SignStartDate");
				PlayerPrefs.DeleteKey("SignLoopDate");
				startDateText = string.Empty;
				showDay = 1;
			}
			// Within the first week, exactly one claim per elapsed day means the streak is intact, so
			// today's reward is offered.
			if (signCount < 7 && signCount == dayNumber - 1)
			{
				showDay = dayNumber;
			}
			else if (signCount < 7 && dayNumber - signCount > 1)
			{
				PlayerPrefs.SetInt("SignCount", 0);
				PlayerPrefs.DeleteKey("SignStartDate");
				PlayerPrefs.DeleteKey("SignLoopDate");
				startDateText = string.Empty;
				showDay = 1;
			}
			else if (signCount == 7 && dayNumber > 7)
			{
				string loopDateText = PlayerPrefs.GetString("SignLoopDate", string.Empty);
				if (loopDateText == string.Empty)
				{
					showDay = 7;
				}
				else
				{
					DateTime loopDate = Convert.ToDateTime(loopDateText, CultureInfo.InvariantCulture);
					if (loopDate < DateTime.Today)
					{
						showDay = 7;
					}
					else
					{
						showDay = -1;
					}
				}
			}
		}
		if (showDay > 7)
		{
			showDay = 7;
		}
		Acitivity7DayInit.targetDay = showDay;
		// Marks a repeat claim, which draws from entry 7 instead of the daily entry.
		Acitivity7DayInit.loopGet = showDay == 7 && signCount == 7;
		if (showDay > 0 && showDay <= 7)
		{
			transform.Find("7day").gameObject.SetActive(true);
		}
		Button.ButtonClickedEvent onClick = transform.Find("7day").Find("C").Find("button")
			.GetComponent<Button>().onClick;
		onClick.AddListener(delegate
		{
			// targetDay is set to -1 after a claim, so further clicks do nothing.
			if (Acitivity7DayInit.targetDay > 0 && Acitivity7DayInit.targetDay <= 7)
			{
				// This is stored with the invariant culture's format and read back with it, so a change
				// of the device's language or region does not change how it reads.
				string todayText = DateTime.Today.ToString(CultureInfo.InvariantCulture);
				int count = PlayerPrefs.GetInt("SignCount", 0);
				if (Acitivity7DayInit.targetDay == 1)
				{
					PlayerPrefs.SetString("SignStartDate", todayText);
				}
				count++;
				// Capping at 7 keeps the state that repeat claims depend on.
				if (count > 7)
				{
					count = 7;
				}
				PlayerPrefs.SetInt("SignCount", count);
				if (Acitivity7DayInit.loopGet)
				{
					GiftItem loopGift = Activity7dayConfig.instance._7dayConfig[7];
					PlayerPrefs.SetString("SignLoopDate", DateTime.Today.ToString(CultureInfo.InvariantCulture));
					initGiftItem1.getItems(loopGift._typecounts, isTrue: true);
				}
				else
				{
					// Day numbers start at 1, so day 1 reads entry 0.
					GiftItem dayGift = Activity7dayConfig.instance._7dayConfig[Acitivity7DayInit.targetDay - 1];
					initGiftItem1.getItems(dayGift._typecounts, isTrue: true);
				}
				Acitivity7DayInit.targetDay = -1;
				Transform panel = GameObject.Find("7day").transform.Find("C");
				// Greys out the button once the gift is claimed.
				panel.Find("button").gameObject.GetComponent<Image>().color = new Color(0.5372549f, 0.5372549f, 0.5372549f, 1f);
				for (int i = 1; i <= 7; i++)
				{
					panel.Find(i.ToString()).Find("Content").GetComponent<Acitivity7DayInit>()
						.refreshUI();
				}
				GameObject.Find("7day").SetActive(false);
				Acitivity7DayInit.loopGet = false;
			}
		});
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第一次复活提示框
/// </summary>
public class FirstReviveInit : MonoBehaviour
{
	public Text percentText;
	public Text costText;

	/// <summary>
	/// Shows the part of the level reached (0..1) and the revive money the revive costs.
	/// </summary>
	public void Init(float percent, int cost)
	{
		percentText.text = (int)(percent * 100) + "%";
		costText.text = "x" + cost;
	}
}

using UnityEngine;

/// <summary>
/// 礼盒: the shop panel, a child offer per type, named by its type; each offer's button calls
/// UI.OpenNOADBox with that type.
/// </summary>
public class addGiftItem : MonoBehaviour
{
	/// <summary>
	/// Shows the shop with the offer of a type: 1 spirit, 2 revive money, -1 all of them.
	/// </summary>
	public void Add(int type)
	{
		gameObject.SetActive(true);
		foreach (Transform offer in transform)
		{
			offer.gameObject.SetActive(type == -1 || offer.name == type.ToString());
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// The resource shop (Canvas/ResourceShop), laid out as the gift shop.
/// </summary>
public class TiliAddChild : addGiftItem
{
	public void ShowType(int type)
	{
		Add(type);
	}
}

using UnityEngine;

/// <summary>
/// One pack in the shop: shows the store's price; the MenuButton beside it calls BuyAction, which
/// hands the pack to the shop pane.
/// </summary>
public class ShopDisplay : MonoBehaviour
{
	public StoreItemID type;
	public TextMesh priceDisplay;
	public ShopPane shopPane;

	public void SetPrice(string price)
	{
		priceDisplay.text = price;
	}

	private void BuyAction()
	{
		shopPane.ItemClicked(type);
	}
}

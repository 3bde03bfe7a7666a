/*
 * Shows a shop item's title and price in two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCell : MonoBehaviour {

    public Text titleText;
    public Text priceText;

    public void SetShopItem(ShopItem shopItem)
    {
        this.titleText.text = shopItem.Title;
        this.priceText.text = shopItem.Price;
    }
}

/*
 * On the first DefaultConfig access, lazily parses the "shop" text asset from Resources into a
 * ShopItem for each entry of its "items" array, in order. GetCoins matches on the SKU property,
 * which is the Google Play SKU. First throws InvalidOperationException when no item matches.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class ShopConfig
{
    private static ShopConfig instance;

    private ShopConfig()
    {
        var asset = Resources.Load<TextAsset>("shop");
        var shopConfig = JSON.Parse(asset.text);
        var array = shopConfig["items"].AsArray;
        ShopItem[] items = new ShopItem[array.Count];
        for(int i = 0; i < array.Count; i++)
        {
            items[i] = ShopItem.Parse(array[i]);
        }
        ShopItems = items;
    }

    public static ShopConfig DefaultConfig
    {
        get
        {
            if (instance == null)
            {
                instance = new ShopConfig();
            }

            return instance;
        }
    }

    public ShopItem[] ShopItems { get; private set; }

    public int GetCoins(string sku)
    {
        var shopItem = ShopItems.First(x => x.SKU == sku);
        return shopItem.Amount;
    }
}

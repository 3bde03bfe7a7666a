/*
 * Parses one shop entry from JSON. Title is the amount written as text, so an amount of 500 gives
 * the Title "500".
 */
using SimpleJSON;
using UnityEngine;

public class ShopItem
{
    public static ShopItem Parse(JSONNode node)
    {
        ShopItem item = new ShopItem();
        item.GooglePlaySKU = node["sku_gp"];
        item.AppStoreSKU = node["sku_ios"];
        item.Price = node["price"];
        item.Amount = node["amount"].AsInt;
        item.Title = node["amount"].AsInt + "";
        return item;
    }

    /// <summary>
    /// Returns GooglePlaySKU whatever the platform, so lookups by SKU never see AppStoreSKU.
    /// </summary>
    public string SKU
    {
        get { return GooglePlaySKU; }
    }
    public string GooglePlaySKU { get; private set; }

    public string AppStoreSKU { get; private set; }

    public string Title { get; private set; }

    public string Price { get; private set; }

    public int Amount { get; private set; }
}

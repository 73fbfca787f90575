/*
 * Maps each Purchaser.IAPProduct value to the uppercase ID registered for the Apple App Store, and
 * maps that ID back again. The strings are identical to those from IAPProductDesc.GetPurchaseID,
 * so on this store the market ID and the purchase ID coincide.
 */
using UnityEngine;

public class IAPIOSDesc : Purchaser.IAPProductDesc
{
    /// <summary>
    /// All 13 IAPProduct members have a case, so string.Empty is reached only for a value outside
    /// the enum, such as an integer cast to IAPProduct.
    /// </summary>
    public override string GetMarketID(Purchaser.IAPProduct product)
    {
        switch (product)
        {
            case Purchaser.IAPProduct.GEM20: return "GEM20";
            case Purchaser.IAPProduct.GEM100: return "GEM100";
            case Purchaser.IAPProduct.GEM220: return "GEM220";
            case Purchaser.IAPProduct.GEM480: return "GEM480";
            case Purchaser.IAPProduct.GEM1300: return "GEM1300";
            case Purchaser.IAPProduct.GEM2800: return "GEM2800";
            case Purchaser.IAPProduct.PACKAGE_FAIRY_1: return "PACKAGE.FAIRY.1";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1: return "PACKAGE.BATTLESUPPORT.1";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2: return "PACKAGE.BATTLESUPPORT.2";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3: return "PACKAGE.BATTLESUPPORT.3";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4: return "PACKAGE.BATTLESUPPORT.4";
            case Purchaser.IAPProduct.PACKAGE_EVENT_1: return "PACKAGE.EVENT.1";
            case Purchaser.IAPProduct.PACKAGE_FAIRY_2: return "PACKAGE.FAIRY.2";
        }
        return string.Empty;
    }

    /// <summary>
    /// Matches exactly and case-sensitively against the strings GetMarketID returns, so
    /// GetProduct(GetMarketID(p)) gives back p for every member.
    /// </summary>
    public override Purchaser.IAPProduct GetProduct(string marketId)
    {
        switch (marketId)
        {
            case "GEM20": return Purchaser.IAPProduct.GEM20;
            case "GEM100": return Purchaser.IAPProduct.GEM100;
            case "GEM220": return Purchaser.IAPProduct.GEM220;
            case "GEM480": return Purchaser.IAPProduct.GEM480;
            case "GEM1300": return Purchaser.IAPProduct.GEM1300;
            case "GEM2800": return Purchaser.IAPProduct.GEM2800;
            case "PACKAGE.FAIRY.1": return Purchaser.IAPProduct.PACKAGE_FAIRY_1;
            case "PACKAGE.BATTLESUPPORT.1": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1;
            case "PACKAGE.BATTLESUPPORT.2": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2;
            case "PACKAGE.BATTLESUPPORT.3": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3;
            case "PACKAGE.BATTLESUPPORT.4": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4;
            case "PACKAGE.EVENT.1": return Purchaser.IAPProduct.PACKAGE_EVENT_1;
            case "PACKAGE.FAIRY.2": return Purchaser.IAPProduct.PACKAGE_FAIRY_2;
        }

        // An unknown or null ID yields GEM100, the same default the Android mapping and
        // GetProductByPurchaseID use.
        return Purchaser.IAPProduct.GEM100;
    }
};

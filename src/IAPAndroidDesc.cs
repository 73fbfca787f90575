/*
 * Maps each Purchaser.IAPProduct value to the lowercase dotted ID used for the Google Play
 * listing, and maps that ID back again. Purchaser.addProduct registers these IDs under
 * GooglePlay.Name, and ProcessTransaction uses GetMarketID to fill the productId field of the
 * server validation request.
 */
using UnityEngine;

public class IAPAndroidDesc : Purchaser.IAPProductDesc
{
    /// <summary>
    /// Every one of the 13 IAPProduct members has a case, so string.Empty is returned only for a
    /// value outside the enum, such as an integer cast to IAPProduct.
    /// </summary>
    public override string GetMarketID(Purchaser.IAPProduct product)
    {
        switch (product)
        {
            case Purchaser.IAPProduct.GEM20: return "gem20";
            case Purchaser.IAPProduct.GEM100: return "gem100";
            case Purchaser.IAPProduct.GEM220: return "gem220";
            case Purchaser.IAPProduct.GEM480: return "gem480";
            case Purchaser.IAPProduct.GEM1300: return "gem1300";
            case Purchaser.IAPProduct.GEM2800: return "gem2800";
            case Purchaser.IAPProduct.PACKAGE_FAIRY_1: return "package.fairy.1";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1: return "package.battlesupport.1";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2: return "package.battlesupport.2";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3: return "package.battlesupport.3";
            case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4: return "package.battlesupport.4";
            case Purchaser.IAPProduct.PACKAGE_EVENT_1: return "package.event.1";
            case Purchaser.IAPProduct.PACKAGE_FAIRY_2: return "package.fairy.2";
        }
        return string.Empty;
    }

    /// <summary>
    /// This is the inverse of GetMarketID. The match is exact and case-sensitive, so the iOS-style
    /// "GEM20" does not match here.
    /// </summary>
    public override Purchaser.IAPProduct GetProduct(string marketId)
    {
        switch (marketId)
        {
            case "gem20": return Purchaser.IAPProduct.GEM20;
            case "gem100": return Purchaser.IAPProduct.GEM100;
            case "gem220": return Purchaser.IAPProduct.GEM220;
            case "gem480": return Purchaser.IAPProduct.GEM480;
            case "gem1300": return Purchaser.IAPProduct.GEM1300;
            case "gem2800": return Purchaser.IAPProduct.GEM2800;
            case "package.fairy.1": return Purchaser.IAPProduct.PACKAGE_FAIRY_1;
            case "package.battlesupport.1": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1;
            case "package.battlesupport.2": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2;
            case "package.battlesupport.3": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3;
            case "package.battlesupport.4": return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4;
            case "package.event.1": return Purchaser.IAPProduct.PACKAGE_EVENT_1;
            case "package.fairy.2": return Purchaser.IAPProduct.PACKAGE_FAIRY_2;
        }

        // Any unrecognised ID, including null, falls through to GEM100 instead of failing, so a
        // caller cannot tell a miss from a real GEM100.
        return Purchaser.IAPProduct.GEM100;
    }
};

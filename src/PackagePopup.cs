/*
 * Shows a purchasable package in a popup and grants its contents once the in-app purchase
 * succeeds. PackageSetting must run first: it pauses the game, stores the package data and lays
 * out the titles, prices and product art. BuyPackage later reads that stored data to pick the
 * store product, and PurchaseDelegator reads it to grant each item. BuyPackage and UpdatePopup
 * share a start time and a flag, so the busy indicator clears after five real seconds. Closing the
 * popup by any route resumes the game.
 */
using UnityEngine;

public class PackagePopup : HDPopup.PopupBase
{
    public UISprite        ProductSprite1;
    public UISprite        ProductSprite2;
    public UISprite        ProductSprite3;
    public UILabel         TitleLabel;
    public UILabel         PackageTitleLabel;
    public UILabel         SaleCostLabel;
    public UILabel PackageCommentLabel;
    /// <summary>
    /// Set only by PackageSetting and read by BuyPackage and PurchaseDelegator, so both of those
    /// need PackageSetting to have run first.
    /// </summary>
    DefineStruct.PackageProductData PackageInfo;
    public UISprite        LeftTopSprite;
    public GameObject       CenterRebonSprite;
    public GameObject       LowCostCommentSprite;
    public GameObject       LowCostCommentSprite2;
    public UILabel         GetLabel;
    public GameObject BackLight;
    public UILabel LeftTopRebonLabel;

    public GameObject       CostBackground;
    public GameObject       CostBackgroundKR;
    public UILabel          PrevCostLabelKR;
    public UILabel          SaleCostLabelKR;

    public GameObject LowCostOtherObject;
    public UILabel LowCostSpirteOtherCommentLabel;
    public UILabel LowCostSpriteOtherSaleLabel;
    public UILabel ProductLabel1;
    public UILabel ProductLabel2;
    public UILabel ProductLabel3;



    /// <summary>
    /// Only the first character, the won sign, is used. PackageSetting compares it with the first
    /// character of a store-localized price.
    /// </summary>
    string Korean = "₩1,000";

    /// <summary>
    /// Real-time stamp and flag set when a purchase starts. UpdatePopup uses them to hide the
    /// indicator after a timeout.
    /// </summary>
    float BuyTime = 0.0f;
    bool buyFlag = false;

    protected override void InitializePopup()
    {
        // Caches the tween, panel and background references the popup base uses for its
        // animations.
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        // Needs a child named "BackgroundPanel". Without one, gameObject is read from null and
        // initialization throws.
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        GetLabel.text = HDText.TextManager.instance.GetText("Popup_PackageBuyButtonText");

        LeftTopRebonLabel.text = HDText.TextManager.instance.GetText("PackagePopup_LeftTopRebonText");

        // Each label, including the three product labels only case 6 fills, gets the font chosen
        // by the text manager.
        HDText.TextManager.instance.SetFont(TitleLabel);
        HDText.TextManager.instance.SetFont(PackageTitleLabel);
        HDText.TextManager.instance.SetFont(SaleCostLabel);
        HDText.TextManager.instance.SetFont(PackageCommentLabel);
        HDText.TextManager.instance.SetFont(GetLabel);
        HDText.TextManager.instance.SetFont(LeftTopRebonLabel);
        HDText.TextManager.instance.SetFont(PrevCostLabelKR);
        HDText.TextManager.instance.SetFont(SaleCostLabelKR);
        HDText.TextManager.instance.SetFont(LowCostSpirteOtherCommentLabel);
        HDText.TextManager.instance.SetFont(LowCostSpriteOtherSaleLabel);

        HDText.TextManager.instance.SetFont(ProductLabel1);
        HDText.TextManager.instance.SetFont(ProductLabel2);
        HDText.TextManager.instance.SetFont(ProductLabel3);
    }

    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        // Turns the glow by -20 degrees per second about z. It uses unscaled time, so the spin
        // does not depend on Time.timeScale.
        BackLight.transform.Rotate(new Vector3(0.0f, 0.0f, -20.0f * Time.unscaledDeltaTime));

        // Timeout: once more than 5 real seconds have passed since BuyPackage, the indicator is
        // hidden whether or not a purchase result has arrived. This does not cancel the purchase
        // or reset the store's busy flag.
        if(buyFlag)
        {
            if (Time.realtimeSinceStartup - BuyTime > 5.0f)
            {
                buyFlag = false;
                Indicator.instance.SetIndicator(false);
            }
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    public void ExitButton()
    {
        // ClosePopup also calls GamePause(false), so this path issues the resume twice.
        DataManager.instance.GamePause(false);
        ClosePopup();
    }

    // The back key closes the popup without ExitButton: closing it either way resumes the game.
    public override void ClosePopup()
    {
        DataManager.instance.GamePause(false);
        base.ClosePopup();
    }

    /// <summary>
    /// Purchase result callback. The product argument is ignored; what to grant comes from
    /// PackageInfo. On success every entry is granted and the popup closes. On failure a text popup
    /// is stacked over this one, and this popup stays open with the game still paused. Neither
    /// branch resets buyFlag or the indicator, so those are left to the timeout in UpdatePopup.
    /// </summary>
    public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
    {
        if (true == succeed)
        {
            for (int i = 0; i < PackageInfo.PackageProductInfo.Count; i++)
            {
                // Product types with no case here are skipped without any error.
                switch (PackageInfo.PackageProductInfo[i].eProductType)
                {
                    case DefineEnum.PackageProductType.Gold:
                        DataManager.instance.StoreAndAchievAddGold(PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.GoldBuff:
                        DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, PackageInfo.PackageProductInfo[i].eProductValue, false);
                        break;
                    case DefineEnum.PackageProductType.EquipArmor:
                        // The first argument of AddDropItem is a slot code: weapon 0, armor 1,
                        // shield 2, helmet 3. The entry's value is passed along with it.
                        DataManager.instance.AddDropItem(1, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.EquipHelmet:
                        DataManager.instance.AddDropItem(3, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.EquipShield:
                        DataManager.instance.AddDropItem(2, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.EquipWeapon:
                        DataManager.instance.AddDropItem(0, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.MagicStone:
                        DataManager.instance.AddMagicStone(PackageInfo.PackageProductInfo[i].eProductValue, true);
                        break;
                    case DefineEnum.PackageProductType.CharacterLevelUp:
                        // Raises all six stats by the same value. Skill unlocks are rechecked only
                        // after the levels change, then hero data is rebuilt and the stat and
                        // skill lists and the character badge are refreshed to match.
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Att, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Def, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Heal, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Hp, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.CtPower, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.SwordAtt, PackageInfo.PackageProductInfo[i].eProductValue);
                        DataManager.instance.CheckSkillUnlock();
                        DataManager.instance.GameHeroDataInit(true);
                        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
                        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
                        DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, DataManager.instance.isUpgradePossible());
                        break;
                    case DefineEnum.PackageProductType.AttackFairy:
                        DataManager.instance.FairyBuy(DefineEnum.FairyType.Attaker, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.HealFairy:
                        DataManager.instance.FairyBuy(DefineEnum.FairyType.Healer, PackageInfo.PackageProductInfo[i].eProductValue);
                        break;
                    case DefineEnum.PackageProductType.AutoFairyAttackBuff:
                        DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, PackageInfo.PackageProductInfo[i].eProductValue, false);
                        break;
                    case DefineEnum.PackageProductType.AutoFairyHealBuff:
                        DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, PackageInfo.PackageProductInfo[i].eProductValue, false);
                        break;
                }
            }

            // One refresh of the equipment list after the loop covers every equipment entry
            // granted above.
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
            // Marked as bought before ExitButton closes the popup and resumes the game.
            PackageInfo.bPackageBuyFlag = true;
            ExitButton();
        }
        else
        {
            HDPopup.PopupManager.instance.CreateTextPopup(HDText.TextManager.instance.GetText("StoreCell_FailedText"), DefineEnum.PopupAddType.Overlap);
        }
    }

    public void BuyPackage()
    {
        // Marks the store busy, shows the indicator and starts the timeout clock before the
        // purchase is sent.
        HDStore.StoreManager.instance.m_bNowBuyFlag = true;
        Indicator.instance.SetIndicator(true);
        BuyTime = Time.realtimeSinceStartup;
        buyFlag = true;
        HDStore.StoreManager.instance.SetPurchaseDelegate();
        // Indices 4, 5 and 6 map to named products. Any other index is cast as 7 plus the index,
        // so index 2 becomes enum value 9. This depends on the enum's order matching the package
        // indices.
        if (4 == PackageInfo.nPackageIndex)
        {
            Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_FAIRY_1);
        }
        else if (5 == PackageInfo.nPackageIndex)
        {
            Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_EVENT_1);
        }
        else if (6 == PackageInfo.nPackageIndex)
        {
            Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_FAIRY_2);
        }
        else
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex));
        }
    }

    public void PackageSetting(DefineStruct.PackageProductData Data)
    {
        // Paired with the GamePause(false) in ClosePopup.
        DataManager.instance.GamePause(true);
        PackageInfo = Data;


        TitleLabel.text = Data.strPackageTitle;
        PackageTitleLabel.text = Data.strPackageLittleTitle;




        System.Text.StringBuilder strTemp = new System.Text.StringBuilder();

        // For a Korean system language, prices come from fixed tables indexed by package index
        // rather than from the store. They are formatted with GoldFormat and given a leading
        // backslash. The [s]...[/s] tags mark the previous price for strikethrough.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            CostBackground.SetActive(false);
            CostBackgroundKR.SetActive(true);
            strTemp.Append(@"\"); strTemp.Append("[s]"); strTemp.Append(string.Format(CommonHeader.GetInstance().GoldFormat, CommonHeader.GetInstance().AndroidPackageSalePrevCost[Data.nPackageIndex])); strTemp.Append("[/s]");
            PrevCostLabelKR.text = strTemp.ToString();
            // Remove(0, Length) empties the builder so it can be reused for the sale price.
            strTemp.Remove(0, strTemp.Length);
            strTemp.Append(@"\"); strTemp.Append(string.Format(CommonHeader.GetInstance().GoldFormat, CommonHeader.GetInstance().AndroidPackageSaleCost[Data.nPackageIndex]));
            SaleCostLabelKR.text = strTemp.ToString();
        }
        else
        {
            CostBackground.SetActive(true);
            CostBackgroundKR.SetActive(false);
            // With the store ready, the label shows the store's localized price string. If that
            // string starts with the same character as the Korean field, a backslash is put in
            // front of it.
            if (Purchaser.Instance.IsInitialized())
            {
                // Substring(0, 1) on each price needs a non-empty string, or it throws.
                string resultData = Korean.Substring(0, 1);
                if (4 == PackageInfo.nPackageIndex)
                {
                    string tempData = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_1).Substring(0, 1);
                    if (string.Compare(tempData, resultData) == 0)
                    {
                        SaleCostLabel.text = @"\" + Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_1);
                    }
                    else
                    {
                        SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_1);
                    }
                }
                else if (5 == PackageInfo.nPackageIndex)
                {
                }
                else if (6 == PackageInfo.nPackageIndex)
                {
                }
                else
                {
                    string tempData = Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex)).Substring(0, 1);
                    if (string.Compare(tempData,resultData) == 0)
                    {
                        SaleCostLabel.text = @"\" + Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex));
                    }
                    else
                    {
                        SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex));
                    }
                }
            }
            else
            {
                // With the store not ready, the layout falls back to the two-label cost display,
                // filled from the iOS price tables with a trailing "$".
                CostBackground.SetActive(false);
                CostBackgroundKR.SetActive(true);

                strTemp.Append("[s]"); strTemp.Append(CommonHeader.GetInstance().iOSPackageSalePrevCost[Data.nPackageIndex]); strTemp.Append("[/s]$");
                PrevCostLabelKR.text = strTemp.ToString();
                strTemp.Remove(0, strTemp.Length);
                strTemp.Append(CommonHeader.GetInstance().iOSPackageSaleCost[Data.nPackageIndex]); strTemp.Append("$");
                SaleCostLabelKR.text = strTemp.ToString();
                strTemp.Remove(0, strTemp.Length);
            }
        }

        strTemp.Remove(0, strTemp.Length);

        // Layout depends on the package index. Indices with no case keep the prefab's default
        // sprites and labels.
        switch (Data.nPackageIndex)
        {
            // Indices 0 to 3 share this text. Its slots are {0} the third entry's value, {1} the
            // first entry's value, {2} the second entry's value divided by 60 (3600 gives 60), and
            // {3} the current stat upgrade cost. The package needs at least three entries, or the
            // indexer throws.
            case 0:
                PackageCommentLabel.text = string.Format(HDText.TextManager.instance.GetText("Popup_PackageProductText"),
                    Data.PackageProductInfo[2].eProductValue,
                    Data.PackageProductInfo[0].eProductValue,
                    Data.PackageProductInfo[1].eProductValue / 60,
                    DataManager.instance.GetPackageStatUpgradeCost());

                break;
            case 1:
                PackageCommentLabel.text = string.Format(HDText.TextManager.instance.GetText("Popup_PackageProductText"),
                    Data.PackageProductInfo[2].eProductValue,
                    Data.PackageProductInfo[0].eProductValue,
                    Data.PackageProductInfo[1].eProductValue / 60,
                    DataManager.instance.GetPackageStatUpgradeCost());
                break;
            case 2:
                PackageCommentLabel.text = string.Format(HDText.TextManager.instance.GetText("Popup_PackageProductText"),
                    Data.PackageProductInfo[2].eProductValue,
                    Data.PackageProductInfo[0].eProductValue,
                    Data.PackageProductInfo[1].eProductValue / 60,
                    DataManager.instance.GetPackageStatUpgradeCost());
                break;
            case 3:
                PackageCommentLabel.text = string.Format(HDText.TextManager.instance.GetText("Popup_PackageProductText"),
                    Data.PackageProductInfo[2].eProductValue,
                    Data.PackageProductInfo[0].eProductValue,
                    Data.PackageProductInfo[1].eProductValue / 60,
                    DataManager.instance.GetPackageStatUpgradeCost()
                    );
                break;
            case 4:
                // Swaps in package-specific art, and the comment shows only the first entry's
                // value.
                ProductSprite1.spriteName = "ui_package_19";
                ProductSprite2.spriteName = "ui_package_20";
                ProductSprite3.spriteName = "ui_package_21";

                PackageCommentLabel.text = string.Format(HDText.TextManager.instance.GetText("Popup_PackageProductText2"), Data.PackageProductInfo[0].eProductValue);
                break;
            case 5:
                ProductSprite1.spriteName = "ui_packagepopup_2";
                ProductSprite2.spriteName = "ui_packagepopup_3";
                ProductSprite3.spriteName = "ui_packagepopup_1";
                // The generic comment and the centre ribbon are hidden. Korean shows a prepared
                // sprite instead, while other languages get a localized comment and the store
                // price.
                PackageCommentLabel.gameObject.SetActive(false);
                CenterRebonSprite.SetActive(false);

                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    LowCostCommentSprite.SetActive(true);
                }
                else
                {
                    LowCostCommentSprite.SetActive(false);
                    LowCostOtherObject.SetActive(true);
                    LowCostSpirteOtherCommentLabel.text = HDText.TextManager.instance.GetText("PackageCommentText1");
                    // GetLocalizePrice is called here without the IsInitialized check used
                    // earlier.
                    LowCostSpriteOtherSaleLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1);
                }

                break;
            case 6:
                ProductSprite1.spriteName = "ui_package2_3";
                ProductSprite2.spriteName = "ui_package2_2";
                ProductSprite3.spriteName = "ui_package2_4";
                PackageCommentLabel.gameObject.SetActive(false);
                CenterRebonSprite.SetActive(false);
                LowCostCommentSprite.SetActive(false);

                // Product names are written as text. The third label shows 150 (50 * 3) followed
                // by the magic stone word.
                ProductLabel1.text = HDText.TextManager.instance.GetText("buffButtonLabel_AutoFairyAttack");
                ProductLabel1.gameObject.SetActive(true);
                ProductLabel2.text = HDText.TextManager.instance.GetText("buffButtonLabel_AutoFairyHeal");
                ProductLabel2.gameObject.SetActive(true);
                ProductLabel3.text = (50 * 3).ToString() + HDText.TextManager.instance.GetText("Common_MagicStone");
                ProductLabel3.gameObject.SetActive(true);

                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    LowCostCommentSprite2.SetActive(true);
                }
                else
                {
                    LowCostCommentSprite2.SetActive(false);
                    LowCostOtherObject.SetActive(true);
                    LowCostSpirteOtherCommentLabel.text = HDText.TextManager.instance.GetText("PackageCommentText2");
                    // The price shown here is the PACKAGE_EVENT_1 price, the same product case 5
                    // uses.
                    LowCostSpriteOtherSaleLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1);
                }

                break;
        }
    }
}

/*
 * Runs consumable in-app purchases through Unity IAP and confirms each Google Play purchase with a
 * game server before granting it. Awake stores the singleton and registers all 13 products, each
 * under one purchase ID with separate Apple and Google IDs taken from IAPIOSDesc and
 * IAPAndroidDesc. ProcessPurchase only queues the store callback and returns Pending. LateUpdate
 * then parses each queued receipt, records it under its token with a random validation code, and
 * sends a validation request. When the server's reply is accepted, PurchaseResult is raised, the
 * pending purchase is confirmed to the store, and a consume request is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// ProcessPurchase fills this list, and ProcessTransaction drains it each LateUpdate once
    /// PurchaseResult has a subscriber; the list also serves as the lock object when adding.
    /// </summary>
    private List<PurchaseEventArgs> m_pendingTransaction;

    /// <summary>
    /// Keyed by the Google purchase token. An entry is removed only when the server accepts it, so
    /// a validation that is not accepted leaves the entry in place.
    /// </summary>
    private Dictionary<string, Transaction> m_InProgressProducts;

    /// <summary>
    /// These are static; IsInitialized needs both, and only OnInitialized sets them, while
    /// initStuffs resets just the controller.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public enum IAPProduct
    {
        GEM20,
        GEM100,
        GEM220,
        GEM480,
        GEM1300,
        GEM2800,
        PACKAGE_FAIRY_1,
        PACKAGE_BATTLESUPPORT_1,
        PACKAGE_BATTLESUPPORT_2,
        PACKAGE_BATTLESUPPORT_3,
        PACKAGE_BATTLESUPPORT_4,
        PACKAGE_EVENT_1,
        PACKAGE_FAIRY_2
    };

    /// <summary>
    /// GetPurchaseID gives the store-independent ID that Unity IAP registers and looks up, while
    /// subclasses supply the per-store market IDs.
    /// </summary>
    public abstract class IAPProductDesc
    {
        protected IAPProductDesc()
        {
        }

        /// <summary>
        /// The returned strings equal the iOS market IDs; string.Empty is returned only for values
        /// outside the enum.
        /// </summary>
        public static string GetPurchaseID(IAPProduct product)
        {
            switch (product)
            {
                case IAPProduct.GEM20:
                    return "GEM20";
                case IAPProduct.GEM100:
                    return "GEM100";
                case IAPProduct.GEM220:
                    return "GEM220";
                case IAPProduct.GEM480:
                    return "GEM480";
                case IAPProduct.GEM1300:
                    return "GEM1300";
                case IAPProduct.GEM2800:
                    return "GEM2800";
                case IAPProduct.PACKAGE_FAIRY_1:
                    return "PACKAGE.FAIRY.1";
                case IAPProduct.PACKAGE_BATTLESUPPORT_1:
                    return "PACKAGE.BATTLESUPPORT.1";
                case IAPProduct.PACKAGE_BATTLESUPPORT_2:
                    return "PACKAGE.BATTLESUPPORT.2";
                case IAPProduct.PACKAGE_BATTLESUPPORT_3:
                    return "PACKAGE.BATTLESUPPORT.3";
                case IAPProduct.PACKAGE_BATTLESUPPORT_4:
                    return "PACKAGE.BATTLESUPPORT.4";
                case IAPProduct.PACKAGE_EVENT_1:
                    return "PACKAGE.EVENT.1";
                case IAPProduct.PACKAGE_FAIRY_2:
                    return "PACKAGE.FAIRY.2";
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Maps Product.definition.id back to the enum in store callbacks; an unknown ID yields
        /// GEM100.
        /// </summary>
        public static IAPProduct GetProductByPurchaseID(string name)
        {
            switch (name)
            {
                case "GEM20":
                    return Purchaser.IAPProduct.GEM20;
                case "GEM100":
                    return Purchaser.IAPProduct.GEM100;
                case "GEM220":
                    return Purchaser.IAPProduct.GEM220;
                case "GEM480":
                    return Purchaser.IAPProduct.GEM480;
                case "GEM1300":
                    return Purchaser.IAPProduct.GEM1300;
                case "GEM2800":
                    return Purchaser.IAPProduct.GEM2800;
                case "PACKAGE.FAIRY.1":
                    return Purchaser.IAPProduct.PACKAGE_FAIRY_1;
                case "PACKAGE.BATTLESUPPORT.1":
                    return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1;
                case "PACKAGE.BATTLESUPPORT.2":
                    return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2;
                case "PACKAGE.BATTLESUPPORT.3":
                    return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3;
                case "PACKAGE.BATTLESUPPORT.4":
                    return Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4;
                case "PACKAGE.EVENT.1":
                    return Purchaser.IAPProduct.PACKAGE_EVENT_1;
                case "PACKAGE.FAIRY.2":
                    return Purchaser.IAPProduct.PACKAGE_FAIRY_2;
            }

            return Purchaser.IAPProduct.GEM100;
        }

        public abstract string GetMarketID(IAPProduct product);
        public abstract IAPProduct GetProduct(string marketId);
    };

    /// <summary>
    /// Encoding to UTF-8 and decoding as ASCII turns each non-ASCII byte into '?'. For example,
    /// "é", which is two UTF-8 bytes, becomes "??".
    /// </summary>
    public string Convert(string str)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        str = System.Text.Encoding.ASCII.GetString(bytes);
        return str;
    }

    /// <summary>
    /// UTF-8 is used when no encoding is given; text that is not valid Base64 makes
    /// FromBase64String throw FormatException.
    /// </summary>
    public static string Base64Decoding(string DecodingText, Encoding oEncoding = null)
    {
        if (oEncoding == null)
            oEncoding = Encoding.UTF8;

        byte[] btDecodBytes = System.Convert.FromBase64String(DecodingText);
        return oEncoding.GetString(btDecodBytes);
    }

    // 인앱 결제경과
    public delegate void PurchaseResultDelegator(IAPProduct product, bool succeed);
    public delegate void PurchaseFailedDelegator(IAPProduct product, PurchaseFailureReason failureReason);

    /// <summary>
    /// Within this class it is raised only with succeed set to true, after server validation, and
    /// ProcessTransaction does nothing while it is null.
    /// </summary>
    public PurchaseResultDelegator PurchaseResult;
    public PurchaseFailedDelegator PurchaseFailedResult;
    
    /// <summary>
    /// A second Purchaser overwrites s_instance and starts initialization again.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        initStuffs();
    }

    public static Purchaser s_instance = null;
    public static Purchaser Instance
    {
       get { return s_instance; }
    }

    /// <summary>
    /// Clearing m_StoreController makes IsInitialized false, so InitializePurchasing registers the
    /// products again even if an earlier instance had finished.
    /// </summary>
    void initStuffs()
    {
        m_StoreController = null;
        m_InProgressProducts = new Dictionary<string, Transaction>();
        m_pendingTransaction = new List<PurchaseEventArgs>();
        InitializePurchasing();
    }

    /// <summary>
    /// Pairs a store product with the random code sent to the server for it.
    /// </summary>
    class Transaction
    {
        public Product product;
        public int validationCode;

        public Transaction(Product p, int v) {
            product = p;
            validationCode = v;
        }

        /// <summary>
        /// The server's reply code must equal the sent code XORed with a fixed constant. For
        /// example, a stored v of 5 matches only a reply of 5 ^ 0x781C2E63, because XOR is its own
        /// inverse.
        /// </summary>
        public bool isValidCode(int code) {
            return ((code ^ (int)0x781C2E63) == validationCode);
        }
    }

    /// <summary>
    /// Each product is registered as Consumable under its purchase ID, with the iOS ID for
    /// AppleAppStore and the Android ID for GooglePlay.
    /// </summary>
    void addProduct(ConfigurationBuilder builder, IAPProduct product)
    {
        var androidDesc = new IAPAndroidDesc();
        var iosDesc = new IAPIOSDesc();

        var purchaseId = IAPProductDesc.GetPurchaseID(product);
        var androidMarketId = androidDesc.GetMarketID(product);
        var iosMarketId = iosDesc.GetMarketID(product);

        builder.AddProduct
        (
            purchaseId, 
            ProductType.Consumable,
            new IDs()
            {
                {iosMarketId, AppleAppStore.Name},
                {androidMarketId, GooglePlay.Name},
            }
        );
    }

    // 인앱 결제 초기화
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        addProduct(builder, IAPProduct.GEM20);
        addProduct(builder, IAPProduct.GEM100);
        addProduct(builder, IAPProduct.GEM220);
        addProduct(builder, IAPProduct.GEM480);
        addProduct(builder, IAPProduct.GEM1300);
        addProduct(builder, IAPProduct.GEM2800);
        addProduct(builder, IAPProduct.PACKAGE_FAIRY_1);
        addProduct(builder, IAPProduct.PACKAGE_BATTLESUPPORT_1);
        addProduct(builder, IAPProduct.PACKAGE_BATTLESUPPORT_2);
        addProduct(builder, IAPProduct.PACKAGE_BATTLESUPPORT_3);
        addProduct(builder, IAPProduct.PACKAGE_BATTLESUPPORT_4);
        addProduct(builder, IAPProduct.PACKAGE_EVENT_1);
        addProduct(builder, IAPProduct.PACKAGE_FAIRY_2);
        
        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed, and BuyProductID ignores purchases made before then.
        UnityPurchasing.Initialize(this, builder);
    }

    // 인앱 결제 초기화여부 체크
    public bool IsInitialized()
    {
        return (null != m_StoreController && null != m_StoreExtensionProvider);
    }

    // 인앱 결제 상업화
    public void BuyProduct(IAPProduct product)
    {
        BuyProductID(IAPProductDesc.GetPurchaseID(product));
    }

    /// <summary>
    /// Nothing happens when the store is not ready, the ID is unknown or the product is
    /// unavailable. Exceptions are caught, so none of these cases raises PurchaseFailedResult.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                }
            }
            else
            {
            }
        }
        catch (Exception)
        {
        }
    }

    // 구매 복원
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        // A restore is requested only on iOS and macOS players.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
                {
                });
        }
        else
        {
        }
    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Polls until the request finishes, then parses the JSON reply; a network error or a token
    /// missing from m_InProgressProducts ends the coroutine without any callback.
    /// </summary>
    private IEnumerator WaitForValidationRequest(WWW www)
    {
        while (!www.isDone)
            yield return www;

        if (www.error == null)
        {
            LitJson.JsonData result = LitJson.JsonMapper.ToObject(www.text);
            int code = int.Parse(result["validationCode"].ToString());
            string token = result["purchaseToken"].ToString();
            if (m_InProgressProducts.ContainsKey(token))
            {
                Transaction trans = m_InProgressProducts[token];
                string productId = trans.product.definition.id;
                IAPProduct productItem = IAPProductDesc.GetProductByPurchaseID(productId);
                // Any other reply leaves the transaction recorded and the store purchase pending.
                if (result["status"].ToString() == "1" &&
                    result["consumption"].ToString() == "0" &&
                    trans.isValidCode(code))
                {
                    m_InProgressProducts.Remove(token);

                    // Subscribers run before ConfirmPendingPurchase, so the item is granted before
                    // the store is told the purchase is complete.
                    if (null != PurchaseResult)
                    {
                        PurchaseResult(productItem, true);
                    }

                    m_StoreController.ConfirmPendingPurchase(trans.product);

                    // The consume request carries the escaped token and device ID; its reply is
                    // awaited but never read.
                    var req = string.Format(HDNetwork.NetworkManager.instance.DefaultURL + "iap/android/consume/?purchaseToken={0}&deviceId={1}", 
                        WWW.EscapeURL(token), 
                        WWW.EscapeURL(getUUID()));
                    Consume(req);
                }
            }
        }
    }

    private IEnumerator WaitForConsumeRequest(WWW www)
    {
        while (!www.isDone)
            yield return www;
    }
    
    public WWW Validation(string url, LitJson.JsonData data = null)
    {
        WWW www = null;
        if (null != data)
        {
            var bodyRaw = data.ToJson();
            var encoding = new UTF8Encoding();
            byte[] body = encoding.GetBytes(bodyRaw);
		    Dictionary<string,string> hearders = new Dictionary<string, string>();
		    hearders.Add("Content-Type", "text/json");
		    hearders.Add("Content-Length", body.Length.ToString());
		    www = new WWW(url, body, hearders);
        }
        else
        {
		    www = new WWW(url);
        }

        StartCoroutine(WaitForValidationRequest(www));
        return www;
    }

    public WWW Consume(string url)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForConsumeRequest(www));
        return www;
    }

    private string getUUID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    static string GetMd5Hash(MD5 md5Hash, string input)
    {
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        var sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }

    /// <summary>
    /// Masking with int.MaxValue clears the sign bit, keeping the code between 0 and 2147483647.
    /// For example, bytes reading as -5 (0xFFFFFFFB) become 2147483643.
    /// </summary>
    static int NextValidationCode()
    {
        byte[] buffer = new byte[4];
        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(buffer);
        }
        return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
    }
    
    public void LateUpdate()
    {
        ProcessTransaction();
    }

    void ProcessTransaction()
    {
        // Queued purchases wait, unprocessed, until a PurchaseResult subscriber exists.
        if (null == PurchaseResult)
            return;

        if (null == m_pendingTransaction || 0 == m_pendingTransaction.Count)
            return;

        foreach (PurchaseEventArgs args in m_pendingTransaction)
        {
            // The receipt is nested: Payload is a JSON string whose json field is another JSON
            // string holding purchaseToken and packageName, following the Google Play receipt
            // layout.
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(args.purchasedProduct.receipt);
            
            var validationCode = NextValidationCode();

            Product product = args.purchasedProduct;
            LitJson.JsonData payloadAOS = obj["Payload"];
            LitJson.JsonData payloadAOSJson = LitJson.JsonMapper.ToObject(payloadAOS.ToString());
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(payloadAOSJson["json"].ToString());
            var purchaseToken = data["purchaseToken"].ToString();
            var packageName = data["packageName"].ToString();
            // Assigning through the indexer replaces an earlier entry with the same token, so a
            // repeated event gets a fresh code and the old code no longer validates.
            m_InProgressProducts[purchaseToken] = new Transaction(product, validationCode);

            IAPProduct product2 = IAPProductDesc.GetProductByPurchaseID(product.definition.id);
            // The server receives the Google market ID; for example, GEM20 is sent as "gem20".
            string marketProductId = (new IAPAndroidDesc()).GetMarketID(product2);
            var req = string.Format(HDNetwork.NetworkManager.instance.DefaultURL + "iap/android/validation/?packageName={0}&productId={1}&purchaseToken={2}&deviceId={3}&validationCode={4}", 
                WWW.EscapeURL(packageName), 
                WWW.EscapeURL(marketProductId), 
                WWW.EscapeURL(purchaseToken), 
                WWW.EscapeURL(getUUID()),
                validationCode);
            Validation(req);
        }
        // Each recorded transaction keeps what is needed to finish the purchase once the server
        // replies.
        m_pendingTransaction.Clear();
    }

    // 인앱 결제 성공
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        lock (m_pendingTransaction)
        {
            m_pendingTransaction.Add(args);
        }

        // Returning Pending keeps the purchase open in the store until ConfirmPendingPurchase runs
        // after a successful validation.
        return PurchaseProcessingResult.Pending;
    }

    // 인앱 결제 실패
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A failure is reported only to a subscriber present at that moment, with the store ID
        // mapped back through GetProductByPurchaseID.
        if (null != PurchaseFailedResult)
        {
            var productId = product.definition.id;
            IAPProduct iapProduct = IAPProductDesc.GetProductByPurchaseID(productId);
            PurchaseFailedResult(iapProduct, failureReason);
        }
    }

    private void OnTransactionsRestored(bool success)
    {
    }

    private void OnDeferred(Product item)
    {
    }

    public string GetLocalizePrice(IAPProduct productType)
    {
        if (null != m_StoreController)
        {
            // Reads the store's localized price for the product's purchase ID; an empty string
            // means the store controller is not set yet.
            return m_StoreController.products.WithID(IAPProductDesc.GetPurchaseID(productType)).metadata.localizedPriceString;
        }
        else
        {
            return string.Empty;
        }
    }
};

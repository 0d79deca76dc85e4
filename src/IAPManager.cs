/*
 * Sets up Unity In-App Purchasing for a consumable coin-bag product and keeps the controller and
 * extension provider the store returns. Start builds the product configuration and hands this
 * component to UnityPurchasing.Initialize. The store then reports back through the IStoreListener
 * callbacks: OnInitialized or OnInitializeFailed, then ProcessPurchase or OnPurchaseFailed for
 * each purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{

    private IStoreController controller;                          // The Unity Purchasing system.
    private IExtensionProvider extensions;

    public void Start()
    {

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        builder.AddProduct("com.dravinex.triviaquiz.bagofcoins", ProductType.Consumable, new IDs { { "com.dravinex.triviaquiz.bagofcoins", GooglePlay.Name}, { "com.dravinex.triviaquiz.bagofcoins", MacAppStore.Name} });


        builder.AddProduct("com.dravinex.triviaquiz.bagofcoins", ProductType.Consumable, new IDs { { "com.dravinex.triviaquiz.bagofcoins", GooglePlay.Name} });


        // Initialization is asynchronous, so controller and extensions stay null until
        // OnInitialized runs.
        UnityPurchasing.Initialize(this, builder);

    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        this.controller = controller;
        this.extensions = extensions;

        Debug.Log("IAP INITIALIZED");

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {



    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {


        // Returning Complete tells Unity Purchasing the purchase is finished, so it is not kept
        // pending for another ProcessPurchase call.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

    }

}

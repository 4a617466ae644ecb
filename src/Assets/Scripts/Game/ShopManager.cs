/*
 * Wraps the in-app purchase client. Start connects it and caches the product list, and comprar
 * starts a purchase for a product id after subscribing OnPurchaseFlowFinishedAction to the finish
 * event. That handler unsubscribes itself and stores the outcome in correcto, which comprar
 * returns.
 */
using UnityEngine;


public class ShopManager : MonoBehaviour {

    private bool correcto;
    private UM_InAppProduct[] productos;

    void Start () { 
        UM_InAppPurchaseManager.Client.Connect (); 
        correcto = false;

        productos = new UM_InAppProduct[UM_InAppPurchaseManager.InAppProducts.ToArray().Length + 1];
        // productos ends up as the array returned by ToArray on the product list.
        productos = UM_InAppPurchaseManager.InAppProducts.ToArray();
    }


    public UM_InAppProduct[] GetProducts() {
        return productos;
    }


    public bool comprar(string id){ 
       
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.Purchase(id);
        // Returns correcto as it stands when Purchase returns; only the finish handler updates it.
        return correcto;

    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess){
            correcto = true;
        } else {
            correcto = false;
            
        }
        
    }    
}

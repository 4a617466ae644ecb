/*
 * Item detail screen filled by MenuShopScreen. It holds the selected item object and the title,
 * description and price texts, and ComprarDesc hands the purchase back to MenuShopScreen.Comprar.
 * setPreviousScreen chooses the screen that going back returns to.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDescScreen : MenuScreen {
    [Header("Objetos Desc")]
    public MenuShopScreen MenuShopScreen;
    public MenuCharacterSelectionScreen CharacterScreen;

    public Text Titulo;
    public Text Descripcion;
    public Text Precio;
    GameObject ObjetoCompra;

    public void setPreviousScreen(int valor){
    	// A value of 1 returns to the character screen; any other value is logged and returns to
    	// the shop.
    	if(valor == 1){
    		PreviousScreen = CharacterScreen;
    		valor = 0;
    	} else {

            Debug.Log("Valor " + valor);
            PreviousScreen = MenuShopScreen;
    	}
    }

    public void SetObj(GameObject obj){
        ObjetoCompra = obj;
    }

    public GameObject GetObj(){
        return ObjetoCompra;
    }

    public void ComprarDesc(){
        MenuShopScreen.Comprar();
    }
}

/*
 * Shop menu of eleven items, indexed 0 to 10 across ObjTienda, ButtonTienda, TextTienda and
 * imgCompraObj. Start finds the ShopManager object, fills the localized names and sets the button
 * states from the profile. Selecting an item fills ShopDescScreen with its texts and opens it.
 * Buying from there goes through Comprar to aplicarCompra, which asks ShopManager to purchase the
 * matching product id and, on success, updates the profile and marks the item bought so its button
 * gets disabled. Items 9 and 10 open external store pages instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuShopScreen : MenuScreen
{
    /// <summary>
    /// This profile's flags are read to set button states and written on purchase; the object named
    /// Profile is also updated when it is active.
    /// </summary>
    public CProfile cprofile;

    [Header("Objetos Tienda")]
    public GameObject[] ObjTienda;

    /// <summary>
    /// ButtonTienda and imgCompraObj are indexed together by BloqueaBoton and UnlockButton, so
    /// entry i of each must belong to item i.
    /// </summary>
    public Button[] ButtonTienda;
    public Text[] TextTienda;

    public Color newColor;
    public Image[] imgCompraObj;

    public ShopDescScreen ShopDescScreen;
    public GameObject ShopDesc;

    /// <summary>
    /// Padlock images for the world and character items; StateButtons only hides them and never
    /// shows them again.
    /// </summary>
    public Image CastlePadlock;
    public Image ForestPadlock;
    public Image AdoraPadlock;
    public Image DryadPadlock;

    private int IndiceObjeto;
    /// <summary>
    /// Holds the outcome of the last aplicarCompra that went through ShopManager; Comprar and
    /// ComprarPubli read it right after the call to decide whether to disable the button.
    /// </summary>
    private bool comprado;

    /// <summary>
    /// NonSerialized applies only to NombreObjeto, so Descripcion and Precio are still serialized
    /// public fields.
    /// </summary>
    [System.NonSerialized]
    public string NombreObjeto;
    public string Descripcion;
    public string Precio;

    /// <summary>
    /// Found by name in Start; aplicarCompra fetches its ShopManager component again on each
    /// purchase.
    /// </summary>
    private GameObject shopManager;

    // Use this for initialization
    void Start()
    {

        // GameObject.Find only returns active objects, so an active object named ShopManager must
        // exist when Start runs.
        shopManager = GameObject.Find("ShopManager");
        comprado = false;

        // Texts are set before the button states, and SetShopScreen repeats both steps later.
        InicializaTextos();

        StateButtons();

    }

    public void InicializaTextos()
    {

        //TEXTOS INICIALES DE LA PANTALLA TIENDA
        TextTienda[0].text = CLocalization.GetText("item_vida_x2.nombre");
        TextTienda[1].text = CLocalization.GetText("item_damage_x2.nombre");
        TextTienda[2].text = CLocalization.GetText("item_castle.nombre");
        // Item 3 shows its name only once the profile's max world is at least 1; at 0 a warning
        // text is shown instead.
        if (cprofile.getMaxWorld() >= 1)
        {
            TextTienda[3].text = CLocalization.GetText("item_forest.nombre");

        }
        else
        {
            TextTienda[3].text = CLocalization.GetText("item_forest.warning");
        }
        TextTienda[4].text = CLocalization.GetText("item_dryad.nombre");
        TextTienda[5].text = CLocalization.GetText("item_adora.nombre");
        TextTienda[6].text = CLocalization.GetText("item_weapon_x2.nombre");
        TextTienda[7].text = CLocalization.GetText("item_power_up_x2.nombre");
        TextTienda[8].text = CLocalization.GetText("item_remove_publi.nombre");
        TextTienda[9].text = CLocalization.GetText("item_steam_key.nombre");
        TextTienda[10].text = CLocalization.GetText("item_zombie.nombre");
    }

    public void SeleccionaObjeto(GameObject _CurrentObj)
    {
        // An object not found in ObjTienda yields index 0, so it shows the first item's texts.
        int indice = getIntObj(_CurrentObj);
        // The chosen object is stored on the description screen so that Comprar can map it back to
        // an index later.
        ShopDescScreen.SetObj(ObjTienda[indice]);
        switch (indice)
        {
            case 0:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_vida_x2.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_vida_x2.descripcion");
                // The price text is left empty for every item except 10, whose price comes from
                // localization.
                ShopDescScreen.Precio.text = "";
                break;
            case 1:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_damage_x2.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_damage_x2.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 2:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_castle.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_castle.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 3:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_forest.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_forest.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 4:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_adora.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_adora.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 5:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_dryad.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_dryad.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 6:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_weapon_x2.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_weapon_x2.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 7:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_power_up_x2.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_power_up_x2.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 8:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_remove_publi.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_remove_publi.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 9:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_steam_key.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_steam_key.descripcion");
                ShopDescScreen.Precio.text = "";
                break;
            case 10:
                ShopDescScreen.Titulo.text = CLocalization.GetText("item_zombie.nombre");
                ShopDescScreen.Descripcion.text = CLocalization.GetText("item_zombie.descripcion");
                ShopDescScreen.Precio.text = CLocalization.GetText("item_zombie.precio");
                break;
        }
        // The description screen is opened only after all its texts are set.
        ScreenManager.ShowMenu(ShopDescScreen);
    }

    /// <summary>
    /// Linear search by reference that returns the first matching index, or 0 when nothing matches;
    /// that 0 looks the same as a real match on item 0.
    /// </summary>
    public int getIntObj(GameObject _CurrentObj)
    {

        for (int i = 0; i < ObjTienda.Length; i++)
        {
            if (ObjTienda[i] == _CurrentObj)
            {
                return i;

            }
        }
        return 0;
    }

    public void Comprar()
    {
        // Reads back the object that SeleccionaObjeto stored, so an item must have been selected
        // before Comprar runs.
        GameObject obj = ShopDescScreen.GetObj();

        int i = getIntObj(obj);
        // For purchase items aplicarCompra sets comprado, and when it is true the button for that
        // index is disabled.
        aplicarCompra(i);

        if (comprado)
        {
            BloqueaBoton(i);
        }
    }

    /// <summary>
    /// Takes the item index directly instead of going through ShopDescScreen, and follows the same
    /// purchase and disable flow as Comprar.
    /// </summary>
    public void ComprarPubli(int nObj)
    {
        aplicarCompra(nObj);

        if (comprado)
        {
            BloqueaBoton(nObj);
        }
    }

    /// <summary>
    /// Items 0 to 8 each call ShopManager.comprar with their product id. When that returns true,
    /// the code sets comprado, updates cprofile and repeats the same update on the Profile object
    /// found by name if it is active. Items 9 and 10 open a store page in the browser and leave
    /// comprado unchanged.
    /// </summary>
    public void aplicarCompra(int obj)
    {

        switch (obj)
        {
            case 0:
                // For example, index 0 buys "vida_x2" and calls setVidax2(true) on both profile
                // references.
                if (shopManager.GetComponent<ShopManager>().comprar("vida_x2"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    cprofile.setVidax2(true);
                    // The flag is set on cprofile and again on the CProfile of the object named
                    // Profile, which may or may not be the same component.
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().setVidax2(true);
                    }
                }
                else
                {
                    Debug.Log("Falló la compra");
                    // A false result from comprar resets comprado, so the caller keeps the button
                    // enabled.
                    comprado = false;
                }
                break;
            case 1:
                if (shopManager.GetComponent<ShopManager>().comprar("dano_x2"))
                {
                   //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    cprofile.setDmgx2(true);
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().setDmgx2(true);
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 2:
                if (shopManager.GetComponent<ShopManager>().comprar("castillo"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    // Item 2 calls setWorld(true, 1) and item 3 calls setWorld(true, 2);
                    // StateButtons reads getMaxWorld to lock these two buttons.
                    cprofile.setWorld(true, 1);
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().setWorld(true, 1);
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 3:
                if (shopManager.GetComponent<ShopManager>().comprar("bosque"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    cprofile.setWorld(true, 2);
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().setWorld(true, 2);
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 4:
                if (shopManager.GetComponent<ShopManager>().comprar("adora"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    // Adora and Dryad unlock through dedicated profile methods, and StateButtons
                    // checks them with getAdoraLocked and getDryadLocked.
                    cprofile.unlockAdora();
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().unlockAdora();
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 5:
                if (shopManager.GetComponent<ShopManager>().comprar("dryad"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    cprofile.unlockDryad();
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().unlockDryad();
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 6:
                if (shopManager.GetComponent<ShopManager>().comprar("tiempo_armas_x2"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    // Items 6 and 7 set the flags that StateButtons later reads through
                    // getWeaponTimex2 and getItemTimex2.
                    cprofile.unlockWeaponTimex2();
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().unlockWeaponTimex2();
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 7:
                if (shopManager.GetComponent<ShopManager>().comprar("tiempo_powerups_x2"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;
                    cprofile.unlockItemTimex2();
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().unlockItemTimex2();
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 8:
                if (shopManager.GetComponent<ShopManager>().comprar("quitar_publicidad"))
                {
                    //Compra realizada
                    Debug.Log("Compra realizada");
                    comprado = true;

                    // Item 8 sets the flag read by getUnlockedPubli, the same getter
                    // UnityAdsManager checks before it shows an ad in Start.
                    cprofile.unlockPubli();
                    if (GameObject.Find("Profile").activeInHierarchy)
                    {
                        GameObject.Find("Profile").GetComponent<CProfile>().unlockPubli();
                    }
                }
                else
                {

                    Debug.Log("Falló la compra");
                    comprado = false;
                }
                break;
            case 9:
                // These cases do not touch comprado, so Comprar and ComprarPubli read whatever
                // value it already holds.
                Application.OpenURL("http://store.steampowered.com/app/454610/");
                break;
            case 10:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.caldanix.zombie.panic.in.wonderland.plus.two");
                break;
        }
    }

    // Funcion que cada vez que se ejecuta actualiza
    // todos los botones de la tienda para comprobar si esta bloqueado
    public void StateButtons()
    {
        // Runs only while an object named Profile is active, but the flags themselves are read
        // from cprofile.
        if (GameObject.Find("Profile").activeInHierarchy)
        {
            int worldMax = cprofile.getMaxWorld();
            // The max world drives the two world items. At 0, world 1 stays buyable and world 2 is
            // disabled. At 1, world 1 is disabled, world 2 is enabled and the castle padlock is
            // hidden. At 2, both are disabled and both padlocks are hidden. Any other value
            // changes neither.
            if (worldMax == 0)
            {
                BloqueaBoton(3);
                UnlockButton(2);
            }
            else if (worldMax == 1)
            {
                BloqueaBoton(2);
                UnlockButton(3);
                CastlePadlock.enabled = false;
            }
            else if (worldMax == 2)
            {
                BloqueaBoton(2);
                BloqueaBoton(3);
                CastlePadlock.enabled = false;
                ForestPadlock.enabled = false;
            }
            // The remaining items are only ever disabled here, never re-enabled, once the profile
            // reports them unlocked or bought.
            if (!cprofile.getAdoraLocked())
            {
                BloqueaBoton(4);
                AdoraPadlock.enabled = false;
            }
            if (!cprofile.getDryadLocked())
            {
                BloqueaBoton(5);
                DryadPadlock.enabled = false;
            }
            if (cprofile.getWeaponTimex2())
            {
                BloqueaBoton(6);
            }
            if (cprofile.getItemTimex2())
            {
                BloqueaBoton(7);
            }
            if (cprofile.getUnlockedPubli())
            {
                BloqueaBoton(8);
            }
        }

    }

    // Funcion que se llama siempre que se compra
    // un item que hubiera sido bloqueado
    public void BloqueaBoton(int _i)
    {
        // Acts only on an interactable button, so a repeat call for the same index does nothing.
        // It tints the item image with the button's disabled colour, then turns off both
        // interactable and the Button component.
        if (ButtonTienda[_i].interactable)
        {

            imgCompraObj[_i].color = ButtonTienda[_i].colors.disabledColor;
            ButtonTienda[_i].interactable = false;
            ButtonTienda[_i].GetComponent<Button>().enabled = false;
        }

    }

    public void UnlockButton(int _i)
    {
        // Re-enables the button and its component with no check and tints the item image black,
        // reversing BloqueaBoton.
        imgCompraObj[_i].color = Color.black;
        ButtonTienda[_i].interactable = true;
        ButtonTienda[_i].GetComponent<Button>().enabled = true;

    }

    public void Comprados()
    {

    }

    public void SetShopScreen()
    {
        // Repeats Start's text and button setup, so the screen shows purchases or world progress
        // made since Start.
        InicializaTextos();
        StateButtons();
    }


}

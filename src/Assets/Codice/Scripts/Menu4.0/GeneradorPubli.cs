/*
 * Shows an in-menu promotion window for a shop item while CProfile.getUnlockedPubli() returns
 * false. Update can open the window in two ways each frame. One is a one-time 1-in-10 roll when
 * the menu reaches screens[0]. The other, if _timeMode is on, is a countdown that reopens the
 * window every time seconds while that screen is current. Opening the window picks a random shop
 * index, fills the title, description and price texts for it, and resets the countdown; comprar
 * then passes that same index to the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GeneradorPubli : MonoBehaviour
{
    public GameObject ventana;
    [Header("Por tiempo")]
    public float time;
    /// <summary>
    /// Seconds left before the timed mode may open the window again; Start, setActive and showSteam
    /// all reset it to time.
    /// </summary>
    private float _currentTime;
    public bool _timeMode;

    [Header("Por screen")]
    public bool _screenMode;
    public BaseScreen[] screens;
    public MenuScreenManager msm;
    /// <summary>
    /// Last roll from aparecePubli, in the range 0 to 9.
    /// </summary>
    private int _numAparece;

    [Header("Random item")]
    public int _numItem;
    public MenuShopScreen shop;
    public Text Titulo;
    public Text Descripcion;
    public Text Precio;

    [Header("Publi Steam")]
    public GameObject imageSteam;

    // Use this for initialization
    void Start()
    {
        setActive(false);
        _currentTime = time;
        modeScreen(false);
        _numItem = 0;
        _numAparece = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("Profile").activeInHierarchy && !GameObject.Find("Profile").GetComponent<CProfile>().getUnlockedPubli())
        {
            

            // The _screenMode check makes this roll happen once: afterwards _screenMode stays true
            // until modeScreen(false) is called, as Start does.
            if (msm.CurrentMenuScreen != null && msm.CurrentMenuScreen == screens[0] && !_screenMode)
            {
                _numAparece = aparecePubli();

                // aparecePubli returns 0 to 9 with equal odds, so only a roll of 5 opens the
                // window, a 1-in-10 chance per roll.
                if(_numAparece == 5)
                {
                    setActive(true);
                }
                modeScreen(true);
            }

            if (_timeMode) {
                // The countdown uses scaled frame time. On reaching zero the timer resets even
                // when the window is already open or another screen is current, so the next
                // attempt waits a full period. Example: with time set to 30, the window opens at
                // most once every 30 seconds.
                if (_currentTime <= 0f)
                {
                    if (!ventana.activeInHierarchy && msm.CurrentMenuScreen != null && msm.CurrentMenuScreen == screens[0])
                    {
                        setActive(true);
                    }
                    _currentTime = time;
                }
                else
                {
                    _currentTime -= Time.deltaTime;
                }
            }

            
        }
    }

    public void setActive(bool _state)
    {

        // The item is chosen and its texts filled before the window becomes visible; closing skips
        // this and only hides the window.
        if (_state)
        {
            _numItem = RandomItem();
            SeleccionaObjeto();
        }
        ventana.SetActive(_state);
        _currentTime = time;
    }

    public void comprar()
    {
        shop.ComprarPubli(_numItem);
    }

    public void modeTime(bool _state)
    {
        _timeMode = _state;
    }

    public void modeScreen(bool _state)
    {
        _screenMode = _state;
    }

    public int RandomItem()
    {
        // Random.Range with int arguments excludes the upper bound, so with 12 shop objects this
        // yields 0 to 11; it also stores the result in _numItem.
        return _numItem = Random.Range(0, shop.ObjTienda.Length);
    }

    public int aparecePubli()
    {
        return Random.Range(0, 10);
    }

    public void showSteam()
    {
        // Index 9 is the case in SeleccionaObjeto that loads the item_steam_key texts, bypassing
        // the random pick.
        _numItem = 9;
        SeleccionaObjeto();
        ventana.SetActive(true);
        _currentTime = time;
    }

    public void SeleccionaObjeto()
    {
        // Each index maps to a fixed set of localization keys. Only cases 11 to 13 show a price,
        // and an index outside 0 to 13 leaves the previous texts in place.
        switch (_numItem)
        {
            case 0:
                Titulo.text = CLocalization.GetText("item_vida_x2.nombre");
                Descripcion.text = CLocalization.GetText("item_vida_x2.descripcion");
                Precio.text = "";
                break;

            case 1:
                Titulo.text = CLocalization.GetText("item_damage_x2.nombre");
                Descripcion.text = CLocalization.GetText("item_damage_x2.descripcion");
                Precio.text = "";
                break;
            case 2:
                Titulo.text = CLocalization.GetText("item_castle.nombre");
                Descripcion.text = CLocalization.GetText("item_castle.descripcion");
                Precio.text = "";
                break;

            case 3:
                Titulo.text = CLocalization.GetText("item_forest.nombre");
                Descripcion.text = CLocalization.GetText("item_forest.descripcion");
                Precio.text = "";
                break;

            case 4:
                Titulo.text = CLocalization.GetText("item_adora.nombre");
                Descripcion.text = CLocalization.GetText("item_adora.descripcion");
                Precio.text = "";
                break;

            case 5:
                Titulo.text = CLocalization.GetText("item_dryad.nombre");
                Descripcion.text = CLocalization.GetText("item_dryad.descripcion");
                Precio.text = "";
                break;

            case 6:
                Titulo.text = CLocalization.GetText("item_weapon_x2.nombre");
                Descripcion.text = CLocalization.GetText("item_weapon_x2.descripcion");
                Precio.text = "";
                break;

            case 7:
                Titulo.text = CLocalization.GetText("item_power_up_x2.nombre");
                Descripcion.text = CLocalization.GetText("item_power_up_x2.descripcion");
                Precio.text = "";
                break;

            case 8:
                Titulo.text = CLocalization.GetText("item_remove_publi.nombre");
                Descripcion.text = CLocalization.GetText("item_remove_publi.descripcion");
                Precio.text = "";
                break;
            case 9:
                Titulo.text = CLocalization.GetText("item_steam_key.nombre");
                Descripcion.text = CLocalization.GetText("item_steam_key.descripcion");
                Precio.text = "";
                break;
            case 10:
                Titulo.text = CLocalization.GetText("item_deluxe_edition.nombre");
                Descripcion.text = CLocalization.GetText("item_deluxe_edition.descripcion");
                Precio.text = "";
                break;
            case 11:
                Titulo.text = CLocalization.GetText("item_zombie.nombre");
                Descripcion.text = CLocalization.GetText("item_zombie.descripcion");
                Precio.text = CLocalization.GetText("item_zombie.precio");
                break;
            case 12:
                Titulo.text = CLocalization.GetText("item_zombie2.nombre");
                Descripcion.text = CLocalization.GetText("item_zombie2.descripcion");
                Precio.text = CLocalization.GetText("item_zombie2.precio");
                break;
            case 13:
                Titulo.text = CLocalization.GetText("item_zombie3.nombre");
                Descripcion.text = CLocalization.GetText("item_zombie3.descripcion");
                Precio.text = CLocalization.GetText("item_zombie3.precio");
                break;

            default:
                break;
        }
    }

}

/*
 * Base UI screen whose visibility is driven by an Animator bool and a CanvasGroup. Setting IsOpen
 * writes the Animator's IsOpen parameter and calls SetScreenState, which on open selects
 * DefaultSelection and sets the frame title through the screen manager. Each frame, Update makes
 * the group interactable only while layer 0 is in the Open state. While the screen is open, Update
 * calls UpdateMenu, and once alpha passes 0.9 it calls CheckInput, where Cancel leads to GoBack.
 * Awake must run before IsOpen is used, because it caches the Animator and hashes the parameter
 * ID.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour
{
    public BaseScreenManager ScreenManager;
    public GameObject DefaultSelection;
    public BaseScreen PreviousScreen;
    public string TitleTextID;
    private Animator _Animator;
    private CanvasGroup _CanvasGroup;
    private int IsOpenID;
    
    public bool IsOpen 
    {
        get { return _Animator.GetBool(IsOpenID); }
        set
        {
            _Animator.SetBool(IsOpenID, value);
            SetScreenState(value);
        }
    }

    protected virtual void Awake()
    {
        _Animator = GetComponent<Animator>();
        _CanvasGroup = GetComponent<CanvasGroup>();
        // Desactivamos el Raycast Target de todos los childs de la pantalla
        // Así solo el botón en el que tenga el cursor será detectado
        var texts = gameObject.GetComponentsInChildren<UnityEngine.UI.Graphic>();
        foreach (var ele in texts)
            ele.raycastTarget = false;

        RectTransform rt = GetComponent<RectTransform>();
        // Zero offsets stretch the rect to its anchors, and alpha 0 keeps the screen invisible
        // until the open animation raises it.
        rt.offsetMin = rt.offsetMax = new Vector2(0, 0);
        _CanvasGroup.alpha = 0;
        IsOpenID = Animator.StringToHash("IsOpen");
    }

    void Update()
    {
        bool IsInOpenState = _Animator.GetCurrentAnimatorStateInfo(0).IsName("Open");
        _CanvasGroup.interactable = _CanvasGroup.blocksRaycasts = IsInOpenState;

        if (IsOpen)
        {
            UpdateMenu();
            if (_CanvasGroup.alpha > 0.9f)
                CheckInput();
        }
    }

    protected virtual void SetScreenState(bool IsOpen)
    {
        if (IsOpen)
        {
            if (DefaultSelection != null)
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(DefaultSelection);

            if (!string.IsNullOrEmpty(TitleTextID))
                ScreenManager.TextsManager.SetFrameTitleID(TitleTextID);
        }
    }

    protected virtual void CheckInput()
    { 
        if (ScreenManager.GetButtonDown(0, BaseScreenManager.ButtonActions.Cancel))
        {
            GoBack();
        }
    }

    protected virtual void UpdateMenu() { }

    public virtual void GoBack()
    {
        if (PreviousScreen != null)
            ScreenManager.ShowMenu(PreviousScreen);
    }

    public void SetDefaultSelection(GameObject defaultGO) { DefaultSelection = defaultGO; }

}

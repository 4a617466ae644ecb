// Stands in for NGUI widgets (UIRect, UIWidget, UISprite, UILabel, UIProgressBar, UICamera) and NGUITools:
// components that keep their state; nothing is drawn and no anchors are laid out.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public void ResetAnchors() { }
    public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
            mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio != 0f)
            mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UICamera : MonoBehaviour
{
    // The camera of the first active, enabled UICamera.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in FindObjectsOfType<UICamera>())
                if (c.isActiveAndEnabled)
                    return c.GetComponent<Camera>();
            return null;
        }
    }
}

public static class NGUITools
{
    // The prefab's copy, placed under parent with a local identity transform and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // A camera that draws the layer: a UI camera first, then the main camera, then any enabled camera.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera ui in Object.FindObjectsOfType<UICamera>())
        {
            Camera c = ui.GetComponent<Camera>();
            if (c != null && c.enabled && (c.cullingMask & mask) != 0)
                return c;
        }
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0)
            return main;
        foreach (Camera c in Object.FindObjectsOfType<Camera>())
            if (c.enabled && (c.cullingMask & mask) != 0)
                return c;
        return null;
    }
}

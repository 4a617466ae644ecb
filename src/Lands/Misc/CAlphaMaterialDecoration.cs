/*
 * Fades sibling decoration renderers to a translucent material while the hero is inside this
 * object's triggers. Awake finds the renderers tagged decoration and decorationRuin under the same
 * parent. It clones the alpha materials so opacity changes stay per instance, then disables
 * itself. Trigger enter and exit count hero overlaps, switch to the alpha materials and re-enable
 * Update. Update moves opacity toward AlphaValue or back to 1 and disables itself again on
 * arrival. Triggers are ignored for the first second after Awake.
 */
using UnityEngine;
using System.Collections;

public class CAlphaMaterialDecoration : MonoBehaviour
{
    public Material[] MaterialNormal, MaterialAlpha;

    private float fAlpha;
    private int ShaderOpacityID;

    private Renderer NormalRenderer, RuinedRenderer;
    private int NumberOfTriggersEntered;
    private bool CanBeHidden;

    public float AlphaValue = 0.4f;

    public bool bInside { get; set; }

    private void Awake()
    {
        for (int i = 0; i < transform.parent.childCount; ++i)
        {
            Transform t = transform.parent.GetChild(i);

            if (t.CompareTag("decoration"))
                NormalRenderer = t.GetComponent<Renderer>();
            if (t.CompareTag("decorationRuin"))
                RuinedRenderer = t.GetComponent<Renderer>();
        }

        for (int i = 0; i < MaterialAlpha.Length; ++i)
            MaterialAlpha[i] = (Material)Instantiate(MaterialAlpha[i]);

        ShaderOpacityID = Shader.PropertyToID("_Opacity");
        SetMaterial(MaterialNormal);
        NumberOfTriggersEntered = 0;
        fAlpha = 1.0f;
        StartCoroutine(InitialDelay(1.0f));
        enabled = false;
    }

    private void Update()
    {
        if (bInside == true)
        {
            if (fAlpha > AlphaValue)
            {
                // Fades at four units of opacity per unscaled second, so going from 1.0 to the
                // default 0.4 takes 0.15 seconds.
                fAlpha -= Globals.UnscaledDeltaTime * 4.0f;

                if (fAlpha < AlphaValue)
                {
                    fAlpha = AlphaValue;
                    enabled = false;
                }

                SetProperty(ShaderOpacityID, fAlpha);
            }
        }
        else
        {
            if (fAlpha < 1.0f)
            {
                fAlpha += Globals.UnscaledDeltaTime * 4.0f;
                SetProperty(ShaderOpacityID, fAlpha);

                if (fAlpha >= 1.0f)
                {
                    fAlpha = 1.0f;
                    // The original materials are restored only once the decoration is fully
                    // opaque.
                    SetMaterial(MaterialNormal);
                    enabled = false;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (!CanBeHidden)
            return;
        if (c.CompareTag("hero"))
        {
            if (bInside == false)
            {
                SetMaterial(MaterialAlpha);
                bInside = true;
                enabled = true;
            }

            // Counted on every enter so that overlapping triggers keep the decoration hidden until
            // the hero leaves the last one.
            ++NumberOfTriggersEntered;
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (!CanBeHidden)
            return;
        if (c.CompareTag("hero"))
        {
            --NumberOfTriggersEntered;

            if (NumberOfTriggersEntered == 0)
            {
                bInside = false;
                enabled = true;
            }
        }
    }

    private void SetMaterial(Material[] Mat)
    {
        NormalRenderer.materials = Mat;

        if (RuinedRenderer != null)
            RuinedRenderer.material = Mat[0];
    }

    public void SetProperty(int PropertyID, float Value)
    {
        for (int i = 0; i < MaterialAlpha.Length; ++i)
            MaterialAlpha[i].SetFloat(PropertyID, Value);

        SetMaterial(MaterialAlpha);
    }

    IEnumerator InitialDelay(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        CanBeHidden = true;
    }
}

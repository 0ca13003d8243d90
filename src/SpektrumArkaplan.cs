/*
 * Bakes the inspector gradient once at start into a 256×1 clamped texture and shows it on the
 * attached RawImage as a colour strip.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class SpektrumArkaplan : MonoBehaviour
{
    [Header("Spektrum Renkleri (380nm - 780nm)")]
    public Gradient renkGecisi;

    void Start()
    {
        RawImage raw = GetComponent<RawImage>();
        Texture2D tex = new Texture2D(256, 1);
        tex.wrapMode = TextureWrapMode.Clamp;

        for (int i = 0; i < 256; i++)
        {
            // i / 255f runs from 0 to 1 inclusive, so pixel 255 receives the gradient's end
            // colour.
            tex.SetPixel(i, 0, renkGecisi.Evaluate(i / 255f));
        }
        
        tex.Apply();
        raw.texture = tex;
    }
}

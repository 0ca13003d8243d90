/*
 * Draws a half-circle oxygen gauge from guncelOksijen, a percentage from 0 to 100. Each frame,
 * Update sets the fill, the rounded percent text and the colours, and OksijenTuket lowers the
 * value without letting it fall below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OksijenKadranYarim : MonoBehaviour
{
    [Header("UI Bağlantıları")]
    [Tooltip("Z ekseni -90 derece dönmüş, Radial 360/Top/UncheckedClockwise olan canlı mavi bar")]
    public Image oksijenDolumBar;
    [Tooltip("Yüzdeyi göstereceğimiz TextMeshPro objesi")]
    public TextMeshProUGUI yuzdeMetni;

    [Header("Oksijen Değerleri")]
    [Range(0f, 100f)]
    public float guncelOksijen = 100f;

    private Color normalRenk;
    private Color tehlikeRengi = Color.red;

    void Start()
    {
        ColorUtility.TryParseHtmlString("#00BBFF", out normalRenk);
    }

    void Update()
    {
        // Radial barın toplam doluluğu 50% (yarım daire) olduğu için 
        // yüzdeyi (0-100) 0 ile 0.5 arasına sıkıştırıyoruz.
        float dolumOrani = (guncelOksijen / 100f) * 0.5f;
        // For example, 60 gives 0.6 × 0.5 = 0.3, and 100 fills the half circle at 0.5.
        oksijenDolumBar.fillAmount = dolumOrani;
        
        // Yüzde sayacını temiz yuvarlanmış tam sayı olarak güncelle
        yuzdeMetni.text = $"% {Mathf.RoundToInt(guncelOksijen)}";

        // Oksijen %20 ve altındaysa kırmızı olsun
        if (guncelOksijen <= 20f)
        {
            oksijenDolumBar.color = tehlikeRengi;
            yuzdeMetni.color = tehlikeRengi;
        }
        else
        {
            oksijenDolumBar.color = normalRenk;
            // Above 20, the light text colour is parsed from its hex string again on every frame.
            ColorUtility.TryParseHtmlString("#F5F5F5", out Color beyaz);
            yuzdeMetni.color = beyaz;
        }
    }

    public void OksijenTuket(float miktar)
    {
        guncelOksijen -= miktar;
        // Only the lower bound is held here; the Inspector range of 0 to 100 does not limit writes
        // from scripts.
        if (guncelOksijen < 0) guncelOksijen = 0;
    }
}

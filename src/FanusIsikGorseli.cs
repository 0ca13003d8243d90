using UnityEngine;
using UnityEngine.UI;

public class FanusIsikGorseli : MonoBehaviour
{
    [Header("Görsel Bağlantılar")]
    public Light[] fanusIsiklari;

    // Işığın kendi parlaklığı ayarlayıcı
    public float maxParlaklik = 2f;
    public Slider isikSlider;   // Renk Kaydırıcı
    public Slider siddetSlider; // Şiddet (Intensity) Kaydırıcı
    
    [Header("Ayarlar")]
    public Gradient spektrumRenkleri; 

    void Update()
    {
        // Eksik kaydıracakların da referansını kontrol ediyoruz
        if (isikSlider != null && siddetSlider != null && fanusIsiklari.Length > 0)
        {
            // --- 1. RENK (WAVELENGTH) ALMA VE ANLAMLANDIRMA ---
            float isikDegeri = isikSlider.value;
            // Normalizes the slider to 0..1. minValue must differ from maxValue, or this divides
            // by zero.
            float tSpektrum = (isikDegeri - isikSlider.minValue) / (isikSlider.maxValue - isikSlider.minValue);
            Color secilenRenk = spektrumRenkleri.Evaluate(tSpektrum);

            // --- 2. ŞİDDET (INTENSITY) ALMA VE ANLAMLANDIRMA ---
            float siddetDegeri = siddetSlider.value;
            // With maxParlaklik 2, a value of 50 gives intensity 1. Values above 100 exceed
            // maxParlaklik.
            float hesaplananSiddet = (siddetDegeri / 100f) * maxParlaklik; // 0-100 aralığını 0-maxParlaklik arasına çevir

            // --- 3. FİZİKSEL KONTROLÜ YAP ---
            foreach (Light isik in fanusIsiklari)
            {
                // This runs every frame, so any other change to these lights' colour or intensity
                // is overwritten.
                if (isik != null)
                {
                    // Önce ışığın rengini değiştir
                    isik.color = secilenRenk;

                    // Sonra da ışığın şiddetini (ne kadar parlak yanacağını) ayarla
                    isik.intensity = hesaplananSiddet;
                }
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Oxygen is measured in seconds: it drains 1 per second outside the hub and refills inside it.
/// </summary>
public class OxygenSliderManager : MonoBehaviour
{
    [Header("Ses Uyarı")]
    public AudioSource uyariAudioSource; // Sistemdeki Uyarı AudioSource'u
    public AudioClip oksijenBipSesi;     // Oksijen uyarı (bip) sesi

    [Header("UI Elemanları")]
    public GameObject oksijenHUD; // Gizlenip gösterilecek ana Kadran Objesi
    public Image oksijenDolumBar;
    public TextMeshProUGUI yuzdeMetni; // Sadece zaman (Örn: 25 / 45) yazan metin
    
    [Header("Ayarlar")]
    public float baseMaxOxygen = 45f;
    public float maxOxygen; // Çalışma zamanı toplam saniye
    public float currentOxygen; // Çalışma zamanı mevcut saniye
    
    private float replenishRate;   // Market şarj hızı 
    private float depletionRate = 1f;     // Odadan çıkıldığında tüketim hızı
    public bool isInsideHub;      // Market içindeyiz mi?

    // --- Oksijen Bip Ayarları ---
    public float bipAraligi = 2f;             // Bip sesleri arasındaki bekleme süresi
    private float sonBipZamani = -999f;       // En son ne zaman bip çaldığını tutan sayaç

    void Start()
    {
        // Kayıt yükleniyorsa değerleri ezme
        if (SaveManager.isLoading) return;

        // Son kayıtlı maksimum kapasiteyi oku (yoksa başlangıç kapasitesi)
        maxOxygen = PlayerPrefs.GetFloat("MaksOksijen", baseMaxOxygen);
        
        currentOxygen = maxOxygen; // Sahneye girerken tam olsun
        // Hub içinde boş tank 5 saniyede dolar
        replenishRate = maxOxygen / 5f; 
    }

    void Update()
    {
        if (isInsideHub)
        {
            currentOxygen += replenishRate * Time.deltaTime;
        }
        else
        {
            currentOxygen -= depletionRate * Time.deltaTime; 
        }

        // Clamping every frame keeps the value in 0..maxOxygen even after a capacity change.
        currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);
        
        // Bağlantı güvenliği: Eğer sahnede UI bağlandıysa her karede Dolum UI bar ve yüzdeyi GÜNCELLE!
        if (oksijenDolumBar != null && yuzdeMetni != null)
        {
            // BAR % 50'DE TAVANA VURUR (YARIM DAİRE)
            oksijenDolumBar.fillAmount = (currentOxygen / maxOxygen) * 0.5f;

            // Kalan ve toplam oksijen süresini yazdır
            yuzdeMetni.text = $"{Mathf.RoundToInt(currentOxygen)} / {Mathf.RoundToInt(maxOxygen)}";
            
            // Doluluk oranına göre bar rengi
            float yuzde = (currentOxygen / maxOxygen) * 100f;
            oksijenDolumBar.color = yuzde <= 20f ? Color.red : new Color(0f, 0.73f, 1f); // 20% ve az KIRMIZI, diğer Mavi
        }

        // Oksijen %20 (Kritik Seviye) altındaysa bip sesi çal
        if (currentOxygen > 0 && (currentOxygen / maxOxygen) <= 0.2f)
        {
            // AudioSource.isPlaying yerine ayrı zamanlayıcı ile bip aralığı kontrol ediliyor
            if (Time.time >= sonBipZamani + bipAraligi)
            {
                if (uyariAudioSource != null && oksijenBipSesi != null)
                {
                    uyariAudioSource.PlayOneShot(oksijenBipSesi);
                }
                
                // Zamanlayıcıyı şu anki süreye alarak bip aralığını sıfırlıyoruz
                sonBipZamani = Time.time; 
            }
        }

        // Eğer oksijen tamamen doluysa ve hubdaysak HUD gizle
        if (oksijenHUD != null)
        {
            // The HUD hides only when full and inside the hub; it shows again as soon as either is
            // false.
            oksijenHUD.SetActive(!(currentOxygen >= maxOxygen && isInsideHub));
        }
        
        // Oksijen bittiğinde oyun durdurulmaz, sadece log yazılır
        if (currentOxygen <= 0)
        {
            Debug.Log("Oksijen bitti!");
        }
    }

    // Hub dışına çıkma ve geri dönme tetikleyicileri
    public void EnterHub() { isInsideHub = true; }
    public void ExitHub() { isInsideHub = false; }

    // --- OKSİJEN MARKET MOTORU ENTEGRASYONU ---
    
    // Marketten kapasite artırımı satın alındığında çalışan ana metod!
    public void KapasiteBelirle(float yeniMaxSaniye)
    {
        // currentOxygen is not raised, so after an upgrade the tank fills up inside the hub.
        maxOxygen = yeniMaxSaniye;
        PlayerPrefs.SetFloat("MaksOksijen", maxOxygen); // Yeni kapasiteyi kalıcı kaydet
        PlayerPrefs.Save();
        
        // Kapasite arttığında hub şarj hızını da yeni kapasiteye göre güncelle
        replenishRate = maxOxygen / 5f;
    }

    // Oksijeni anında maksimuma dolduran metot
    public void OksijeniFulle()
    {
        currentOxygen = maxOxygen;
    }
}

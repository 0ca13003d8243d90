using UnityEngine;
using TMPro;

/// <summary>
/// The count is static, so it is shared by every instance and outlives scene loads. Start zeroes it
/// unless SaveManager.isLoading is true.
/// </summary>
public class AnahtarManager : MonoBehaviour
{
    // Başlangıç için toplananAnahtar'ı bütün oyun için 0 yapıyoruz.
    public static int toplananAnahtar = 0; 
    public int toplamAnahtar = 4; // Toplam 4 anahtar bekliyoruz

    [Header("Bildirim UI Ayarları")]
    public GameObject bildirimPaneli;
    public TextMeshProUGUI bildirimMetni;
    public float bildirimSuresi = 3f;
    /// <summary>
    /// -1 means nothing is scheduled. Update only closes an active panel, so this value is harmless
    /// before the first notice.
    /// </summary>
    private float kapanmaZamani = -1f;


    void Start()
    {        
        // Oyun ilk başladığında bildirim panelini kapalı olarak başlatıyoruz
        if (bildirimPaneli != null)
        {
            bildirimPaneli.SetActive(false);
        }

        // DİKKAT: Eğer sahne "Kaydedilmiş Oyun" ile YÜKLENİYORSAK, sayacı SIFIRLAMA! SaveManager rakamı gönderecek.
        if (SaveManager.isLoading == true)
        {
            return; // Sayacı sıfırlamadan fonksiyonu bitiriyoruz
        }

        // Eğer "Yeni Oyun" ile açıldıysa sayaç 0 olsun
        toplananAnahtar = 0;
    }

    void Update()
    {
        // --- DEBUG (TEST) HİLESİ ---
        // Test için 'H' tuşuna basıldığında toplananAnahtar 4 yapılıyor
        if (Input.GetKeyDown(KeyCode.H))
        {
            // This is fixed at 4 and ignores toplamAnahtar.
            toplananAnahtar = 4; 
            Debug.Log("HİLE AKTİF: Test için 4 anahtar cebine eklendi!");
            
            // Hile yapıldığında ekranda bildirim de çıksın
            BildirimiGoster(); 
        }

        // Bildirimi zamanında kapatma
        if (bildirimPaneli != null && bildirimPaneli.activeSelf && Time.time >= kapanmaZamani)
        {
            bildirimPaneli.SetActive(false);
        }
    }

    // Oyuncuya yaklaşınca anahtar alındı
    public void AnahtarAlindi()
    {
        // There is no upper bound, so extra pickups can show "5/4".
        toplananAnahtar++; // Sayacı 1 artır
        BildirimiGoster();
    }

    // Bildirimi ekranda gösterme
    private void BildirimiGoster()
    {
        if (bildirimPaneli == null) return;

        // Paneli görünür yapıp yazıları değiştir.
        bildirimPaneli.SetActive(true);
        // Only the panel is null-checked, so bildirimMetni must be assigned whenever the panel is.
        bildirimMetni.text = string.Format("Anahtar bulundu {0}/{1}", toplananAnahtar, toplamAnahtar);

        // Belli bir süre sonra paneli kapatmak için zaman damgası.
        kapanmaZamani = Time.time + bildirimSuresi;
    }
}

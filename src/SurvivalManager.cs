/*
 * Runs the survival loop on every frame that is neither paused nor part of a rescue. Tab opens a
 * small inventory where E eats a potato. Movement reported by PlayerController drains hunger. Zero
 * oxygen from OxygenSliderManager, or zero hunger, removes health on fixed intervals, and then the
 * sliders and texts are refreshed. When health reaches zero, a coroutine locks
 * PlayerController.canMove, zeroes the potato count stored in PlayerPrefs under ToplamPatates,
 * fades a canvas in, moves the player to the hub point, refills health, hunger and oxygen, fades
 * out and returns control. SaveManager reads and writes guncelCan and guncelAclik and calls
 * UIInitialize after a load.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class SurvivalManager : MonoBehaviour
{
    [Header("Ses Efektleri (SFX)")]
    public AudioSource sfxSource;
    /// <summary>
    /// Each damage tick plays one clip chosen at random from this array; if the array is empty, no
    /// sound plays.
    /// </summary>
    public AudioClip[] hasarSesleri;

    [Header("Yemek (Açlık) Ayarları")]
    public float maxGorunenAcilik = 10f; // Görünür dolu kap seviyesi
    /// <summary>
    /// With the defaults, hunger can sit up to 2 points above the visible 10, and ArayuzGuncelle
    /// caps the displayed value at maxGorunenAcilik.
    /// </summary>
    public float mutlakMaxAclik = 12f;   // Toklukla 2 puan daha fazla alınabilir
    public float patatesYenilemeMiktari = 3f;
    public float yurumeAcikmaSuresi = 10f;  // 10 saniyede 1 azalır
    public float kosmaAcikmaSuresi = 5f;    // 5 saniyede 1 azalır
    /// <summary>
    /// Applied while hunger is at or above maxGorunenAcilik. With the defaults, walking goes from
    /// 10 s to 20 s per point and sprinting from 5 s to 10 s.
    /// </summary>
    public float fazlaToklukSureCarpani = 2f; // Tokluk modunda hız 2 kat düşer (yani daha geç açılırsınız)

    [Header("Can Ayarları")]
    public float maxCan = 100f;
    public float oksijenHasari = 20f;        // Oksijen sıfırken her tikte azalan can
    public float oksijenHasarSuresi = 1f;    // Oksijen hasarı tik aralığı (saniye)
    public float aclikHasari = 10f;          // Açlık sıfırken her tikte azalan can
    public float aclikHasarSuresi = 5f;      // Açlık hasarı tik aralığı (saniye)

    public float fadeHizi = 1f;
    public float mesajGosterimSuresi = 3f;
    private string sonHasarKaynagi = ""; // Hangi hasardan ölünduğu mesajı için

    [Header("UI Barları")]
    public Slider canSlider;
    public Slider yemekSlider;
    public TextMeshProUGUI canDurumText;
    public TextMeshProUGUI yemekDurumText;

    [Header("Mini Envanter (Tab)")]
    public GameObject envanterPaneli;
    public TextMeshProUGUI patatesSayisiText;

    [Header("Kurtarma Mekaniği (Fade Effect)")]
    public CanvasGroup kurtarmaCanvasGroup;
    public TextMeshProUGUI kurtarmaMesajiText;
    public Transform hubIsinlanmaNoktasi;   // Hub'daki Barmen noktası

    [Header("Sistem Bağlantıları")]
    public PlayerController playerController;
    public OxygenSliderManager oxygenManager;

    // İç Değişkenler
    [HideInInspector] public float guncelCan;
    [HideInInspector] public float guncelAclik;

    private bool envanterAcik = false;
    private float envanterKapanmaZamanlayici = 0f;

    private float acikmaZamanlayici = 0f;
    private float oksijenHasarZamanlayici = 0f;
    private float aclikHasarZamanlayici = 0f;
    private float iyilesmeZamanlayici = 0f;
    /// <summary>
    /// Stays true for the whole rescue coroutine. Update does nothing while it is set, which also
    /// keeps a second rescue from starting.
    /// </summary>
    private bool kurtariliyor = false;

    void Start()
    {
        // Inspector links take priority; the scene search fills them only when they are left
        // empty.
        if (playerController == null) playerController = FindObjectOfType<PlayerController>();
        if (oxygenManager == null) oxygenManager = FindObjectOfType<OxygenSliderManager>();

        // Envanter Gizli Başlasın
        if (envanterPaneli != null) envanterPaneli.SetActive(false);

        // Kurtarma Ekranı Gizli Başlasın
        if (kurtarmaCanvasGroup != null)
        {
            kurtarmaCanvasGroup.alpha = 0f;
            kurtarmaCanvasGroup.gameObject.SetActive(false);
        }

        // During a load, SaveManager.ApplyData supplies health and hunger and then calls
        // UIInitialize, so the defaults and slider setup below are skipped. The lookups and hidden
        // panels above still run.
        if (SaveManager.isLoading) return;

        // Başlangıç Değerleri
        guncelCan = maxCan;
        guncelAclik = maxGorunenAcilik;

        kurtariliyor = false;

        // UI Initialize
        if (canSlider != null)
        {
            canSlider.maxValue = maxCan;
            canSlider.value = guncelCan;
        }
        if (yemekSlider != null)
        {
            yemekSlider.maxValue = maxGorunenAcilik;
            yemekSlider.value = guncelAclik;
        }
    }

    void Update()
    {
        // Inventory handling, which may eat a potato, and hunger drain run before CanMekanigi, so
        // damage sees this frame's hunger. The UI is refreshed last.
        if (Time.timeScale == 0f || kurtariliyor) return;

        EnvanterKontrolu();
        AclikMekanigi();
        CanMekanigi();

        ArayuzGuncelle();
    }

    void CanMekanigi()
    {
        bool hasarAldiMi = false;

        // This timer only accumulates while oxygen is at zero. With the defaults that costs 20
        // health per second, so full health of 100 lasts 5 ticks.
        if (oxygenManager != null && oxygenManager.currentOxygen <= 0f)
        {
            oksijenHasarZamanlayici += Time.deltaTime;
            if (oksijenHasarZamanlayici >= oksijenHasarSuresi)
            {
                oksijenHasarZamanlayici = 0f;
                guncelCan -= oksijenHasari;
                hasarAldiMi = true;
                sonHasarKaynagi = "Oksijensizlikten";
            }
        }
        else
        {
            oksijenHasarZamanlayici = 0f; // Zamanı sıfırla ki içeri girince patlamasın
        }

        if (guncelAclik <= 0f)
        {
            aclikHasarZamanlayici += Time.deltaTime;
            if (aclikHasarZamanlayici >= aclikHasarSuresi)
            {
                aclikHasarZamanlayici = 0f;
                guncelCan -= aclikHasari;
                hasarAldiMi = true;
                sonHasarKaynagi = "Açlıktan";
            }
        }
        else
        {
            // Resetting the timer when hunger recovers means a fresh starvation waits the full
            // aclikHasarSuresi before its first tick (5 s and 10 health with the defaults).
            aclikHasarZamanlayici = 0f;
        }

        // --- YENİ HASAR SESİ (RASTGELE) ---
        if (hasarAldiMi && sfxSource != null && hasarSesleri.Length > 0)
        {
            // Diziden rastgele bir ses seç ve PlayOneShot ile çal
            AudioClip secilenSes = hasarSesleri[Random.Range(0, hasarSesleri.Length)];
            sfxSource.PlayOneShot(secilenSes);
        }

        // Ölüm Kontrolü
        if (guncelCan <= 0f && !kurtariliyor)
        {
            // The coroutine runs synchronously up to its first yield. When the fade canvas is
            // assigned, kurtariliyor is set and guncelCan is 0 before ArayuzGuncelle runs later in
            // this same Update, so the bar shows 0.
            StartCoroutine(KurtarilmaSureci());
        }
    }

    IEnumerator KurtarilmaSureci()
    {
        kurtariliyor = true;
        guncelCan = 0f; // visualda net bitmişiz hissettir

        // Kontrolü Kapat
        if (playerController != null) playerController.canMove = false;

        // Cezai Merkeze Düşme (Envanter Sıfırlanıyor!)
        PlayerPrefs.SetInt("ToplamPatates", 0);
        // The potato count is zeroed and saved at once, and the inventory text is refreshed to
        // show 0.
        PlayerPrefs.Save();
        PatatesYazisiniGuncelle();

        // Visual Fade In (Ekran Kararması)
        if (kurtarmaCanvasGroup != null)
        {
            kurtarmaCanvasGroup.gameObject.SetActive(true);
            if (kurtarmaMesajiText != null) kurtarmaMesajiText.text = sonHasarKaynagi + " Bayıldın!\n\nNeyseki Y.E.B.A.A. Ai seni geri getirdi.";
            
            while (kurtarmaCanvasGroup.alpha < 1f)
            {
                // With fadeHizi at 1 the fade takes about one second. It uses scaled deltaTime, so
                // it stalls while Time.timeScale is 0.
                kurtarmaCanvasGroup.alpha += Time.deltaTime * fadeHizi;
                yield return null;
            }
        }

        // Hub'a Işınla ve Statları Fulle
        if (hubIsinlanmaNoktasi != null)
        {
            // Işınlanırken hızı sıfırla ki üzerine uçmasın
            Rigidbody rb = playerController.GetComponent<Rigidbody>();
            // Zeroing the velocity keeps leftover momentum from carrying the body away from the
            // hub point after the position jump.
            if (rb != null) rb.linearVelocity = Vector3.zero;
            
            playerController.transform.position = hubIsinlanmaNoktasi.position;
        }

        guncelCan = maxCan;
        guncelAclik = maxGorunenAcilik;
        // Stats are refilled while the screen is dark, before the message wait.
        if (oxygenManager != null) oxygenManager.currentOxygen = oxygenManager.maxOxygen;

        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(mesajGosterimSuresi);

        // Visual Fade Out (Ekran Işığı)
        if (kurtarmaCanvasGroup != null)
        {
            while (kurtarmaCanvasGroup.alpha > 0f)
            {
                kurtarmaCanvasGroup.alpha -= Time.deltaTime * fadeHizi;
                yield return null;
            }
            kurtarmaCanvasGroup.gameObject.SetActive(false);
        }

        // Kontrolü Ver
        if (playerController != null) playerController.canMove = true;
        // Clearing the flag last lets Update resume. guncelCan is already maxCan by then, so the
        // death check does not fire again straight away.
        kurtariliyor = false;
    }

    void ArayuzGuncelle()
    {
        if (canSlider != null) canSlider.value = guncelCan;
        // Overfill is hidden from the player: for example, 11.4 hunger shows as a full bar and the
        // text "Açlık 10/10".
        if (yemekSlider != null) yemekSlider.value = Mathf.Min(guncelAclik, maxGorunenAcilik);

        // Tam sayı metni formatı
        if (canDurumText != null) canDurumText.text = $"Can {Mathf.RoundToInt(guncelCan)}/{Mathf.RoundToInt(maxCan)}";
        if (yemekDurumText != null)
        {
            float gorunenAclik = Mathf.Min(guncelAclik, maxGorunenAcilik);
            yemekDurumText.text = $"Açlık {Mathf.RoundToInt(gorunenAclik)}/{Mathf.RoundToInt(maxGorunenAcilik)}";
        }
    }

    void PatatesYe()
    {
        // Eating is refused once the visible bar is full, so overfill only comes from eating below
        // that level: 9.5 + 3 = 12.5, which is capped to 12.
        if (guncelAclik >= maxGorunenAcilik) return;

        int toplamPatates = PlayerPrefs.GetInt("ToplamPatates", 0);
        if (toplamPatates > 0)
        {
            PlayerPrefs.SetInt("ToplamPatates", toplamPatates - 1);
            PlayerPrefs.Save();

            guncelAclik += patatesYenilemeMiktari;
            if (guncelAclik > mutlakMaxAclik) guncelAclik = mutlakMaxAclik;

            // Only a successful bite restarts the 3-second auto-close timer.
            envanterKapanmaZamanlayici = 0f;
            PatatesYazisiniGuncelle();
        }
    }

    void PatatesYazisiniGuncelle()
    {
        if (patatesSayisiText != null)
        {
            patatesSayisiText.text = $"{PlayerPrefs.GetInt("ToplamPatates", 0)} PATATES";
        }
    }

    void EnvanterKontrolu()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            envanterAcik = !envanterAcik;
            if (envanterAcik)
            {
                envanterPaneli.SetActive(true);
                envanterKapanmaZamanlayici = 0f;
                PatatesYazisiniGuncelle();
            }
            else
            {
                envanterPaneli.SetActive(false);
            }
        }

        if (envanterAcik)
        {
            envanterKapanmaZamanlayici += Time.deltaTime;

            // Envanter açıkken yemek yenebilir
            if (Input.GetKeyDown(KeyCode.E)) // E tuşu Patates yermek
            {
                PatatesYe();
            }

            // 3 saniye sonra kapat (yemek yenince süre sıfırlanır)
            if (envanterKapanmaZamanlayici >= 3f)
            {
                envanterAcik = false;
                envanterPaneli.SetActive(false);
            }
        }
    }

    void AclikMekanigi()
    {
        // Hunger only drains while PlayerController reports movement; standing still leaves
        // acikmaZamanlayici where it is.
        if (playerController != null && playerController.isMoving)
        {
            acikmaZamanlayici += Time.deltaTime;
            float gerekliSure = playerController.isSprinting ? kosmaAcikmaSuresi : yurumeAcikmaSuresi;

            if (guncelAclik >= maxGorunenAcilik)
            {
                gerekliSure *= fazlaToklukSureCarpani;
            }

            if (acikmaZamanlayici >= gerekliSure)
            {
                acikmaZamanlayici = 0f;
                // Removes one point per elapsed interval and clamps the result to the range 0 to
                // mutlakMaxAclik, so hunger never goes negative.
                guncelAclik = Mathf.Clamp(guncelAclik - 1f, 0f, mutlakMaxAclik);
            }
        }
    }

    // SaveManager yüklediği sırada panelleri senkronize edebilmesi için 
    public void UIInitialize()
    {
        if (canSlider != null) canSlider.maxValue = maxCan;
        if (yemekSlider != null) yemekSlider.maxValue = maxGorunenAcilik;

        if (canSlider != null) canSlider.value = guncelCan;
        // A Slider clamps its value into its range, so a loaded overfill such as 12 shows as the
        // full 10.
        if (yemekSlider != null) yemekSlider.value = guncelAclik;
    }
}

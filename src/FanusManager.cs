/*
 * Runs one growth cycle of a dome from slider settings for light wavelength, light intensity,
 * water, CO2 and temperature. SistemiBaslat checks the settings, derives a total duration in
 * toplamSureSaniye and a yield cap in maxPatates, locks the controls and starts BuyumeSureci. That
 * coroutine advances gecenZaman each frame and drives the progress bar, status text, plant visuals
 * and potato models. HasatEtButonu adds the cap, scaled by progress, to PlayerPrefs, shows a timed
 * notice and calls SistemiSifirla. SetBuyumeState restores those four fields and resumes through
 * BuyumeSurecineDevam, and each 2D slider, text and panel is copied to its optional 3D twin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FanusManager : MonoBehaviour
{
    [Header("Arayüz Bağlantıları (Ana 2D Ekran)")]
    public Slider isikSlider;
    public Slider suSlider;
    public Slider karboSlider;
    public Slider siddetSlider;
    public Slider sicaklikSlider;
    public Slider uiProgressBar;
    public Button onaylaButonu;
    public Button hasatButonu;
    public Toggle hizDinamikToggle;

    [Header("Değer Yazıları (Ana 2D Ekran)")]
    public TextMeshProUGUI isikText;
    public TextMeshProUGUI siddetText;
    public TextMeshProUGUI suText;
    public TextMeshProUGUI karboText;
    public TextMeshProUGUI sicaklikText;
    public TextMeshProUGUI progressStatsText;

    [Header("Hasat Bildirim Sistemi (Ana 2D Ekran)")]
    public GameObject hasatBildirimPaneli;
    public TextMeshProUGUI bildirimMiktarText;
    public float bildirimSuresi = 3f; // Bildirimin ne kadar süre ekranda kalacağı (saniye)

    [Header("Sistem Bağlantıları")]
    public List<PlantVisualizer> tumBitkiler = new List<PlantVisualizer>();

    [Header("3D Ekran Aynalaması (Masadaki Ekran)")]
    public Slider isikSlider3D;
    public Slider suSlider3D;
    public Slider karboSlider3D;
    public Slider siddetSlider3D;
    public Slider sicaklikSlider3D;
    public Slider uiProgressBar3D;

    public TextMeshProUGUI isikText3D;
    public TextMeshProUGUI siddetText3D;
    public TextMeshProUGUI suText3D;
    public TextMeshProUGUI karboText3D;
    public TextMeshProUGUI sicaklikText3D;
    public TextMeshProUGUI progressStatsText3D;

    public GameObject hasatBildirimPaneli3D;
    public TextMeshProUGUI bildirimMiktarText3D;

    [Header("Matematik, Kaynak ve Hız Ayarları")]
    public float saniyePerGun = 60f;
    public float enYavasBuyumeGunu = 3f;    // Akıllı Toleransın EN YAVAŞ hız değeri
    public float enHizliBuyumeGunu = 1f;    // Akıllı Toleransın EN HIZLI hız değeri

    [Tooltip("Slider'ların ulaşabileceği maksimum Su kapasitesi")]
    public float maksimumSu = 10f;
    [Tooltip("Slider'ların ulaşabileceği maksimum CO2 kapasitesi")]
    public float maksimumKarbo = 10f;

    [Header("Hasat Görselleri")]
    public GameObject[] uretilenPatatesModelleri;

    [Header("Sıcaklık Ayarları (0-50 Aralığı)")]
    public float minBuyumeSicaklik = 8f;
    public float idealSicaklik = 22f;
    public float maxBuyumeSicaklik = 35f;

    [Space(10)]
    public float merkezDalgaBoyu = 580f;
    public float dalgaBoyuToleransi = 200f;
    public float tabanVerimlilik = 0.2f;

    [Space(10)]
    public float minIsikSiddeti = 15f;
    public float maxIsikSiddeti = 80f;

    /// <summary>
    /// Smaller of water and CO2 at start, e.g. water 6 and CO2 4 give 4; its floor is both the
    /// number of seeded plants and the potato count of a full harvest.
    /// </summary>
    public float maxPatates;

    public float toplamSureSaniye;

    /// <summary>
    /// True only while a growth coroutine runs; it blocks a second start and keeps Update from
    /// rewriting the status text.
    /// </summary>
    public bool buyumeAktif;

    /// <summary>
    /// Seconds grown in the current cycle; zero marks a reset dome and is the only state in which
    /// Update re-evaluates the readiness message.
    /// </summary>
    public float gecenZaman;

    /// <summary>
    /// Slider maxima are set before the load check so values assigned later fit the range; while
    /// SaveManager.isLoading is set the reset is skipped and the current fields and sliders are
    /// left as they are.
    /// </summary>
    void Start()
    {
        if (suSlider != null) suSlider.maxValue = maksimumSu;
        if (karboSlider != null) karboSlider.maxValue = maksimumKarbo;

        if (suSlider3D != null) suSlider3D.maxValue = maksimumSu;
        if (karboSlider3D != null) karboSlider3D.maxValue = maksimumKarbo;

        if (SaveManager.isLoading)
        {
            return;
        }

        SistemiSifirla();
    }

    void Update()
    {
        // During growth the coroutine owns the status text, and refreshing it here would overwrite
        // the percentage. A finished or loaded cycle keeps its message until the dome is reset.
        if (!buyumeAktif)
        {
            ArayuzMetinleriniGuncelle();
            if (gecenZaman == 0f) SistemDurumunuKontrolEt();
        }
    }

    /// <summary>
    /// Reports the first failing condition in the order low temperature, high temperature, low
    /// intensity, then the kept resource message, using the same bounds as SistemiBaslat. Right
    /// after a reset the temperature slider is 0, so with the default minimum of 8 the text reads
    /// DÜŞÜK SICAKLIK.
    /// </summary>
    void SistemDurumunuKontrolEt()
    {
        string mesaj = "SİSTEM HAZIR";

        if (sicaklikSlider.value <= minBuyumeSicaklik)
        {
            mesaj = "DÜŞÜK SICAKLIK";
        }

        else if (sicaklikSlider.value >= maxBuyumeSicaklik)
        {
            mesaj = "YÜKSEK SICAKLIK";
        }

        else if (siddetSlider.value < minIsikSiddeti)
        {
            mesaj = "DÜŞÜK IŞIK ŞİDDETİ";
        }

        // A start refused for resources keeps its reason until they are raised.
        else if (progressStatsText.text == "KAYNAK YETERSİZ" && (suSlider.value < 1f || karboSlider.value < 1f))
        {
            mesaj = "KAYNAK YETERSİZ";
        }

        progressStatsText.text = mesaj;

        if (progressStatsText3D != null)
        {
            progressStatsText3D.text = mesaj;
        }
    }

    /// <summary>
    /// Formats the five 2D readings and pushes the 2D slider values onto the 3D sliders, so the 3D
    /// ones only follow; Update calls it every frame while no cycle is active.
    /// </summary>
    public void ArayuzMetinleriniGuncelle()
    {
        isikText.text = Mathf.RoundToInt(isikSlider.value) + " nm";
        siddetText.text = "% " + Mathf.RoundToInt(siddetSlider.value);
        suText.text = suSlider.value.ToString("F1") + " L";
        karboText.text = karboSlider.value.ToString("F1") + " mol";
        sicaklikText.text = sicaklikSlider.value.ToString("F1") + " °C";

        if (isikSlider3D != null) isikSlider3D.value = isikSlider.value;
        if (siddetSlider3D != null) siddetSlider3D.value = siddetSlider.value;
        if (suSlider3D != null) suSlider3D.value = suSlider.value;
        if (karboSlider3D != null) karboSlider3D.value = karboSlider.value;
        if (sicaklikSlider3D != null) sicaklikSlider3D.value = sicaklikSlider.value;

        if (isikText3D != null) isikText3D.text = isikText.text;
        if (siddetText3D != null) siddetText3D.text = siddetText.text;
        if (suText3D != null) suText3D.text = suText.text;
        if (karboText3D != null) karboText3D.text = karboText.text;
        if (sicaklikText3D != null) sicaklikText3D.text = sicaklikText.text;
    }

    /// <summary>
    /// Returns without a message when a cycle is running or light or temperature is out of range,
    /// since Update already shows that reason; resources are checked afterwards and are the only
    /// refusal that writes its own text.
    /// </summary>
    public void SistemiBaslat()
    {
        float sicaklik = sicaklikSlider.value;

        if (buyumeAktif ||
            siddetSlider.value < minIsikSiddeti ||
            sicaklik <= minBuyumeSicaklik ||
            sicaklik >= maxBuyumeSicaklik)
        {
            return;
        }

        float currentSu = suSlider.value;
        float currentKarbo = karboSlider.value;

        if (currentSu < 1f || currentKarbo < 1f)
        {
            progressStatsText.text = "KAYNAK YETERSİZ";
            if (progressStatsText3D != null)
            {
                progressStatsText3D.text = "KAYNAK YETERSİZ";
            }
            return;
        }

        float currentIsik = isikSlider.value;
        float currentYogunluk = siddetSlider.value;

        float yogunlukCarpani = IsikSiddetCarpaniHesapla(currentYogunluk);
        float sicaklikVerimliligi = SicaklikVerimliligiHesapla(sicaklik);
        maxPatates = Mathf.Min(currentSu, currentKarbo);

        float dalgaSapmaMesafesi = Mathf.Abs(merkezDalgaBoyu - currentIsik);
        float normalizeSapma = dalgaSapmaMesafesi / dalgaBoyuToleransi;
        float sapmaVerimliligi = tabanVerimlilik + ((1f - tabanVerimlilik) * normalizeSapma);
        float gunlukTemelGelisim = enYavasBuyumeGunu - ((enYavasBuyumeGunu - enHizliBuyumeGunu) * sapmaVerimliligi);

        // Intensity exactly at minIsikSiddeti passes the start check yet gives a multiplier of 0,
        // so the 0.001 floor keeps the division finite. With defaults at 580 nm, intensity 47.5
        // and 22 °C: 2.6 * 60 / (0.71 * 1) ≈ 220 seconds.
        float birlesikVerimlilik = Mathf.Max(0.001f, yogunlukCarpani * sicaklikVerimliligi);
        float baseToplamSure = (gunlukTemelGelisim * saniyePerGun) / birlesikVerimlilik;

        // With the toggle on, the duration is scaled by the larger resource over the larger
        // capacity, so smaller amounts finish sooner: water 6 and CO2 4 with capacities of 10 give
        // 0.6, turning 220 seconds into about 132; the 0.01 floor keeps it above zero.
        if (hizDinamikToggle != null && hizDinamikToggle.isOn)
        {
            float resourceRatio = Mathf.Max(currentSu, currentKarbo) / Mathf.Max(maksimumSu, maksimumKarbo);
            resourceRatio = Mathf.Max(0.01f, resourceRatio);

            toplamSureSaniye = baseToplamSure * resourceRatio;
        }
        else
        {
            toplamSureSaniye = baseToplamSure;
        }

        // Controls are locked before the coroutine starts so the values used above cannot change
        // during the cycle.
        ArayuzEtkilesimiSet(false);

        StartCoroutine(BuyumeSureci());

        // Tutorial sistemi varsa başlatma olayını bildir
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.OnBaslatTiklandi();
        }
    }

    /// <summary>
    /// Linear rise from the minimum to the ideal and linear fall to the maximum, e.g. 15 °C gives 7
    /// / 14 = 0.5 and 28.5 °C gives 1 - 6.5 / 13 = 0.5.
    /// </summary>
    float SicaklikVerimliligiHesapla(float sicaklik)
    {
        if (sicaklik <= minBuyumeSicaklik || sicaklik >= maxBuyumeSicaklik)
        {
            return 0f;
        }

        if (sicaklik < idealSicaklik)
        {
            return
                (sicaklik - minBuyumeSicaklik) /
                (idealSicaklik - minBuyumeSicaklik);
        }

        return
            1f - ((sicaklik - idealSicaklik) /
            (maxBuyumeSicaklik - idealSicaklik));
    }

    float IsikSiddetCarpaniHesapla(float siddet)
    {
        if (siddet < minIsikSiddeti)
        {
            return 0f;
        }

        if (siddet > maxIsikSiddeti)
        {
            return 1f;
        }

        return Mathf.Sqrt(
            (siddet - minIsikSiddeti) /
            (maxIsikSiddeti - minIsikSiddeti)
        );
    }

    /// <summary>
    /// Adds frame time to gecenZaman and yields once per frame until it reaches toplamSureSaniye;
    /// the last step can push progress past 1, so the bar and text are set to exactly 100 percent
    /// after the loop.
    /// </summary>
    IEnumerator BuyumeSureci()
    {
        buyumeAktif = true;
        gecenZaman = 0f;

        TumBitkileriGuncelleYuzdeyle(0f, true);
        hasatButonu.interactable = false;

        while (gecenZaman < toplamSureSaniye)
        {
            gecenZaman += Time.deltaTime;

            float progress = (gecenZaman / toplamSureSaniye);
            uiProgressBar.value = progress;

            if (uiProgressBar3D != null)
            {
                uiProgressBar3D.value = progress;
            }

            string progressMessage = "% " + Mathf.RoundToInt(progress * 100);
            progressStatsText.text = progressMessage;

            if (progressStatsText3D != null)
            {
                progressStatsText3D.text = progressMessage;
            }

            TumBitkileriGuncelleYuzdeyle(progress * 100f, true);
            yield return null;
        }

        uiProgressBar.value = 1f;
        if (uiProgressBar3D != null)
        {
            uiProgressBar3D.value = 1f;
        }

        progressStatsText.text = "%100 - HASAT İÇİN HAZIR";

        if (progressStatsText3D != null)
        {
            progressStatsText3D.text = "%100 - HASAT İÇİN HAZIR";
        }

        TumBitkileriGuncelleYuzdeyle(100f, true);

        // A cap of 4.7 shows 4 models.
        int finalPatatesSayisi = Mathf.FloorToInt(maxPatates);
        PatatesModelleriniGuncelle(finalPatatesSayisi);

        // Clamping to the total makes the ratio in HasatEtButonu exactly 1, so a full harvest pays
        // floor(maxPatates).
        gecenZaman = toplamSureSaniye;
        buyumeAktif = false;
        hasatButonu.interactable = true;
    }

    private void PatatesModelleriniGuncelle(int miktar)
    {
        if (uretilenPatatesModelleri == null || uretilenPatatesModelleri.Length == 0) return;

        for (int i = 0; i < uretilenPatatesModelleri.Length; i++)
        {
            if (uretilenPatatesModelleri[i] != null)
            {
                // Sadece hasat edilen miktar kadar modeli aktif et, gerisini kapat
                uretilenPatatesModelleri[i].SetActive(i < miktar);
            }
        }
    }

    /// <summary>
    /// Activates every non-null plant; the first floor(maxPatates) receive yuzde with true and the
    /// rest 0 with false, while tohumEkiliMi false makes the seed count 0 so all are reset. A cap
    /// of 3.9 grows three plants.
    /// </summary>
    void TumBitkileriGuncelleYuzdeyle(float yuzde, bool tohumEkiliMi)
    {
        int tohumSayisi = tohumEkiliMi ? Mathf.FloorToInt(maxPatates) : 0;

        for (int i = 0; i < tumBitkiler.Count; i++)
        {
            PlantVisualizer plant = tumBitkiler[i];

            if (plant != null)
            {
                if (!plant.gameObject.activeSelf)
                {
                    plant.gameObject.SetActive(true);
                }

                if (i < tohumSayisi && tohumEkiliMi)
                {
                    plant.YuzdeyeGoreGuncelle(yuzde, true);
                }
                else
                {
                    plant.YuzdeyeGoreGuncelle(0f, false);
                }
            }
        }
    }

    /// <summary>
    /// Pays floor(maxPatates * gecenZaman / toplamSureSaniye): floor(maxPatates) after a full
    /// cycle, 2 at half of a 4-potato cycle, and nothing when the total is zero. StopAllCoroutines
    /// ends a growth coroutine that is still running.
    /// </summary>
    public void HasatEtButonu()
    {
        StopAllCoroutines();
        buyumeAktif = false;

        float currentProgressRatio = toplamSureSaniye > 0f ? (gecenZaman / toplamSureSaniye) : 0f;
        int toplamPatatesHasat = Mathf.FloorToInt(maxPatates * currentProgressRatio);

        // PlayerPrefs üzerinden envantere patates ekleme
        int mevcutPatates = PlayerPrefs.GetInt("ToplamPatates", 0);
        PlayerPrefs.SetInt("ToplamPatates", mevcutPatates + toplamPatatesHasat);
        PlayerPrefs.Save();

        // The notice starts before the reset, which leaves both panels alone, so it stays up for
        // its full time.
        StartCoroutine(HasatBildirimiGoster(toplamPatatesHasat));

        SistemiSifirla();

        // Tutorial sistemi varsa hasat olayını bildir
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.OnHasatTiklandi();
        }
    }

    /// <summary>
    /// Writes the same message to both texts, shows both panels, and hides them after
    /// bildirimSuresi seconds of scaled time.
    /// </summary>
    IEnumerator HasatBildirimiGoster(int miktar)
    {
        string bildirimMesaji = $"{miktar} Patates Envantere Eklendi!";

        if (bildirimMiktarText != null)
        {
            bildirimMiktarText.text = bildirimMesaji;
        }

        if (hasatBildirimPaneli != null)
        {
            hasatBildirimPaneli.SetActive(true);
        }

        if (bildirimMiktarText3D != null)
        {
            bildirimMiktarText3D.text = bildirimMesaji;
        }

        if (hasatBildirimPaneli3D != null)
        {
            hasatBildirimPaneli3D.SetActive(true);
        }

        yield return new WaitForSeconds(bildirimSuresi);

        if (hasatBildirimPaneli != null)
        {
            hasatBildirimPaneli.SetActive(false);
        }

        if (hasatBildirimPaneli3D != null)
        {
            hasatBildirimPaneli3D.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the dome to a fresh state: zero progress, controls unlocked but harvest disabled,
    /// light at merkezDalgaBoyu and the other sliders at 0. Writing the status text here also
    /// clears a kept KAYNAK YETERSİZ.
    /// </summary>
    public void SistemiSifirla()
    {
        gecenZaman = 0f;
        buyumeAktif = false;
        uiProgressBar.value = 0f;

        if (uiProgressBar3D != null)
        {
            uiProgressBar3D.value = 0f;
        }

        progressStatsText.text = "SİSTEM HAZIR";

        if (progressStatsText3D != null)
        {
            progressStatsText3D.text = "SİSTEM HAZIR";
        }

        ArayuzEtkilesimiSet(true);
        hasatButonu.interactable = false;

        isikSlider.value = merkezDalgaBoyu;
        suSlider.value = 0f;
        karboSlider.value = 0f;
        siddetSlider.value = 0f;
        sicaklikSlider.value = 0f;

        TumBitkileriGuncelleYuzdeyle(0f, false);
        PatatesModelleriniGuncelle(0);

        ArayuzMetinleriniGuncelle();
    }

    /// <summary>
    /// Leaves hasatButonu to the callers, which set it separately in each state.
    /// </summary>
    void ArayuzEtkilesimiSet(bool durum)
    {
        onaylaButonu.interactable = durum;
        isikSlider.interactable = durum;
        suSlider.interactable = durum;
        karboSlider.interactable = durum;
        siddetSlider.interactable = durum;
        sicaklikSlider.interactable = durum;

        if (hizDinamikToggle != null)
        {
            hizDinamikToggle.interactable = durum;
        }
    }
    /// <summary>
    /// Restores a cycle into one of three states: running with progress below 1 resumes the
    /// coroutine; progress of 1 or more shows the ready state with harvest on and controls locked;
    /// otherwise the saved percentage is shown with harvest off and controls unlocked only at 0.
    /// For example 55 of 220 seconds with buyumeAktif false shows 25 percent and locks the
    /// controls. A zero total counts as progress 0.
    /// </summary>
    public void SetBuyumeState(float gecenZaman, float toplamSure, float maxPatates, bool buyumeAktif)
    {
        ArayuzMetinleriniGuncelle();

        this.gecenZaman = gecenZaman;
        this.toplamSureSaniye = toplamSure;
        this.maxPatates = maxPatates;
        this.buyumeAktif = buyumeAktif;

        float progress = toplamSure > 0f ? (gecenZaman / toplamSure) : 0f;
        uiProgressBar.value = progress;
        if (uiProgressBar3D != null) uiProgressBar3D.value = progress;

        // Büyüme aktifse coroutine'i kaldığı yerden devam ettir
        if (buyumeAktif && progress < 1f)
        {
            ArayuzEtkilesimiSet(false);
            // Any running coroutine is stopped first, since two loops would each add frame time to
            // gecenZaman.
            StopAllCoroutines();
            StartCoroutine(BuyumeSurecineDevam(gecenZaman, toplamSure, maxPatates));
        }
        else if (progress >= 1f)
        {
            // Hasat için hazır
            this.buyumeAktif = false;
            progressStatsText.text = "%100 - HASAT İÇİN HAZIR";
            if (progressStatsText3D != null) progressStatsText3D.text = "%100 - HASAT İÇİN HAZIR";
            TumBitkileriGuncelleYuzdeyle(100f, true);
            int patatesSayisi = Mathf.FloorToInt(maxPatates);
            PatatesModelleriniGuncelle(patatesSayisi);
            hasatButonu.interactable = true;
            ArayuzEtkilesimiSet(false);
        }
        else
        {
            progressStatsText.text = "% " + Mathf.RoundToInt(progress * 100);
            if (progressStatsText3D != null) progressStatsText3D.text = progressStatsText.text;
            TumBitkileriGuncelleYuzdeyle(progress * 100f, true);
            hasatButonu.interactable = false;
            ArayuzEtkilesimiSet(progress == 0f);
        }
    }

    /// <summary>
    /// Same loop as BuyumeSureci but starting from the saved elapsed time; the fields are
    /// reassigned here so the loop does not rely on the caller having set them.
    /// </summary>
    private IEnumerator BuyumeSurecineDevam(float baslangicZaman, float hedefSure, float maxPatatesDegeri)
    {
        buyumeAktif = true;
        gecenZaman = baslangicZaman;
        maxPatates = maxPatatesDegeri;
        toplamSureSaniye = hedefSure;

        float currentPercentage = hedefSure > 0f ? (baslangicZaman / hedefSure * 100f) : 0f;
        TumBitkileriGuncelleYuzdeyle(currentPercentage, true);
        hasatButonu.interactable = false;

        while (gecenZaman < toplamSureSaniye)
        {
            gecenZaman += Time.deltaTime;

            float progress = (gecenZaman / toplamSureSaniye);
            uiProgressBar.value = progress;
            if (uiProgressBar3D != null) uiProgressBar3D.value = progress;

            string progressMessage = "% " + Mathf.RoundToInt(progress * 100);
            progressStatsText.text = progressMessage;
            if (progressStatsText3D != null) progressStatsText3D.text = progressMessage;

            TumBitkileriGuncelleYuzdeyle(progress * 100f, true);
            yield return null;
        }

        uiProgressBar.value = 1f;
        if (uiProgressBar3D != null) uiProgressBar3D.value = 1f;

        progressStatsText.text = "%100 - HASAT İÇİN HAZIR";
        if (progressStatsText3D != null) progressStatsText3D.text = "%100 - HASAT İÇİN HAZIR";

        TumBitkileriGuncelleYuzdeyle(100f, true);
        int finalPatatesSayisi = Mathf.FloorToInt(maxPatates);
        PatatesModelleriniGuncelle(finalPatatesSayisi);
        // Clamped as in BuyumeSureci, so the harvest ratio is exactly 1.
        gecenZaman = toplamSureSaniye;
        hasatButonu.interactable = true;
        buyumeAktif = false;
    }
}

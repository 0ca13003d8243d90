/*
 * Runs the main menu. At start it hides the player and oxygen HUD behind a menu camera and loads
 * saved settings into the menu controls, then either starts a fresh run or continues from a save.
 * Each setting handler applies its value and writes it to PlayerPrefs, so loading, the sliders and
 * new-game all share the same keys. A new game snapshots the five settings, wipes PlayerPrefs,
 * restores them, then resets the other managers' scene objects before showing the player. The
 * pause menu calls AnaMenuyeDon to return here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class MarsMenuManager : MonoBehaviour
{
    [Header("Ana Sistemler")]
    public GameObject playerObjesi; 
    public GameObject oksijenCanvas; 
    public GameObject menuCamera; 
    public GameObject anaMenuPanel;

    [Header("Başlangıç Ayarları")]
    public Transform yeniOyunSpawnNoktasi;

    [Header("Ayarlar Paneli & Arayüz Bağlantıları")]
    public GameObject ayarlarPaneli;
    public Camera asilOyuncuKamerasi;
    
    [Space(10)]
    public Slider sesSlider;
    public Slider fovSlider;
    public Slider hassasiyetSlider;
    public TMP_Dropdown fpsDropdown;

    [Header("Değer Yazıları (TMP)")]
    public TextMeshProUGUI sesText;
    public TextMeshProUGUI fovText;
    public TextMeshProUGUI hassasiyetText;

    [Header("Eğitim (Tutorial) Ayarı")]
    public Toggle tutorialToggle;
    
    /// <summary>
    /// Starts at 60 to match the default FPS index 1 used when no choice is stored; FPSAyarla
    /// replaces it.
    /// </summary>
    private int hedefFPS = 60;

    // FPS ayarının oyun açılır açılmaz uygulanması için
    private void Awake()
    {
        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
        QualitySettings.vSyncCount = 0; 
        Application.targetFrameRate = hedefFPS; 
        
        UygulaSisAyari();
    }

    private void Start()
    {
        // The null checks let the menu start even when a reference is left empty in the Inspector.
        if (playerObjesi != null) playerObjesi.SetActive(false);
        if (oksijenCanvas != null) oksijenCanvas.SetActive(false);
        if (menuCamera != null) menuCamera.SetActive(true);
        if (anaMenuPanel != null) anaMenuPanel.SetActive(true);
        if (ayarlarPaneli != null) ayarlarPaneli.SetActive(false); 

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        AyarVerileriniYukle();

        // Toggle'ı dinliyoruz
        if (tutorialToggle != null)
        {
            // The listener is added only after AyarVerileriniYukle has set isOn, so loading the
            // stored value does not call TutorialToggleChanged.
            tutorialToggle.onValueChanged.AddListener(TutorialToggleChanged);
        }
    }

    private void AyarVerileriniYukle()
    {
        // Each block reads a stored value with a default, puts it on the control and passes it
        // through the matching handler so the game state and the label agree; the handlers write
        // the value back under the same key.
        float kaydedilenSes = PlayerPrefs.GetFloat("OyunSesSeviyesi", 1f);
        if (sesSlider != null)
        {
            sesSlider.value = kaydedilenSes;
            SesAyarla(kaydedilenSes); 
        }

        if (asilOyuncuKamerasi != null && fovSlider != null)
        {
            // With no saved FOV, the camera's current field of view is the default, so the slider
            // starts at what the camera already shows.
            float kaydedilenFOV = PlayerPrefs.GetFloat("PlayerFOV", asilOyuncuKamerasi.fieldOfView);
            fovSlider.value = kaydedilenFOV;
            FOVAyarla(kaydedilenFOV); 
        }

        if (hassasiyetSlider != null)
        {
            float kaydedilenMouse = PlayerPrefs.GetFloat("MouseHassasiyeti", 2f); 
            hassasiyetSlider.value = kaydedilenMouse;
            HassasiyetAyarla(kaydedilenMouse); 
        }

        if (fpsDropdown != null)
        {
            // Index 1 maps to 60 FPS in FPSAyarla.
            int kaydedilenFPS = PlayerPrefs.GetInt("FpsAyari", 1); 
            fpsDropdown.value = kaydedilenFPS;
            FPSAyarla(kaydedilenFPS);
        }

        if (tutorialToggle != null)
        {
            // Any stored value other than 1 counts as off, and a missing key defaults to on.
            tutorialToggle.isOn = (PlayerPrefs.GetInt("TutorialOynat", 1) == 1);
        }
    }

    private void UygulaSisAyari()
    {
        RenderSettings.fog = true;
        RenderSettings.fogDensity = 0.0025f;
    }

    // --- BUTON FONKSİYONLARI ---
    public void YeniOyunBaslat()
    {
        // Current values are taken from the controls, or from PlayerPrefs when a control is
        // missing, because DeleteAll below erases them.
        float su_anki_ses = sesSlider != null ? sesSlider.value : PlayerPrefs.GetFloat("OyunSesSeviyesi", 1f);
        float su_anki_fov = fovSlider != null ? fovSlider.value : PlayerPrefs.GetFloat("PlayerFOV", asilOyuncuKamerasi != null ? asilOyuncuKamerasi.fieldOfView : 60f);
        float su_anki_mouse = hassasiyetSlider != null ? hassasiyetSlider.value : PlayerPrefs.GetFloat("MouseHassasiyeti", 2f);
        int su_anki_fps_index = fpsDropdown != null ? fpsDropdown.value : PlayerPrefs.GetInt("FpsAyari", 1);
        int su_anki_tutorial = tutorialToggle != null ? (tutorialToggle.isOn ? 1 : 0) : PlayerPrefs.GetInt("TutorialOynat", 1);

        // DeleteAll clears every key, including the market level, potato total and max oxygen that
        // OksijenMarket and OxygenSliderManager read. Only these five settings survive a new game.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetFloat("OyunSesSeviyesi", su_anki_ses);
        PlayerPrefs.SetFloat("PlayerFOV", su_anki_fov);
        PlayerPrefs.SetFloat("MouseHassasiyeti", su_anki_mouse);
        PlayerPrefs.SetInt("FpsAyari", su_anki_fps_index); 
        PlayerPrefs.SetInt("TutorialOynat", su_anki_tutorial); 
        
        PlayerPrefs.Save();

        // Static counters are reset so progress from a previous run does not carry over.
        AnahtarManager.toplananAnahtar = 0;
        Kasa.toplananKasalar.Clear();
        SaveManager.isLoading = false;

        // FindObjectsOfTypeAll also returns inactive objects and assets. The scene name check
        // keeps only objects in a loaded scene, so chests hidden earlier are enabled again.
        Kasa[] tumKasalar = Resources.FindObjectsOfTypeAll<Kasa>();
        foreach (Kasa k in tumKasalar)
        {
            if (k.gameObject.scene.name != null) k.gameObject.SetActive(true);
        }

        FanusManager[] tumFanuslar = Resources.FindObjectsOfTypeAll<FanusManager>();
        foreach (FanusManager f in tumFanuslar)
        {
            if (f.gameObject.scene.name != null)
            {
                // Running coroutines are stopped before the reset so they cannot write old state
                // after it.
                f.StopAllCoroutines();
                f.SistemiSifirla();
            }
        }

        SurvivalManager[] survivals = Resources.FindObjectsOfTypeAll<SurvivalManager>();
        foreach (SurvivalManager s in survivals)
        {
            if (s.gameObject.scene.name != null)
            {
                s.guncelCan = s.maxCan;
                s.guncelAclik = s.mutlakMaxAclik;
                s.UIInitialize();
            }
        }

        OxygenSliderManager[] oxygens = Resources.FindObjectsOfTypeAll<OxygenSliderManager>();
        foreach (OxygenSliderManager o in oxygens)
        {
            if (o.gameObject.scene.name != null)
            {
                // Capacity and level both return to baseMaxOxygen, matching the erased MaksOksijen
                // key.
                o.maxOxygen = o.baseMaxOxygen;
                o.currentOxygen = o.baseMaxOxygen;
            }
        }

        OksijenMarket[] marketler = Resources.FindObjectsOfTypeAll<OksijenMarket>();
        foreach (OksijenMarket m in marketler)
        {
            // MarketSifirla sets the level index to zero, matching the erased OksijenSeviyeIndex
            // key.
            if (m.gameObject.scene.name != null) m.MarketSifirla();
        }

        // FindObjectOfType only returns an active TutorialManager, so an inactive one is not
        // reset.
        TutorialManager tut = Object.FindObjectOfType<TutorialManager>();
        if (tut != null) tut.ResetTutorial();

        // Unlike Start, these five references are used without null checks, so all must be
        // assigned for a new game.
        playerObjesi.transform.position = yeniOyunSpawnNoktasi.position;

        playerObjesi.SetActive(true);
        oksijenCanvas.SetActive(true);
        menuCamera.SetActive(false);
        anaMenuPanel.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void DevamEt()
    {
        // With no save, nothing happens and the menu stays open.
        if (SaveManager.SaveExists())
        {
            StartCoroutine(YuklemeSureci());
        }
    }

    System.Collections.IEnumerator YuklemeSureci()
    {
        // The flag is raised before the player is activated so the Start methods of
        // OxygenSliderManager and PlantVisualizer return early instead of overwriting loaded
        // values with defaults.
        SaveManager.isLoading = true; 

        playerObjesi.SetActive(true);
        oksijenCanvas.SetActive(true);
        menuCamera.SetActive(false);
        anaMenuPanel.SetActive(false);

        SaveManager.ApplyData();

        // Waiting one frame keeps isLoading set while the newly activated objects run Start before
        // their first Update.
        yield return null;

        SaveManager.isLoading = false;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Debug.Log("Yükleme Başarıyla Tamamlandı.");
    }

    // --- AYAR METODLARI ---
    public void SesAyarla(float deger)
    {
        AudioListener.volume = deger;
        PlayerPrefs.SetFloat("OyunSesSeviyesi", deger); 
        // For example, 0.756 becomes "% 76".
        if (sesText != null) sesText.text = string.Format("% {0}", Mathf.RoundToInt(deger * 100));
    }

    public void FOVAyarla(float deger)
    {
        if (asilOyuncuKamerasi != null)
        {
            asilOyuncuKamerasi.fieldOfView = deger;
        }
        PlayerPrefs.SetFloat("PlayerFOV", deger); 
        
        if (fovText != null) 
        {
            int fovInt = Mathf.RoundToInt(deger);
            // After rounding, 60 or less shows MİNİMUM and 110 or more shows MAKSİMUM. For
            // example, 59.6 rounds to 60 and shows MİNİMUM, while 85.4 shows 85.
            if (fovInt <= 60) fovText.text = "MİNİMUM";
            else if (fovInt >= 110) fovText.text = "MAKSİMUM";
            else fovText.text = fovInt.ToString(); 
        }
    }

    public void HassasiyetAyarla(float deger)
    {
        // The value is only stored here and is not applied to anything in this class.
        PlayerPrefs.SetFloat("MouseHassasiyeti", deger); 
        if (hassasiyetText != null)
        {
            // F1 keeps one decimal, so 2 shows as 2.0.
            hassasiyetText.text = deger.ToString("F1"); 
        }
    }

    public void FPSAyarla(int index)
    {
        PlayerPrefs.SetInt("FpsAyari", index); 

        // An index outside 0 to 3 leaves hedefFPS unchanged but still stores the index. Index 3
        // gives -1, which Unity treats as the platform default rate.
        switch (index)
        {
            case 0: hedefFPS = 30; break;
            case 1: hedefFPS = 60; break;
            case 2: hedefFPS = 120; break;
            case 3: hedefFPS = -1; break; 
        }
        Application.targetFrameRate = hedefFPS;
    }

    // --- MENÜ GEÇİŞ VE KAPATMA ---
    public void AyarlariAc()
    {
        anaMenuPanel.SetActive(false);
        ayarlarPaneli.SetActive(true);
    }

    public void AyarlariKapat()
    {
        if (tutorialToggle != null)
        {
            // Save writes this and every other changed PlayerPrefs value to disk when the settings
            // panel closes.
            PlayerPrefs.SetInt("TutorialOynat", tutorialToggle.isOn ? 1 : 0);
            PlayerPrefs.Save();
        }

        ayarlarPaneli.SetActive(false);
        anaMenuPanel.SetActive(true);
    }

    public void OyundanCik()
    {
        Application.Quit();
    }

    // --- ANA MENÜYE DÖNÜŞ ---
    public void AnaMenuyeDon()
    {
        if (playerObjesi != null) playerObjesi.SetActive(false);
        if (oksijenCanvas != null) oksijenCanvas.SetActive(false);
        if (menuCamera != null) menuCamera.SetActive(true);
        if (anaMenuPanel != null) anaMenuPanel.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        if (tutorialToggle != null)
        {
            // The toggle is read again from PlayerPrefs so it shows the stored choice after play.
            tutorialToggle.isOn = (PlayerPrefs.GetInt("TutorialOynat", 1) == 1);
        }
    }

    public void TutorialToggleChanged(bool isOn)
    {
        PlayerPrefs.SetInt("TutorialOynat", isOn ? 1 : 0);
        PlayerPrefs.Save();
    }
}

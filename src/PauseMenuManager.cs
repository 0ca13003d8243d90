using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// In-game pause menu: freezes time with timeScale, owns the settings sliders during play and saves
/// before returning to the main menu.
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    [Header("Arayüz Bağlantıları")]
    public GameObject pauseMenuPanel; // Duraklatma paneli (Kayıt Et ve Çık butonları)

    public Slider sesSlider;       // Ses Kaydırıcısı
    public Slider fovSlider;       // Kamera Görüş (FOV) Kaydırıcısı
    public Slider hassasiyetSlider; // Fare Hassasiyeti Kaydırıcısı
    public TMP_Dropdown fpsDropdown; // FPS Limiti Dropdown

    [Header("Değer Yazıları (TMP)")]
    public TextMeshProUGUI sesText;       
    public TextMeshProUGUI fovText;       
    public TextMeshProUGUI hassasiyetText;

    [Header("Sistem & Hayatta Kalma Ayarları")]
    public int hedefFPS = 60;

    // Oyun içi değeri izlemek için ana scriptler
    private OxygenSliderManager oxygenManager;
    private PlayerController oyuncuKontrol;
    private bool isPaused = false;

    private Camera mainCamera;

    // Olay İşleyici: Oyun BAŞLAR başlamaz çalışır (En yüksek öncelikli FPS emri)
    void Awake()
    {
        // Oyun en baştayken Unity'nin kendi V-Sync'ini bile kapatıyoruz (Garanti FPS tavanı)
        QualitySettings.vSyncCount = 0; 
        Application.targetFrameRate = hedefFPS; 
    }

    void Start()
    {
        mainCamera = Camera.main;
        
        // Paneli başlangıçta kapalı tutuyoruz
        pauseMenuPanel.SetActive(false);

        // Hayatta kalma referansını bu objede veya sahnede arıyoruz
        oxygenManager = GetComponent<OxygenSliderManager>();
        // The oxygen and player components are looked up on this object first, then anywhere in
        // the scene.
        if (oxygenManager == null) oxygenManager = FindObjectOfType<OxygenSliderManager>();
        
        // Oyuncu tutsak mı? bilgisini çekiyoruz
        oyuncuKontrol = GetComponent<PlayerController>();
        if (oyuncuKontrol == null) oyuncuKontrol = FindObjectOfType<PlayerController>();

        // --- TÜM AYARLARI İLK AÇILIŞTA GÜNCELLE VE METİNLERİNİ YAZDIR ---
        
        // 1. SES: Oyunun genel ses seviyesini denetle
        sesSlider.value = AudioListener.volume;
        SesAyarla(sesSlider.value);

        // 2. FOV: Ana kameranın görüş açısını kaydırıcıya ve göstergeye aktar
        if (mainCamera != null)
        {
            fovSlider.value = mainCamera.fieldOfView; 
            FOVAyarla(fovSlider.value); 
        }

        // 3. HASSASİYET: PlayerPrefs'teki kayıtlı fare hızını getir ve yaz
        hassasiyetSlider.value = PlayerPrefs.GetFloat("MouseHassasiyeti", 2f);
        HassasiyetAyarla(hassasiyetSlider.value);

        // 4. FPS: PlayerPrefs'teki FPS Index'ini getir ve Hedef FPS ile eşleştir
        int kaydedilenIndex = PlayerPrefs.GetInt("FpsAyari", 1);
        fpsDropdown.value = kaydedilenIndex;
        FPSAyarla(kaydedilenIndex); 
    }

    void Update()
    {
        // Eğitim aktifse ve menü kilitliyse ESC / P tuşuna BASMA!
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsActionLocked()) return;

        // Süreklilik garantisi: Geçici başka scriptlerin FPS'i düşürmesini engeller
        if (Application.targetFrameRate != hedefFPS) 
            Application.targetFrameRate = hedefFPS; // Gizli düşürücüyü sürekli bastır

        // Klavyeden ESC (Escape) veya P (Pause) tuşuyla menüyü aç/kapat kontrolü
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            if (isPaused)
            {
                DevamEt();
            }
            else
            {
                // EĞER OYUNCU TUTSAKSA VEYA KONTROL KAPALIYSA ESC MENÜSÜ AÇILMASIN
                if (oyuncuKontrol != null)
                {
                    // Pausing is refused while the player cannot move or the controller is
                    // disabled; unpausing is always allowed.
                    if (!oyuncuKontrol.canMove || !oyuncuKontrol.enabled) return;
                }
                Duraklat();
            }
        }
    }

    // --- DURAKLAT / DEVAM ---
    public void Duraklat()
    {
        pauseMenuPanel.SetActive(true);
        // timeScale 0 halts Time.deltaTime-driven logic; the market's Update also checks for it
        // and idles.
        Time.timeScale = 0f;
        isPaused = true;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void DevamEt()
    {
        pauseMenuPanel.SetActive(false);
        Time.timeScale = 1f;
        isPaused = false;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // --- SES SAYACI ---
    public void SesAyarla(float deger)
    {
        AudioListener.volume = deger;
        if (sesText != null)
        {
            // Yüzdelik değeri oluştur (Örnek: % 100) ve metni at
            sesText.text = string.Format("% {0}", Mathf.RoundToInt(deger * 100));
        }
    }

    // --- GÖRÜŞ SAYACI ---
    public void FOVAyarla(float deger)
    {
        if (mainCamera != null)
        {
            mainCamera.fieldOfView = deger; 
        }
        if (fovText != null) 
        {
            // Kayan sayıyı yuvarlayarak temiz ve tam sayı oluşturuyoruz
            int fovInt = Mathf.RoundToInt(deger);
            
            // Alt ve üst sınır kontrolü
            if (fovInt <= 60) fovText.text = "MİNİMUM";
            else if (fovInt >= 110) fovText.text = "MAKSİMUM";
            else fovText.text = fovInt.ToString(); // Doğrudan değerin kendisi (80, 90 vb.)
        }
    }

    // --- HASSASİYET SAYACI ---
    public void HassasiyetAyarla(float deger)
    {
        PlayerPrefs.SetFloat("MouseHassasiyeti", deger); 
        if (hassasiyetText != null)
        {
            // Değere 1 ondalık basamağı dahil et F1 formatında doğrudan yaz
            hassasiyetText.text = deger.ToString("F1"); 
        }
    }

    // --- FPS HEDEFİ ATA (Update içinde uygulanır) ---
    public void FPSAyarla(int index)
    {
        PlayerPrefs.SetInt("FpsAyari", index);
        
        switch (index)
        {
            case 0: hedefFPS = 30; break;
            case 1: hedefFPS = 60; break;
            case 2: hedefFPS = 120; break;
            // The change reaches Application.targetFrameRate on the next Update, not here.
            case 3: hedefFPS = -1; break; // Sınırsız
        }
    }

    // --- KAYDET VE ÇIK ---
    public void KaydetVeCik()
    {
        // Time is restored before the main menu takes over so the menu and a later run are not
        // left frozen.
        SaveManager.SaveGame();
        Debug.Log("Oyun Kaydedildi! Ana menüye dönülüyor...");

        // Menü panelini kapatıp zamanı normale çekiyoruz
        pauseMenuPanel.SetActive(false);
        Time.timeScale = 1f;
        isPaused = false;

        // Sahnede aktif olan MarsMenuManager'ı bulup ana menüye dönmesini söylüyoruz
        MarsMenuManager menuScript = FindObjectOfType<MarsMenuManager>();
        if (menuScript != null)
        {
            menuScript.AnaMenuyeDon();
        }
    }
}

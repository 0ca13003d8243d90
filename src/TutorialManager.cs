/*
 * Runs a scripted first-play tutorial as a state machine. The player walks to a terminal, clicks
 * through panels and sets five sliders to exact values. They then press start, watch a camera cut
 * to the crop while it grows, harvest, walk to a market and buy a level. Update polls the current
 * state every frame for distance, mouse clicks, slider values and growth progress, while the
 * public button handlers advance the states that wait on a click. A coroutine fades a black
 * overlay, built in Awake, in and out around each camera swap, so the overlay must exist before
 * any transition starts. currentState, panelIndex and aktifPanel are shared by all of these paths,
 * and the PlayerPrefs key TutorialOynat set to 0 turns the tutorial off on every later Start or
 * reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set only when empty, so a second instance leaves Instance on the first one but still runs
    /// its own Update.
    /// </summary>
    public static TutorialManager Instance;
    /// <summary>
    /// Selects which Update branch runs; Kapali stops all tutorial logic.
    /// </summary>
    public TutorialState currentState;

    // Adım adım ilerleyeceğimiz tüm state'leri buraya ekledik
    public enum TutorialState
    {
        /// <summary>
        /// Inactive state: Update returns at once and IsActionLocked reports false.
        /// </summary>
        Kapali,
        TerminaleGit,       // 1. Terminale yürü
        TerminalPanelleri,  // 2. Mouse tıklayarak terminal panellerini geç
        DegerGirme,         // 3. Sliderları tam olarak doğru değerlere getir
        BaslatBekleme,      // 4. "Başlat" butonuna mecburen bas
        /// <summary>
        /// Update has no case for this state; only the fade coroutine moves the machine out of it.
        /// </summary>
        GecisBekliyor,      // 5. Kamera geçişi (Siyah ekranda bekletilecek)
        BüyümeBekleme,      // 6. Patates büyürken bekle
        HasatBekleme,       // 7. Patates büyüyünce "Hasat Et" butonuna mecburen bas
        MarketPanelleri,    // 8. LVL alırken yapman gereken panelleri geç
        MarketeGit,         // 9. Marketin yanına git
        LvlAlmaBekleme,     // 10. Terminaldeki LVL butonuna basılmasını bekle
        FinalPanelleri      // 11. Eğitim sonu panelleri
    }

    [Header("UI ve Eğitim Panelleri")]
    public GameObject[] terminalPanelleri;
    public GameObject[] marketPanelleri;
    public GameObject[] finalPanelleri;

    [Header("Hedef Noktaları ve İşaretçiler")]
    public Transform terminalHedefNoktasi;
    public Transform marketHedefNoktasi;
    [Tooltip("Eğitim bittikten sonra tamamen kapatılacak olan sarı işaretçi objeleri")]
    public GameObject[] sariIsaretciler; 

    [Header("Kamera Sistemleri")]
    public Camera oyuncuKamerasi;
    public Camera patatesKamerasi;

    [Header("Sistem Bağlantıları")]
    public PlayerController playerController;
    public FanusManager fanusManager;
    public TerminalEtkilesim terminalEtkilesim;

    /// <summary>
    /// Position inside whichever panel array the current state shows; reset to 0 each time a panel
    /// sequence begins.
    /// </summary>
    private int panelIndex = 0;
    /// <summary>
    /// The panel now shown, so the next PaneliGoster or a hide call can turn it off.
    /// </summary>
    private GameObject aktifPanel;

    // Siyah ekran efektinin otomatik olarak üzerinde yaratılacağı değişken
    private Image siyahEkran;

    void Awake()
    {
        // The overlay is built here rather than in Start so it exists before any Start or
        // transition runs.
        if (Instance == null) Instance = this;
        
        // Eğitimi başlatmadan önce Canvas'ı ve Siyah Filtreyi otomatik olarak arka planda yaratıyoruz
        OtomatikSiyahEkranOlustur();
    }

    void Start()
    {
        // A missing key reads as 1, so a first run plays the tutorial; the end of the tutorial
        // writes 0.
        if (PlayerPrefs.GetInt("TutorialOynat", 1) == 0)
        {
            EgitimiKapat();
            return;
        }

        // The crop camera starts off so the player camera is the one rendering.
        if (patatesKamerasi != null) patatesKamerasi.gameObject.SetActive(false);
        currentState = TutorialState.TerminaleGit;
        TumPanelleriGizle();
    }

    // 1. SIFIRLAMA FONKSİYONU
    public void ResetTutorial()
    {
        // Stopping coroutines can halt a fade halfway, so the overlay alpha is forced back to 0 to
        // avoid leaving the screen dark.
        StopAllCoroutines();
        if (siyahEkran != null) siyahEkran.color = new Color(0, 0, 0, 0);

        if (patatesKamerasi != null && patatesKamerasi.gameObject.activeSelf) patatesKamerasi.gameObject.SetActive(false);
        if (oyuncuKamerasi != null && !oyuncuKamerasi.gameObject.activeSelf) oyuncuKamerasi.gameObject.SetActive(true);
        
        if (terminalEtkilesim != null && terminalEtkilesim.IsTerminalOpen()) terminalEtkilesim.CloseTerminal();

        // Checked after the camera and terminal cleanup so those are restored even when the
        // tutorial is turned off.
        if (PlayerPrefs.GetInt("TutorialOynat", 1) == 0)
        {
            EgitimiKapat();
            return;
        }

        currentState = TutorialState.TerminaleGit;
        panelIndex = 0;
        if (aktifPanel != null) aktifPanel.SetActive(false);
        TumPanelleriGizle();

        // The markers are re-enabled because EgitimiKapat turns them off at the end of a run.
        if (sariIsaretciler != null)
            foreach (GameObject ok in sariIsaretciler) if (ok != null) ok.SetActive(true);

        if (playerController != null)
            playerController.canMove = true;
    }

    void Update()
    {
        if (currentState == TutorialState.Kapali) return;

        switch (currentState)
        {
            // Height is dropped before measuring: a player at (3, 5, 0) and a target at (0, 0, 0)
            // are 3 apart, which is inside the 4 radius.
            case TutorialState.TerminaleGit:
                // Mesafeyi Y eksenini yok sayarak hesaplıyoruz
                Vector3 oyuncuYatayPos = new Vector3(playerController.transform.position.x, 0, playerController.transform.position.z);
                Vector3 terminalYatayPos = new Vector3(terminalHedefNoktasi.position.x, 0, terminalHedefNoktasi.position.z);
                
                // Opening the terminal from farther away also counts as arriving.
                if (terminalEtkilesim.IsTerminalOpen() || Vector3.Distance(oyuncuYatayPos, terminalYatayPos) < 4f)
                {
                    currentState = TutorialState.TerminalPanelleri;
                    playerController.canMove = false;
                    panelIndex = 0;
                    // With an empty panel array the panel step is skipped and slider entry starts
                    // at once.
                    if (terminalPanelleri.Length > 0) PaneliGoster(terminalPanelleri, panelIndex);
                    else PanelleriBitirVeDegerGirmeyeGec();
                }
                break;

            case TutorialState.TerminalPanelleri:
                // Each left click moves one panel forward: with three panels, clicks show index 1
                // and 2, and the third click reaches 3 and ends the sequence.
                if (Input.GetMouseButtonDown(0))
                {
                    panelIndex++;
                    if (panelIndex < terminalPanelleri.Length) PaneliGoster(terminalPanelleri, panelIndex);
                    else PanelleriBitirVeDegerGirmeyeGec();
                }
                break;

            case TutorialState.DegerGirme:
                // The confirm button is disabled every frame while any slider value is wrong.
                fanusManager.onaylaButonu.interactable = false;
                // Exact float equality is used, so each slider must sit exactly on its value, for
                // example the third on 32, not 31.9.
                if (fanusManager.isikSlider.value == 700f && fanusManager.siddetSlider.value == 100f &&
                    fanusManager.sicaklikSlider.value == 32f && fanusManager.suSlider.value == 1f &&
                    fanusManager.karboSlider.value == 1f)
                {
                    fanusManager.onaylaButonu.interactable = true;
                    currentState = TutorialState.BaslatBekleme;
                }
                break;

            case TutorialState.BaslatBekleme:
                // If any slider leaves its target after the button was enabled, the button is
                // disabled again and the state falls back to DegerGirme.
                if (!(fanusManager.isikSlider.value == 700f && fanusManager.siddetSlider.value == 100f &&
                    fanusManager.sicaklikSlider.value == 32f && fanusManager.suSlider.value == 1f &&
                    fanusManager.karboSlider.value == 1f))
                {
                    fanusManager.onaylaButonu.interactable = false;
                    currentState = TutorialState.DegerGirme;
                }
                break;

            // Entered from the fade coroutine after start; a full progress bar triggers the fade
            // back to the player camera.
            case TutorialState.BüyümeBekleme:
                if (fanusManager.uiProgressBar.value >= 1f)
                {
                    currentState = TutorialState.GecisBekliyor;
                    StartCoroutine(KameraGecisiYap(false)); // Patatesten oyuncuya
                }
                break;

            case TutorialState.MarketPanelleri:
                if (Input.GetMouseButtonDown(0))
                {
                    panelIndex++;
                    if (panelIndex < marketPanelleri.Length) PaneliGoster(marketPanelleri, panelIndex);
                    else
                    {
                        TumPanelleriGizle();
                        currentState = TutorialState.MarketeGit;
                        playerController.canMove = true; 
                        // The terminal is closed here so the freed player can walk to the market.
                        terminalEtkilesim.CloseTerminal();
                    }
                }
                break;

            case TutorialState.MarketeGit:
                // Mesafeyi Y eksenini yok sayarak hesaplıyoruz
                Vector3 oyuncuYatayPos2 = new Vector3(playerController.transform.position.x, 0, playerController.transform.position.z);
                Vector3 marketYatayPos = new Vector3(marketHedefNoktasi.position.x, 0, marketHedefNoktasi.position.z);

                // The market uses a 3 unit radius on the same height-free distance, tighter than
                // the terminal's 4.
                if (Vector3.Distance(oyuncuYatayPos2, marketYatayPos) < 3f)
                {
                    // From here only OnMarketLvlAlindi advances the tutorial.
                    currentState = TutorialState.LvlAlmaBekleme;
                }
                break;

            case TutorialState.FinalPanelleri: 
                if (Input.GetMouseButtonDown(0))
                {
                    panelIndex++;
                    if (panelIndex < finalPanelleri.Length) PaneliGoster(finalPanelleri, panelIndex);
                    else
                    {
                        TumPanelleriGizle();
                        playerController.canMove = true; 
                        // Saved at once so the next Start or ResetTutorial skips the tutorial.
                        PlayerPrefs.SetInt("TutorialOynat", 0);
                        PlayerPrefs.Save();
                        EgitimiKapat();
                    }
                }
                break;
        }
    }

    // 2. KAMERA GEÇİŞ MOTORU
    IEnumerator KameraGecisiYap(bool patateseGidis)
    {
        // Fades in over 0.5 seconds: at t = 0.25, alpha is 0.5. Mathf.Lerp clamps, so a final
        // frame that overshoots still gives alpha 1.
        float t = 0;
        while (t < 0.5f) { t += Time.deltaTime; siyahEkran.color = new Color(0, 0, 0, Mathf.Lerp(0, 1, t / 0.5f)); yield return null; }

        // Cameras are swapped while the screen is fully black, hiding the cut.
        if (patateseGidis)
        {
            // The terminal is toggled by method name through SendMessage: it is closed on the way
            // to the crop and reopened on the way back.
            if (terminalEtkilesim.IsTerminalOpen()) terminalEtkilesim.SendMessage("TerminaliAcKapat");
            if (oyuncuKamerasi != null) oyuncuKamerasi.gameObject.SetActive(false);
            if (patatesKamerasi != null) patatesKamerasi.gameObject.SetActive(true);
            currentState = TutorialState.BüyümeBekleme;
        }
        else
        {
            if (patatesKamerasi != null) patatesKamerasi.gameObject.SetActive(false);
            if (oyuncuKamerasi != null) oyuncuKamerasi.gameObject.SetActive(true);
            if (!terminalEtkilesim.IsTerminalOpen()) terminalEtkilesim.SendMessage("TerminaliAcKapat");
            currentState = TutorialState.HasatBekleme;
        }

        // Movement is locked on both paths, during the growth wait and while waiting for the
        // harvest click.
        playerController.canMove = false;

        t = 0;
        while (t < 0.5f) { t += Time.deltaTime; siyahEkran.color = new Color(0, 0, 0, Mathf.Lerp(1, 0, t / 0.5f)); yield return null; }
    }

    // OTOMATİK SİYAH EKRAN OLUŞTURUCU
    private void OtomatikSiyahEkranOlustur()
    {
        // The overlay canvas uses sortingOrder 9999 so it draws above overlay canvases with a
        // lower order.
        GameObject canvasObj = new GameObject("TutorialSiyahEkranCanvas");
        Canvas canvas = canvasObj.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = 9999;

        GameObject imageObj = new GameObject("SiyahFiltre");
        imageObj.transform.SetParent(canvasObj.transform, false);
        siyahEkran = imageObj.AddComponent<Image>();
        siyahEkran.color = new Color(0, 0, 0, 0);

        RectTransform rt = siyahEkran.GetComponent<RectTransform>();
        // Anchors span the whole parent and sizeDelta is zero, so the image covers the full screen
        // with no inset.
        rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one;
        rt.sizeDelta = Vector2.zero;
    }

    // --- BUTON TETİKLEYİCİLER ---
    public void OnBaslatTiklandi()
    {
        // Clicks outside BaslatBekleme are ignored, so the start button only triggers the camera
        // cut once the sliders are correct.
        if (currentState == TutorialState.BaslatBekleme)
        {
            currentState = TutorialState.GecisBekliyor;
            StartCoroutine(KameraGecisiYap(true)); // Oyuncudan patatese
        }
    }

    public void OnHasatTiklandi()
    {
        // Only the harvest click during HasatBekleme moves on; other harvest clicks leave the
        // tutorial untouched.
        if (currentState == TutorialState.HasatBekleme)
        {
            if (terminalEtkilesim != null && terminalEtkilesim.IsTerminalOpen())
                terminalEtkilesim.CloseTerminal();

            panelIndex = 0;
            currentState = TutorialState.MarketPanelleri; 
            // With no market panels the player is freed and sent straight to walk to the market.
            if (marketPanelleri.Length > 0) PaneliGoster(marketPanelleri, 0);
            else
            {
                currentState = TutorialState.MarketeGit;
                playerController.canMove = true;
            }
        }
    }

    public void OnMarketLvlAlindi()
    {
        // Ignored unless the player is already near the market, so buying a level elsewhere does
        // not finish the tutorial.
        if (currentState == TutorialState.LvlAlmaBekleme)
        {
            playerController.canMove = false;
            panelIndex = 0;
            currentState = TutorialState.FinalPanelleri;
            // With no final panels the tutorial is saved as done and closed at once.
            if (finalPanelleri.Length > 0) PaneliGoster(finalPanelleri, 0);
            else
            {
                playerController.canMove = true;
                PlayerPrefs.SetInt("TutorialOynat", 0);
                PlayerPrefs.Save();
                EgitimiKapat();
            }
        }
    }

    // --- YARDIMCI PANEL FONKSİYONLARI ---
    void PaneliGoster(GameObject[] panelListesi, int index)
    {
        // The previous panel is hidden first; if the index is out of range or null, nothing new is
        // shown and aktifPanel still points at the hidden one.
        if (aktifPanel != null) aktifPanel.SetActive(false);
        if (index < panelListesi.Length && panelListesi[index] != null)
        {
            panelListesi[index].SetActive(true);
            aktifPanel = panelListesi[index];
        }
    }

    void PanelleriBitirVeDegerGirmeyeGec()
    {
        TumPanelleriGizle();
        // Movement is restored so the player can use the sliders at the terminal.
        playerController.canMove = true;
        currentState = TutorialState.DegerGirme;
    }

    void TumPanelleriGizle()
    {
        // Hides the tracked panel and then every entry of the three arrays, skipping null entries.
        if (aktifPanel != null) aktifPanel.SetActive(false);
        foreach (var panel in terminalPanelleri) if (panel != null) panel.SetActive(false);
        foreach (var panel in marketPanelleri) if (panel != null) panel.SetActive(false);
        foreach (var panel in finalPanelleri) if (panel != null) panel.SetActive(false); 
    }

    void EgitimiKapat()
    {
        // Setting Kapali makes Update return early from then on.
        currentState = TutorialState.Kapali;
        TumPanelleriGizle();
        if (sariIsaretciler != null)
            foreach (GameObject ok in sariIsaretciler)
                if (ok != null) ok.SetActive(false);
    }

    public bool IsActionLocked() 
    { 
        // Returns false in the states where the player acts freely (off, walking to the terminal
        // or market, entering values, pressing start) and true in the panel, transition, growth,
        // harvest and level-purchase waits.
        if (currentState == TutorialState.Kapali || 
            currentState == TutorialState.TerminaleGit || 
            currentState == TutorialState.DegerGirme || 
            currentState == TutorialState.BaslatBekleme || 
            currentState == TutorialState.MarketeGit) 
            return false; 
        return true; 
    }
}

using UnityEngine;

public class TerminalEtkilesim : MonoBehaviour
{
    public GameObject terminalCanvas; // Patates Paneli
    
    [Header("Görsel Etkileşimler")]
    public GameObject ucanYazi; // "[F] Sistemi Aç"
    
    // Önemli - Eski tekil kod yerine bir dizi tutalım, oyuncu Player objesine
    // veya sahnedeki kendi referans betiklerine artık kolayca ulaşabilsin.
    [Header("Kapatılacak Kodlar (Yürüme ve Kamera)")]
    public MonoBehaviour[] karakterKodlari; 

    private bool oyuncuYakinda = false;
    private bool ekranAcikmi = false;

    void Start()
    {
        if (ucanYazi != null) ucanYazi.SetActive(false);
    }

    void Update()
    {
        if (Time.timeScale == 0f) return; // Oyun pause ise hareket etme!

        // While the tutorial locks actions, the terminal can't be opened or closed.
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsActionLocked()) return;

        // F is checked first, so pressing F inside the area toggles the terminal both ways; Escape
        // only closes it.
        if (oyuncuYakinda && Input.GetKeyDown(KeyCode.F))
        {
            TerminaliAcKapat();
        }
        else if (ekranAcikmi && Input.GetKeyDown(KeyCode.Escape))
        {
            TerminaliAcKapat();
        }
    }

    void TerminaliAcKapat()
    {
        // One toggle keeps the cursor, the listed scripts and the prompt in the same state as
        // ekranAcikmi.
        ekranAcikmi = !ekranAcikmi;
        terminalCanvas.SetActive(ekranAcikmi);

        if (ekranAcikmi) // Açıldıysa
        {
            // The cursor is unlocked so the panel can be clicked, and locked again on close for
            // mouse look.
            Cursor.lockState = CursorLockMode.None; // İmleci serbest bırak
            Cursor.visible = true;
            KodlariAcKapat(false);
            if(ucanYazi != null) ucanYazi.SetActive(false); // Terminal açılınca "[F] Aç" yazısını gizle
        }
        else // Kapatıldıysa
        {
            Cursor.lockState = CursorLockMode.Locked; // İmleci kilitle
            Cursor.visible = false;
            KodlariAcKapat(true);
            if (oyuncuYakinda && ucanYazi != null) ucanYazi.SetActive(true); // Terminaldan çıkınca hala oyuncu yakındaysa tekrar göster
        }
    }

    void KodlariAcKapat(bool durum)
    {
        foreach (MonoBehaviour script in karakterKodlari)
        {
            if (script != null) script.enabled = durum;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakinda = true;
            // Eğer ekran kapalıysa "[F] Terminali Aç" mesajını göster
            if (!ekranAcikmi && ucanYazi != null) ucanYazi.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakinda = false;
            if(ucanYazi != null) ucanYazi.SetActive(false); // Alandan çıkınca gizle

            // Leaving the area while the terminal is open closes it, so the player does not end up
            // far away with the controls turned off.
            if (ekranAcikmi) TerminaliAcKapat(); // Alandan çıkınca UI'ı ve imleci geri al
        }
    }

    public bool IsTerminalOpen() { return ekranAcikmi; }
    /// <summary>
    /// This only acts when the terminal is open, so it is safe to call at any time without
    /// reopening it.
    /// </summary>
    public void CloseTerminal() { if (ekranAcikmi) TerminaliAcKapat(); }
}

using UnityEngine;

/// <summary>
/// Rigidbody is required because movement, jumping and extra gravity all act on it through forces
/// and velocity.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    [Header("Ses Efektleri")]
    public AudioSource adimAudioSource;
    public AudioSource sfxAudioSource; // Zıplama ve Düşme için bekleme süresi olmadan (PlayOneShot) çalar
    [Header("Adım Sesleri")]
    public AudioClip adimMetalSesi;
    public AudioClip adimToprakSesi;
    [Header("Diğer Sesler")]
    public AudioClip ziplamaSesi;
    public AudioClip dusmeSesi;

    public float adimAraligiYurume = 0.5f;
    public float adimAraligiKosma = 0.3f;
    private float sonrakiAdimZamani;
    private bool havadaydi;

    [Header("Kamera Ayarları")]
    public Transform playerCamera; // Kamera sistemimizle uyumlu olarak kendi kameramızı (FollowCam) oluştursak bile o PlayerController'ın alt objesi olacak
    
    private float xRotation = 0f;

    [Header("Zemin Kontrolü")]
    public Transform zeminKontrolNoktasi; // Bir boş obje (Ayakların altına koyulacak)
    public LayerMask zeminKatmani;
    
    private bool zemindeMi;

    [Header("Hareket İzinleri")]
    public bool canMove = true;

    [Header("Hareket Ayarları")]
    public float yurumeHizi = 5f;
    public float kosmaHizi = 8f;
    public float ziplamaGucu = 5f;
    public float ekstraYercekimi = 15f; // Daha dinamik bir zıplama düşüşü için
    public float mouseHassasiyeti = 2f;
    public float zeminKontrolYaricapi = 0.4f;

    [HideInInspector] public bool isMoving;
    [HideInInspector] public bool isSprinting;

    private Rigidbody rb;
    private Vector2 hareketGirdisi;
    private OxygenSliderManager oxygenManager;

    /// <summary>
    /// Rotation is frozen so physics collisions never tip the body over; only mouse input turns it,
    /// around the vertical axis.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true; // Yukarı eğilip uçmasını engelle
        
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
        // Sensitivity is read from PlayerPrefs with a default of 2, and Update re-reads it each
        // frame so a settings change applies at once.
        mouseHassasiyeti = PlayerPrefs.GetFloat("MouseHassasiyeti", 2f);
        oxygenManager = FindObjectOfType<OxygenSliderManager>();
    }

    void Update()
    {
        // A time scale of 0 means paused; input is skipped so the view does not turn while the
        // game is paused.
        if (Time.timeScale == 0f) return; // Oyun pause ise hareket etme!

        // Clearing the input here matters because FixedUpdate keeps using hareketGirdisi; without
        // this, the last direction would carry on while control is locked.
        if (!canMove)
        {
            hareketGirdisi = Vector2.zero;
            isMoving = false;
            isSprinting = false;
            return;
        }

        mouseHassasiyeti = PlayerPrefs.GetFloat("MouseHassasiyeti", 2f);
        
        // --- KAMERA VE GÖVDE ROTASYONU ---
        float xOkuTuru = Input.GetAxis("Mouse X") * mouseHassasiyeti;
        float yOkuTuru = Input.GetAxis("Mouse Y") * mouseHassasiyeti;

        // Kamera yukarı aşağı kafayı çalabilmesi için lokal olarak değiştirilir
        xRotation -= yOkuTuru;
        // Pitch is limited to straight up or straight down so the camera cannot flip over the top.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        playerCamera.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        
        // Gövde sadece sağa-sola bakar
        transform.Rotate(Vector3.up * xOkuTuru);

        // --- HAREKET GİRDİDLERİ ---
        hareketGirdisi = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;
        
        // Input is normalized, so a diagonal is as fast as a straight line and the magnitude is 0
        // or 1; the 0.1 threshold only tells "no key" from "some key".
        isMoving = hareketGirdisi.magnitude > 0.1f;
        isSprinting = isMoving && Input.GetKey(KeyCode.LeftShift);

        // --- ZEMİN KONTROLÜ ---
        zemindeMi = Physics.CheckSphere(zeminKontrolNoktasi.position, zeminKontrolYaricapi, zeminKatmani);

        // --- ZIPLAMA ---
        if (Input.GetButtonDown("Jump") && zemindeMi)
        {
            // Vertical speed is zeroed first so every jump has the same height, whether the body
            // was falling or rising.
            rb.linearVelocity = new Vector3(rb.linearVelocity.x, 0f, rb.linearVelocity.z);
            rb.AddForce(Vector3.up * ziplamaGucu, ForceMode.Impulse);

            if (sfxAudioSource != null && ziplamaSesi != null)
                sfxAudioSource.PlayOneShot(ziplamaSesi);
        }

        // --- DÜŞME KONTROLÜ ---
        if (!zemindeMi) // Havadaysan
        {
            // The flag is raised on every airborne frame, so the landing sound plays once on the
            // first grounded frame after any time in the air, a jump or a fall.
            havadaydi = true; // Önceki frameden bağımsız havadayız
        }
        else // Zeminde miyiz?
        {
            if (havadaydi)
            {
                havadaydi = false;
                // Yere daha yeni indi -> Düşme sesi
                if (sfxAudioSource != null && dusmeSesi != null)
                    sfxAudioSource.PlayOneShot(dusmeSesi);
            }
        }

        // --- ADIM SESLERİ (YÜRÜME - KOŞMA) ---
        if (isMoving && zemindeMi)
        {
            // PlayOneShot oynayacağımız için (beklemeden üst üste bindirerek), 
            // hızı (high tempo) sadece Time.time üzerinden manuel kontrol edeceğiz.
            
            float beklenenAralik = isSprinting ? adimAraligiKosma : adimAraligiYurume;
            
            // Eğer süre geçtiyse, yenisini tetikle ve yeni zaman belirle!
            if (Time.time >= sonrakiAdimZamani)
            {
                AdimSesiCal();
                // The next step time is set only while moving on the ground, so the first step
                // after stopping plays at once. Example: walking at 0.5 s gives two steps per
                // second; sprinting at 0.3 s gives about 3.3.
                sonrakiAdimZamani = Time.time + beklenenAralik;
            }
        }
    }

    void FixedUpdate()
    {
        // Speed follows the shift key alone, not isSprinting, but with no input hareketVektoru is
        // zero anyway.
        float curAktifHiz = Input.GetKey(KeyCode.LeftShift) ? kosmaHizi : yurumeHizi;
        
        Vector3 hareketVektoru = (transform.right * hareketGirdisi.x + transform.forward * hareketGirdisi.y) * curAktifHiz;
        
        // Anlık hız ile olması gerekenin vektörel farkı
        Vector3 itki = hareketVektoru - rb.linearVelocity;
        itki.y = 0; // Yukarı aşağıya ivme verip sıçramasını engelle
        rb.AddForce(itki, ForceMode.VelocityChange);

        // Eğer havadaysa ve yukarı gitmiyorsa ekstra yer çekimi ekle
        if (!zemindeMi && rb.linearVelocity.y < 0)
        {
            // Extra gravity acts only while falling, so the way up keeps normal gravity and the
            // way down is faster. zemindeMi is the value from the last Update.
            rb.AddForce(Vector3.down * ekstraYercekimi, ForceMode.Acceleration);
        }
    }

    void AdimSesiCal()
    {
        // MetalHub veya ToprakHub hangi ses yürüyüşte dinmesi gerekiyorsa belirleme
        // oxygenManager.isInsideHub true ise Metaldeyiz (Astronot Fanus Ses Efekti)
        AudioClip calinacakSes = adimToprakSesi; // Varsayılan Dışarı (Toprak/Taş)
        
        // Inside the hub the metal step clip plays; otherwise and when no oxygen manager is found,
        // the soil clip plays.
        if (oxygenManager != null && oxygenManager.isInsideHub)
        {
            calinacakSes = adimMetalSesi; // Metalhub İçerisinde (Astronot Teneke sesi)
        }

        if (calinacakSes != null && adimAudioSource != null)
        {
            // Sprint steps are louder, 0.7 against 0.4 volume.
            adimAudioSource.PlayOneShot(calinacakSes, isSprinting ? 0.7f : 0.4f);
        }
    }
}

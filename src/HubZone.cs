using UnityEngine;

/// <summary>
/// This is the base entry trigger. It switches the fog target, the ambient sound and the player's
/// oxygen mode on entry and exit.
/// </summary>
public class HubZone : MonoBehaviour
{
    [Header("Sis Ayarları")]
    public float marsDisiYogunluk = 0.0025f; // Sahnedeki sizin ayarladığınız sis yoğunluğu
    public float hubIciYogunluk = 0.001f;    // Base içindeki berrak sis yoğunluğu
    public float gecisHizi = 2f;             // Sisin ne kadar sürede yok olacağı katsayısı

    [Header("Ses Ayarları")]
    public AudioSource hubAmbiyansSource;
    public AudioSource marsRuzgarSource;

    private float hedefYogunluk;

    void Start()
    {
        // Başlangıçta oyun sahnedeki mevcut sis ayarlarından devam etsin
        hedefYogunluk = RenderSettings.fogDensity;

        // Oyuna başlarken HUB ambiyansını kapat, Mars rüzgarını aç
        if (hubAmbiyansSource != null) hubAmbiyansSource.Stop();
        if (marsRuzgarSource != null) marsRuzgarSource.Play();
    }

    /// <summary>
    /// The fog approaches its target exponentially. Each frame closes deltaTime*gecisHizi of the
    /// gap, about 3% at 60 fps with a value of 2, so it eases in rather than landing exactly on the
    /// target.
    /// </summary>
    void Update()
    {
        // Sis yoğunluğunu saniyeler içinde yumuşakça geçişle değiştir
        RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, hedefYogunluk, Time.deltaTime * gecisHizi);
    }

    void OnTriggerEnter(Collider other)
    {
        // The Player-tagged collider must carry OxygenSliderManager itself, because GetComponent
        // looks only on that object.
        if (other.CompareTag("Player"))
        {
            // Enerji ve Oksijen sisteminin HUB moduna girdiğini bildir
            other.GetComponent<OxygenSliderManager>().EnterHub();

            // Sisi berrak moda al
            hedefYogunluk = hubIciYogunluk;

            // Sesleri değiştir: Mars rüzgarı kapanır, HUB uğultusu açılır
            if (marsRuzgarSource != null) marsRuzgarSource.Stop();
            if (hubAmbiyansSource != null) hubAmbiyansSource.Play();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Oyuncu dışarı çıkınca HUB tüketimini durdur, oksijen havuzunu aç
            other.GetComponent<OxygenSliderManager>().ExitHub();

            // Sisi Mars moduna geri al
            hedefYogunluk = marsDisiYogunluk;

            // Sesleri geri Mars ortamına döndür
            if (hubAmbiyansSource != null) hubAmbiyansSource.Stop();
            if (marsRuzgarSource != null) marsRuzgarSource.Play();
        }
    }
}

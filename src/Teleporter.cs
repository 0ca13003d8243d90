using UnityEngine;

public class Teleporter : MonoBehaviour
{
    [Header("Ayarlar")]
    public Transform teleportDestination;   // Gidilecek yer
    public GameObject interactObject;       // "[F] Gir" yazısı

    /// <summary>
    /// The player reference is stored when it enters the trigger and is used by Teleport;
    /// isPlayerNear guards that it has been set.
    /// </summary>
    private bool isPlayerNear;
    private Transform playerTransform;

    void Start()
    {
        // Oyun başlarken mesajı gizle
        if (interactObject != null) interactObject.SetActive(false);
    }

    void Update()
    {
        // No teleport while paused.
        if (Time.timeScale == 0f) return; // Oyun pause ise hareket etme!

        // Eğer oyuncu kutunun içindeyse VE F tuşuna basarsa
        if (isPlayerNear && Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("F tuşuna basıldı, ışınlanma tetikleniyor!"); // Konsol testi
            Teleport();
        }
    }

    // Oyuncu kutunun alanına (Trigger) girdiğinde
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Oyuncu kutuya girdi."); // Konsol testi
            isPlayerNear = true;
            playerTransform = other.transform;
            if (interactObject != null) interactObject.SetActive(true);
        }
    }

    // Oyuncu kutunun alanından çıktığında
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerNear = false;
            if (interactObject != null) interactObject.SetActive(false);
        }
    }

    private void Teleport()
    {
        // CharacterController'ı olan bir FPS izlenceli oyun ise otomatik ışınlanmaz 
        // Önce karakteri bul, CharacterController'ı kapat, Işınla, tekrar aç.

        CharacterController cc = playerTransform.GetComponent<CharacterController>();

        if (cc != null)
        {
            cc.enabled = false; // Geçici olarak kapat
        }

        playerTransform.position = teleportDestination.position;
        // The rotation is copied too, so the player faces the way the destination faces.
        playerTransform.rotation = teleportDestination.rotation;

        if (cc != null)
        {
            cc.enabled = true; // Tekrar aç
        }
        Debug.Log("Işınlanma başarıyla gerçekleşti!");
    }
}

/*
 * Opens the door by setting the animator bool isOpen when the player enters its trigger with at
 * least four keys counted in AnahtarManager.toplananAnahtar, and closes it on exit under the same
 * condition, playing a sound each time; every frame it also shows one key model per collected key.
 */
using UnityEngine;

public class KilitliKapi : MonoBehaviour
{
    private Animator animator;

    [Header("Görsel Anahtarlar")]
    public GameObject[] kapiAnahtarObjeleri;

    [Header("Sesler")]
    public AudioSource sesKaynagi;
    public AudioClip acilmaSesi;
    public AudioClip kapanmaSesi;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // With two keys collected, only the first two key objects are active.
        for (int i = 0; i < kapiAnahtarObjeleri.Length; i++)
        {
            if (kapiAnahtarObjeleri[i] != null)
            {
                kapiAnahtarObjeleri[i].SetActive(i < AnahtarManager.toplananAnahtar);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && AnahtarManager.toplananAnahtar >= 4)
        {
            animator.SetBool("isOpen", true);
            if (sesKaynagi != null && acilmaSesi != null)
            {
                sesKaynagi.PlayOneShot(acilmaSesi);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && AnahtarManager.toplananAnahtar >= 4)
        {
            animator.SetBool("isOpen", false);
            if (sesKaynagi != null && kapanmaSesi != null)
            {
                sesKaynagi.PlayOneShot(kapanmaSesi);
            }
        }
    }
}

/*
 * Each crate gives one key when the player presses F inside its trigger: it calls
 * AnahtarManager.AnahtarAlindi, plays a sound, records its kasaID in a static list and hides
 * itself, and OnEnable hides any crate whose ID is already recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kasa : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every crate and outlives any single instance; crates sharing a
    /// kasaID are all treated as collected once one is.
    /// </summary>
    public static List<string> toplananKasalar = new List<string>();
    public string kasaID;
    private bool oyuncuYakin;

    [Header("Ses")]
    public AudioSource sesKaynagi;
    public AudioClip anahtarSesi;

    void OnEnable()
    {
        if (toplananKasalar.Contains(kasaID))
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (oyuncuYakin && Input.GetKeyDown(KeyCode.F))
        {
            FindObjectOfType<AnahtarManager>().AnahtarAlindi();
            if (sesKaynagi != null && anahtarSesi != null)
            {
                sesKaynagi.PlayOneShot(anahtarSesi);
            }
            toplananKasalar.Add(kasaID);
            // A hidden crate gets no exit message, so the flag is cleared here.
            oyuncuYakin = false;
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakin = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakin = false;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;
using TMPro;

[System.Serializable]
public class OksijenSeviyeVerisi
{
    public int gerekenPatates;      
    public float hedefMaxOksijen;   // Bu seviye satın alındığında ulaşılacak maksimum oksijen miktarı
}

// 3D Dünyadaki Market Terminali ve Fiziksel Gösterge Paneli
public class OksijenMarket : MonoBehaviour
{
    [Header("Geliştirme Listesi (Elle Kontrol)")]
    public List<OksijenSeviyeVerisi> seviyeListesi = new List<OksijenSeviyeVerisi>();

    [Header("Arayüz")]
    public GameObject ucanYaziObjesi; 
    public TMP_Text bilgiYazisi;      

    [Header("Bağlantılar")]
    public OxygenSliderManager oxygenManager;       
    
    private bool oyuncuYakinda = false;
    private int mevcutSeviyeIndex = 0;
    private int sahipOlunanPatates = 0;
    private bool hataMesajiGosteriliyor = false; // "YETERSİZ" yazısı gösteriliyor mu denetimi

    void Start()
    {
        if (ucanYaziObjesi != null) ucanYaziObjesi.SetActive(false);
        
        // Inspector'a atamayı unutursak sistemi otomatik bulalım
        if (oxygenManager == null)
            oxygenManager = FindObjectOfType<OxygenSliderManager>();
        
        // Oyuncunun kaçıncı seviyede olduğunu oyun başında hafızadan oku
        mevcutSeviyeIndex = PlayerPrefs.GetInt("OksijenSeviyeIndex", 0);
    }

    void Update()
    {
        // Oyun duraklatıldıysa (Time.timeScale 0) market çalışmaz
        if (Time.timeScale == 0) return;

        if (oyuncuYakinda) // Trigger menziline girilmişse
        {
            // Hata mesajı gösterilirken [F] tuşuna basmaları işleme alma
            if (hataMesajiGosteriliyor) return;

            // Oyuncunun güncel patates sayısını çek (yoksa 0)
            sahipOlunanPatates = PlayerPrefs.GetInt("ToplamPatates", 0);

            if (mevcutSeviyeIndex < seviyeListesi.Count)
            {
                OksijenSeviyeVerisi hedefVeri = seviyeListesi[mevcutSeviyeIndex];
                
                // Panel metni her karede dinamik olarak oluşturuluyor
                bilgiYazisi.text = $"TANK SV.{mevcutSeviyeIndex + 2}\n" + 
                                   $"{sahipOlunanPatates} / {hedefVeri.gerekenPatates} PATATES\n" +
                                   "[F] GELİŞTİR";

                if (Input.GetKeyDown(KeyCode.F))
                {
                    if (sahipOlunanPatates >= hedefVeri.gerekenPatates)
                    {
                        SatinAl(hedefVeri);
                    }
                    else
                    {
                        // Oyuncuya kaynağın yetmediğini göster
                        StartCoroutine(HataMesajiGoster());
                    }
                }
            }
            else
            {
                // Once the index passes the list end, the terminal only shows the max-level text.
                bilgiYazisi.text = "MAKSİMUM SEVİYE\nTANK KAPASİTESİ FULL";
            }
        }
    }

    // "Yetersiz Kaynak" Mesajı
    System.Collections.IEnumerator HataMesajiGoster()
    {
        hataMesajiGosteriliyor = true;
        bilgiYazisi.text = "<color=red>YETERSİZ KAYNAK!</color>";
        yield return new WaitForSeconds(2.0f);
        hataMesajiGosteriliyor = false;
        
        // Bir sonraki karede Update panel metnini yeniden yazar.
    }

    private void SatinAl(OksijenSeviyeVerisi verisi)
    {
        // Never negative, because SatinAl is only called when the balance covers the cost.
        int yeniBakiye = sahipOlunanPatates - verisi.gerekenPatates;
        
        // Satın alma başarılıysa patatesleri bakiyeden düş
        PlayerPrefs.SetInt("ToplamPatates", yeniBakiye);

        // Yeni seviye indexini hafızaya kaydet
        mevcutSeviyeIndex++;
        PlayerPrefs.SetInt("OksijenSeviyeIndex", mevcutSeviyeIndex);
        PlayerPrefs.Save(); // Çöküşlerde veya ani çıkışlarda satın alma kaybolmasın diye

        // Oksijen kapasitesini yeni seviyeye ayarla
        if (oxygenManager != null)
        {
            oxygenManager.KapasiteBelirle(verisi.hedefMaxOksijen);
        }

        // Tutorial'a market seviyesinin alındığını bildir
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.OnMarketLvlAlindi();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakinda = true;
            if (ucanYaziObjesi != null) ucanYaziObjesi.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            oyuncuYakinda = false;
            if (ucanYaziObjesi != null) ucanYaziObjesi.SetActive(false);
        }
    }

    // Yeni oyun başlatıldığında market seviyesini sıfırlama methodu
    public void MarketSifirla()
    {
        // Only the in-memory index is reset; the stored key is cleared by the new-game DeleteAll.
        mevcutSeviyeIndex = 0;
    }
}

/*
 * Collects the player's position and rotation, FanusManager slider values and growth timers, key
 * and safe progress, health, hunger, oxygen and two PlayerPrefs counters into one SaveData object.
 * The object is stored as a single JSON string in PlayerPrefs. ApplyData later writes those values
 * back into the live scene. Both methods search the scene for their targets when called, so any
 * missing object is skipped. SurvivalManager.Start reads isLoading to decide whether to skip its
 * own start-up values.
 */
using UnityEngine;
using System;

// --- JSON VERİ YAPISI (Tüm sistemlerin durumu) ---
[Serializable]
public class SaveData
{
    // Oyuncunun Konum/Rotalaması
    public float[] playerPos;
    /// <summary>
    /// Holds the raw quaternion components x, y, z, w rather than Euler angles, so ApplyData
    /// rebuilds the rotation with the Quaternion constructor.
    /// </summary>
    public float[] playerRot;

    // Fanus Mekanikleri
    public float fIsik, fSu, fKarbo, fSiddet, fSicaklik;
    public float fGecen, fToplam, fMax;
    public bool fAktif;

    // Kasa ve Kilit Anahtarı Knowledge
    public int anahtar;
    /// <summary>
    /// Each entry is a kasaID. ApplyData hides every scene safe whose ID is listed here.
    /// </summary>
    public System.Collections.Generic.List<string> kasalar;

    // --- SURVIVAL SİSTEMİ ---
    public float can;
    public float aclik;
    public float oksijenCur, oksijenM;
    
    // Oksijen Yükseltme
    public int oksijenIndex;
    
    // Yemek
    public int patates;
}

public static class SaveManager
{
    private const string SaveKey = "MarsMission_Save";

    /// <summary>
    /// SurvivalManager.Start returns early while this is true, so it does not overwrite the health
    /// and hunger that ApplyData assigns.
    /// </summary>
    public static bool isLoading = false;
    public static bool SaveExists() => PlayerPrefs.HasKey(SaveKey);

    // --- KAYDET ---
    public static void SaveGame()
    {
        SaveData data = new SaveData();

        // 1. Oyuncu Konumu
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        // If no Player-tagged object exists, playerPos stays null, and ApplyData checks for that
        // before moving anyone.
        if (p) {
            data.playerPos = new float[] { p.transform.position.x, p.transform.position.y, p.transform.position.z };
            data.playerRot = new float[] { p.transform.rotation.x, p.transform.rotation.y, p.transform.rotation.z, p.transform.rotation.w };
        }

        // 2. Fanus Stats (Chrono Data)
        FanusManager fm = UnityEngine.Object.FindObjectOfType<FanusManager>();
        if (fm) {
            data.fIsik = fm.isikSlider.value;
            data.fSu = fm.suSlider.value;
            data.fKarbo = fm.karboSlider.value;
            data.fSiddet = fm.siddetSlider.value;
            data.fSicaklik = fm.sicaklikSlider.value;
            data.fGecen = fm.gecenZaman;
            data.fToplam = fm.toplamSureSaniye;
            data.fMax = fm.maxPatates;
            data.fAktif = fm.buyumeAktif;
        }

        // 3. Anahtar ve Kasalar
        data.anahtar = AnahtarManager.toplananAnahtar;
        data.kasalar = new System.Collections.Generic.List<string>(Kasa.toplananKasalar);

        // 4. SURVIVAL MANAGER (Health, Hunger, Oxygen)
        SurvivalManager sm = UnityEngine.Object.FindObjectOfType<SurvivalManager>();
        if (sm)
        {
            data.can = sm.guncelCan;
            data.aclik = sm.guncelAclik;
        }

        OxygenSliderManager osm = UnityEngine.Object.FindObjectOfType<OxygenSliderManager>();
        if (osm)
        {
            data.oksijenCur = osm.currentOxygen;
            data.oksijenM = osm.maxOxygen;
        }

        // 5. Yükseltmeler 
        data.oksijenIndex = PlayerPrefs.GetInt("OksijenSeviyeIndex", 0);
        
        // 6. Yemek
        data.patates = PlayerPrefs.GetInt("ToplamPatates", 0);

        // Kaydet
        string json = JsonUtility.ToJson(data);
        // The whole state lives in this one string. PlayerPrefs.Save writes it to storage right
        // away instead of waiting for the application to quit.
        PlayerPrefs.SetString(SaveKey, json);
        PlayerPrefs.Save();
    }

    // --- YÜKLE ---
    public static void ApplyData()
    {
        // Expects a save under SaveKey; SaveExists reports whether one is present.
        SaveData data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(SaveKey));

        // 1. Konum (Önce O!)
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        if (p && data.playerPos != null) {
            p.transform.position = new Vector3(data.playerPos[0], data.playerPos[1], data.playerPos[2]);
            p.transform.rotation = new Quaternion(data.playerRot[0], data.playerRot[1], data.playerRot[2], data.playerRot[3]);
        }

        // 2. Fanus
        FanusManager fm = UnityEngine.Object.FindObjectOfType<FanusManager>();
        if (fm) {
            fm.isikSlider.value = data.fIsik;
            fm.suSlider.value = data.fSu;
            fm.karboSlider.value = data.fKarbo;
            fm.siddetSlider.value = data.fSiddet;
            fm.sicaklikSlider.value = data.fSicaklik;
            fm.SetBuyumeState(data.fGecen, data.fToplam, data.fMax, data.fAktif);
        }

        // 3. Anahtarlar
        AnahtarManager.toplananAnahtar = data.anahtar;
        Kasa.toplananKasalar = new System.Collections.Generic.List<string>(data.kasalar);

        // Kasa objelerini kontrol et
        Kasa[] kasalar = Resources.FindObjectsOfTypeAll<Kasa>();
        foreach (var k in kasalar) {
            // FindObjectsOfTypeAll also returns inactive objects and project assets. The
            // scene.name check keeps only instances that belong to a loaded scene, so prefab
            // assets are never deactivated.
            if (k.gameObject.scene.name != null && Kasa.toplananKasalar.Contains(k.kasaID)) {
                k.gameObject.SetActive(false);
            }
        }

        // 4. SURVIVAL (Önce Oksijen -> Sonra Can/Açlık)
        OxygenSliderManager osm = UnityEngine.Object.FindObjectOfType<OxygenSliderManager>();
        if (osm)
        {
            // currentOxygen is assigned after KapasiteBelirle, so the saved amount is what
            // remains, whatever the capacity call does to it.
            osm.KapasiteBelirle(data.oksijenM);
            osm.currentOxygen = data.oksijenCur;
        }

        SurvivalManager sm = UnityEngine.Object.FindObjectOfType<SurvivalManager>();
        if (sm)
        {
            sm.guncelCan = data.can;
            sm.guncelAclik = data.aclik;
            // Start skipped slider setup during loading, so slider ranges and values are set here
            // from the numbers just loaded.
            sm.UIInitialize(); // UI Barlarını yüklemeden sonra güncelle!
        }

        // 5. Yükseltmeler ve PlayerPrefs Sync
        PlayerPrefs.SetInt("ToplamPatates", data.patates);
        // Written back so any code reading ToplamPatates or OksijenSeviyeIndex from PlayerPrefs
        // sees the loaded values.
        PlayerPrefs.SetInt("OksijenSeviyeIndex", data.oksijenIndex);
    }
}

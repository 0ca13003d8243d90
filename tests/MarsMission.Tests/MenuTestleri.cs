/*
 * These xUnit tests exercise the game's main menu, settings, pause menu and save flow. Each test
 * starts a fresh run with Oyun.Baslat, drives the scene with typed command scripts through
 * Oyun.Komut (click, set, press, hold, look, goto, wait), then reads objects, components and texts
 * back. It also checks engine globals such as Application.targetFrameRate, AudioListener.volume,
 * Cursor.lockState and Time.timeScale. Persistence is tested by writing PlayerPrefs or a save and
 * then calling Oyun.YenidenBaslat, which saves PlayerPrefs and restarts in the same folder. State
 * built up by earlier commands in a test carries into later ones, so the order of steps matters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTestleri
{
    [Fact]
    public void AcilisMenuyuVeKayitliAyarlariGosterir()
    {
        // Baslat deletes the PlayerPrefs file, so these are first-run defaults: the menu is shown,
        // the player and oxygen canvas are off, the menu camera is main, the cursor is free, fog
        // is 0.0025 and the frame cap is 60.
        Oyun.Baslat();
        Assert.True(Oyun.Bul("AnaMenu").activeInHierarchy);
        Assert.False(Oyun.Bul("Oyuncu").activeSelf);
        Assert.False(Oyun.Bul("OksijenCanvas").activeSelf);
        Assert.Equal("MenuKamera", Camera.main.name);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0.0025f, RenderSettings.fogDensity);
        Assert.Equal(60, Application.targetFrameRate);

        // These values must be read at startup after YenidenBaslat. An FpsAyari of 0 leads to a 30
        // cap, and a TutorialOynat of 0 leaves the toggle off.
        PlayerPrefs.SetFloat("OyunSesSeviyesi", 0.3f);
        PlayerPrefs.SetFloat("PlayerFOV", 95f);
        PlayerPrefs.SetFloat("MouseHassasiyeti", 7.5f);
        PlayerPrefs.SetInt("FpsAyari", 0);
        PlayerPrefs.SetInt("TutorialOynat", 0);
        Oyun.YenidenBaslat();
        Oyun.Komut("click Ayarlar");
        Assert.Equal(0.3f, Oyun.Bul<Slider>("MenuSes").value);
        // The volume label shows a percentage: 0.3 × 100 = 30, giving "% 30".
        Assert.Equal("% 30", Oyun.Yazi("MenuSesYazi"));
        Assert.Equal("95", Oyun.Yazi("MenuFovYazi"));
        Assert.Equal(95f, Oyun.Bul<Camera>("OyuncuKamera").fieldOfView);
        // The sensitivity label keeps one decimal, so 7.5 shows as "7.5" and, further down, 4
        // shows as "4.0".
        Assert.Equal("7.5", Oyun.Yazi("MenuHassasiyetYazi"));
        Assert.Equal(0, Oyun.Bul<TMP_Dropdown>("MenuFps").value);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(Oyun.Bul<Toggle>("EgitimToggle").isOn);
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void AyarlarHemenUygulanirVeYeniCalismadaKalir()
    {
        Oyun.Baslat();
        // Each line is a separate command, and each set takes effect at once, before the panel is
        // closed.
        Oyun.Komut("click Ayarlar\nset MenuSes 0.75\nset MenuFov 85.4\nset MenuHassasiyet 4\nset MenuFps 120\nset EgitimToggle off");
        Assert.Equal(0.75f, AudioListener.volume);
        Assert.Equal(85.4f, Oyun.Bul<Camera>("OyuncuKamera").fieldOfView);
        // The camera keeps 85.4 while the label rounds to a whole number, "85".
        Assert.Equal("85", Oyun.Yazi("MenuFovYazi"));
        Assert.Equal("4.0", Oyun.Yazi("MenuHassasiyetYazi"));
        Assert.Equal(120, Application.targetFrameRate);
        Oyun.Komut("click AyarlarKapat");
        Assert.True(Oyun.Bul("AnaMenu").activeSelf);
        Assert.False(Oyun.Bul("AyarlarPaneli").activeSelf);

        // The sensitivity turns the body: 4 x 10 = 40 degrees.
        Oyun.Komut("click YeniOyun\nlook 10 0");
        Assert.Equal(40f, Oyun.Bul("Oyuncu").transform.rotation.eulerAngles.y, 2);

        // After the restart, every value comes back from PlayerPrefs, and the FOV slider holds
        // exactly 85.4.
        Oyun.YenidenBaslat();
        Assert.Equal(0.75f, AudioListener.volume);
        Assert.Equal("% 75", Oyun.Yazi("MenuSesYazi"));
        Assert.Equal(85.4f, Oyun.Bul<Slider>("MenuFov").value);
        Assert.Equal(120, Application.targetFrameRate);
        Assert.False(Oyun.Bul<Toggle>("EgitimToggle").isOn);
    }

    [Fact]
    public void FpsSecenekleriKareSiniriniBelirler()
    {
        Oyun.Baslat();
        Oyun.Komut("click Ayarlar");
        // Each option text maps to a frame cap; "Sınırsız" gives -1, which Unity treats as no
        // explicit cap.
        foreach ((string secenek, int sinir) in new[] { ("30", 30), ("Sınırsız", -1), ("120", 120), ("60", 60) })
        {
            Oyun.Komut("set MenuFps " + secenek);
            Assert.Equal(sinir, Application.targetFrameRate);
        }

        // An index outside 0-3 keeps the last cap.
        Object.FindObjectOfType<MarsMenuManager>().FPSAyarla(7);
        Assert.Equal(60, Application.targetFrameRate);
        // The out-of-range index is still stored as given, even though the cap is left unchanged.
        Assert.Equal(7, PlayerPrefs.GetInt("FpsAyari"));
    }

    [Fact]
    public void GorusAcisiYazisiSinirlardaMinimumVeMaksimumDer()
    {
        Oyun.Baslat();
        Oyun.Komut("click Ayarlar");
        // These cases bracket both ends: 60.4 and 109.6 give the words, while 61 and 109.4 give
        // rounded numbers.
        foreach ((string deger, string yazi) in new[] { ("60.4", "MİNİMUM"), ("61", "61"), ("109.4", "109"), ("109.6", "MAKSİMUM") })
        {
            Oyun.Komut("set MenuFov " + deger);
            Assert.Equal(yazi, Oyun.Yazi("MenuFovYazi"));
        }
    }

    [Fact]
    public void YeniOyunIlerlemeyiSilerAyarlariKorur()
    {
        Oyun.Baslat();
        Oyun.Komut("click Ayarlar\nset MenuFov 90\nset MenuHassasiyet 3\nclick AyarlarKapat");
        // The settings are changed before the game starts, so the later checks show whether New
        // Game keeps them.
        Oyun.YeniOyun();
        // Potatoes are set directly so that the reset to 0 can be seen.
        PlayerPrefs.SetInt("ToplamPatates", 5);
        // This builds progress to be wiped: Kasa1 is collected, the Market is used, and growth is
        // started at the Terminal.
        Oyun.Komut("goto Kasa1\npress F\ngoto Market\npress F\nwait 20\ngoto Terminal\npress F\nset Sicaklik 20\nset Siddet 50\nset Su 2\nset Karbo 2\nclick Onayla\npress F");
        // Health is lowered directly so that the reset to 100 is visible.
        Oyun.Bul<SurvivalManager>("Hayatta").guncelCan = 50f;
        Oyun.Komut("press Escape\nclick KaydetVeCik");
        Assert.True(SaveManager.SaveExists());

        Oyun.Komut("click YeniOyun\nwait 0.1");
        // New Game deletes the save and progress but keeps FOV and sensitivity; TutorialOynat is 0
        // because YeniOyun switched the toggle off.
        Assert.False(SaveManager.SaveExists());
        Assert.Equal(0, PlayerPrefs.GetInt("ToplamPatates"));
        Assert.Equal(90f, PlayerPrefs.GetFloat("PlayerFOV"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("MouseHassasiyeti"));
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialOynat"));
        Assert.Equal(0, AnahtarManager.toplananAnahtar);
        Assert.True(Oyun.Bul("Kasa1").activeSelf);
        Assert.False(Oyun.Bul<FanusManager>("Fanus").buyumeAktif);
        Assert.Equal("DÜŞÜK SICAKLIK", Oyun.Yazi("Durum"));
        Assert.Equal("Can 100/100", Oyun.Yazi("CanYazi"));
        OxygenSliderManager osm = Oyun.Bul<OxygenSliderManager>("Oyuncu");
        // Oxygen is back to 45 and the market text starts again at TANK SV.2.
        Assert.Equal(45f, osm.maxOxygen);
        Assert.Equal(45f, osm.currentOxygen);
        Oyun.Komut("goto Market");
        Assert.StartsWith("TANK SV.2", Oyun.Yazi("MarketYazi"));
        // Positions are compared as strings, so only the printed digits must match.
        Assert.Equal(new Vector3(20f, 1f, 0f).ToString(), Oyun.Bul("Oyuncu").transform.position.ToString());
        // A second New Game started away from spawn must put the player back at (0, 1, 0).
        Oyun.Komut("goto YeniOyunSpawn\npress Escape\nclick KaydetVeCik\nclick YeniOyun");
        Assert.Equal(Vector3.zero.ToString(), (Oyun.Bul("Oyuncu").transform.position - new Vector3(0f, 1f, 0f)).ToString());
        // A New Game turns the oxygen canvas on and locks the cursor.
        Assert.True(Oyun.Bul("OksijenCanvas").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void DevamKaydiYeniCalismadaGeriYukler()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        PlayerPrefs.SetInt("ToplamPatates", 4);
        // The saved state includes a Market purchase, Kasa2, dome growth, a 30-unit turn and a
        // 1-second strafe.
        Oyun.Komut("goto Market\npress F\ngoto Kasa2\npress F\ngoto Terminal\npress F\nset Sicaklik 22\nset Siddet 80\nset Su 3\nset Karbo 3\nclick Onayla\npress F\nlook 30 0\nhold D 1");
        Oyun.Bul<SurvivalManager>("Hayatta").guncelAclik = 7f;
        Oyun.Komut("press Escape\nclick KaydetVeCik");
        FanusManager fm = Oyun.Bul<FanusManager>("Fanus");
        // These values are captured right after saving, so the load can be compared against them.
        float gecen = fm.gecenZaman, toplam = fm.toplamSureSaniye;
        Transform oyuncu = Oyun.Bul("Oyuncu").transform;
        string konum = oyuncu.position.ToString();
        float yon = oyuncu.rotation.eulerAngles.y;
        float oksijen = Oyun.Bul<OxygenSliderManager>("Oyuncu").currentOxygen;

        Oyun.YenidenBaslat();
        // Links left empty in the scene are found on a load as on a new game.
        SurvivalManager sm = Oyun.Bul<SurvivalManager>("Hayatta");
        sm.playerController = null;
        sm.oxygenManager = null;
        // After Continue finishes, the loading flag must be cleared again.
        Oyun.Komut("click Devam\nwait 0.1");
        Assert.False(SaveManager.isLoading);
        Assert.Equal(konum, Oyun.Bul("Oyuncu").transform.position.ToString());
        Assert.Equal(yon, Oyun.Bul("Oyuncu").transform.rotation.eulerAngles.y, 2);
        // Only Kasa2 was collected, so the key count is 1, Kasa2 stays hidden and Kasa1 remains.
        Assert.Equal(1, AnahtarManager.toplananAnahtar);
        Assert.False(Oyun.Bul("Kasa2").activeSelf);
        Assert.True(Oyun.Bul("Kasa1").activeSelf);
        fm = Oyun.Bul<FanusManager>("Fanus");
        Assert.True(fm.buyumeAktif);
        Assert.Equal(toplam, fm.toplamSureSaniye);
        // The small windows allow for time that passes during "wait 0.1" after loading.
        Assert.InRange(fm.gecenZaman, gecen, gecen + 0.2f);
        // While growth runs, the confirm button stays disabled.
        Assert.False(fm.onaylaButonu.interactable);
        OxygenSliderManager osm = Oyun.Bul<OxygenSliderManager>("Oyuncu");
        // The Market purchase raised max oxygen from 45 to 60, and it is restored along with the
        // TANK SV.3 text and 3 potatoes.
        Assert.Equal(60f, osm.maxOxygen);
        Assert.InRange(osm.currentOxygen, oksijen - 0.2f, oksijen);
        Assert.Equal("Açlık 7/10", Oyun.Yazi("YemekYazi"));
        Assert.Equal(3, PlayerPrefs.GetInt("ToplamPatates"));
        Oyun.Komut("goto Market");
        Assert.StartsWith("TANK SV.3", Oyun.Yazi("MarketYazi"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Holding W for 10.1 seconds of play lowers hunger from 7 to 6.
        Oyun.Komut("hold W 10.1");
        Assert.Equal("Açlık 6/10", Oyun.Yazi("YemekYazi"));
        // With oxygen at 0 for 1.01 seconds, health reads 80, which also shows that the cleared
        // links were found again.
        osm.currentOxygen = 0f;
        Oyun.Komut("wait 1.01");
        Assert.Equal(80f, sm.guncelCan);
    }

    [Fact]
    public void DevamAyniCalismadaKaydaDonerKayitYoksaBirSeyYapmaz()
    {
        Oyun.Baslat();
        // The first run has no save, so Continue leaves the menu up and the player off.
        Oyun.Komut("click Devam\nwait 0.1");
        Assert.True(Oyun.Bul("AnaMenu").activeSelf);
        Assert.False(Oyun.Bul("Oyuncu").activeSelf);

        Oyun.YeniOyun();
        // "wait 2" lets growth advance and "hold S 1" moves the player before saving.
        Oyun.Komut("goto Terminal\npress F\nset Sicaklik 22\nset Siddet 100\nset Su 5\nset Karbo 5\nclick Onayla\nwait 2\npress F\nhold S 1\npress Escape\nclick KaydetVeCik");
        FanusManager fm = Oyun.Bul<FanusManager>("Fanus");
        float gecen = fm.gecenZaman;
        string konum = Oyun.Bul("Oyuncu").transform.position.ToString();

        // The dome grows on while the menu shows; Continue takes it back to the save.
        Oyun.Komut("wait 5");
        Assert.True(fm.gecenZaman > gecen + 4f);
        Oyun.Komut("click Devam");
        Assert.InRange(fm.gecenZaman, gecen, gecen + 0.1f);
        Assert.True(fm.buyumeAktif);
        // Continue in the same run also restores the saved position.
        Assert.Equal(konum, Oyun.Bul("Oyuncu").transform.position.ToString());
        Assert.False(Oyun.Bul("AnaMenu").activeSelf);
    }

    [Fact]
    public void CikisOyunuBitirir()
    {
        Oyun.Baslat();
        // Quit asks the host to exit and leaves a PlayerPrefs file on disk.
        Oyun.Komut("click Cikis");
        Assert.True(Host.QuitRequested);
        Assert.True(System.IO.File.Exists(PlayerPrefs.FileName));
    }

    [Fact]
    public void DuraklatmaZamaniDurdururVeTerminalAcikkenReddedilir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // Escape opens pause, stops time and frees the cursor.
        Oyun.Komut("press Escape");
        Assert.True(Oyun.Bul("PauseMenu").activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // With timeScale at 0, walking and looking do nothing, yet the pause settings still apply
        // at once.
        Oyun.Komut("set PauseSes 0.4\nset PauseFov 100\nset PauseHassasiyet 5\nset PauseFps 30\nhold W 1\nlook 10 0");
        Assert.Equal(new Vector3(0f, 1f, 0f).ToString(), Oyun.Bul("Oyuncu").transform.position.ToString());
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(100f, Camera.main.fieldOfView);
        Assert.Equal(5f, PlayerPrefs.GetFloat("MouseHassasiyeti"));
        Assert.Equal(30, Application.targetFrameRate);
        // P closes the pause menu, resumes time and relocks the cursor.
        Oyun.Komut("press P");
        Assert.False(Oyun.Bul("PauseMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // While the terminal is open, P does not pause; after it closes, canMove false also blocks
        // Escape.
        Oyun.Komut("goto Terminal\npress F\npress P");
        Assert.False(Oyun.Bul("PauseMenu").activeSelf);
        Oyun.Komut("press F");
        Oyun.Bul<PlayerController>("Oyuncu").canMove = false;
        Oyun.Komut("press Escape");
        Assert.False(Oyun.Bul("PauseMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void KaydetVeCikMenuyeZamanAkarkenDoner()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // Save and quit returns to the menu with time running, the cursor free and the menu camera
        // active.
        Oyun.Komut("hold W 1\npress Escape\nclick KaydetVeCik");
        Assert.True(SaveManager.SaveExists());
        Assert.True(Oyun.Bul("AnaMenu").activeSelf);
        Assert.False(Oyun.Bul("Oyuncu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal("MenuKamera", Camera.main.name);
    }
}

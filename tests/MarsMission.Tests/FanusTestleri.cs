/*
 * Tests the dome's growing cycle run by FanusManager. The cycle is driven from the terminal's
 * sliders and buttons, with their 3D copies, the status text and the growth-time curves for
 * wavelength, temperature and intensity. Harvest, restoring a saved cycle, plant stages and the
 * dome lights are also checked. Terminal starts a new game and opens the terminal. Sure resets the
 * manager and starts one cycle with fixed stocks and the speed toggle off, returning the computed
 * total time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FanusTestleri
{
    private static FanusManager Fanus => Oyun.Bul<FanusManager>("Fanus");

    private static void Terminal()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Oyun.Komut("goto Terminal\npress F");
    }

    // Starts a cycle with the speed toggle off and gives its growth time.
    private static float Sure(string isik, string siddet, string sicaklik)
    {
        // StopAllCoroutines and SistemiSifirla cancel the previous cycle first; otherwise its
        // running growth would leave Onayla locked and the click would start nothing.
        Fanus.StopAllCoroutines();
        Fanus.SistemiSifirla();
        // Water and carbon at 6 pass the minimums, and with HizDinamik off they don't scale the
        // time, so only the three curves set it.
        Oyun.Komut($"set HizDinamik off\nset Isik {isik}\nset Siddet {siddet}\nset Sicaklik {sicaklik}\nset Su 6\nset Karbo 6\nclick Onayla");
        Assert.True(Fanus.buyumeAktif);
        return Fanus.toplamSureSaniye;
    }

    [Fact]
    public void TerminalFIleAcilirKapanir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Oyun.Komut("goto Terminal");
        Assert.True(Oyun.Bul("TerminalYazi").activeSelf);
        PlayerController pc = Oyun.Bul<PlayerController>("Oyuncu");
        Oyun.Komut("press F");
        Assert.True(Oyun.Bul("TerminalCanvas").activeSelf);
        Assert.False(Oyun.Bul("TerminalYazi").activeSelf);
        // Opening the terminal disables PlayerController and frees the cursor; closing it reverses
        // both.
        Assert.False(pc.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Oyun.Komut("press F");
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        Assert.True(Oyun.Bul("TerminalYazi").activeSelf);
        Assert.True(pc.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Escape closes it as well.
        Oyun.Komut("press F\npress Escape");
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        // Walked up to, it stays open: the body slides to a stop on the ground.
        Oyun.Komut("hold S 0.4\nhold W 0.2\npress F\nwait 2");
        float z = Oyun.Bul("Oyuncu").transform.position.z;
        Oyun.Komut("wait 1");
        Assert.Equal(z, Oyun.Bul("Oyuncu").transform.position.z);
        Assert.True(Oyun.Bul("TerminalCanvas").activeSelf);
        // Moving out of range closes the terminal, hides the prompt and gives control back.
        Oyun.Komut("goto Kasa1");
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        Assert.False(Oyun.Bul("TerminalYazi").activeSelf);
        Assert.True(pc.enabled);
    }

    [Fact]
    public void AyarlarVeDurumIkiEkrandaGorunur()
    {
        Terminal();
        Oyun.Komut("set Isik 650\nset Siddet 40\nset Su 2.5\nset Karbo 7.25\nset Sicaklik 21.5");
        foreach ((string ad, string yazi) in new[] { ("IsikYazi", "650 nm"), ("SiddetYazi", "% 40"), ("SuYazi", "2.5 L"), ("KarboYazi", "7.2 mol"), ("SicaklikYazi", "21.5 °C"), ("Durum", "SİSTEM HAZIR") })
        {
            // Each reading must match on the flat screen and its 3D copy; carbon 7.25 shows as 7.2
            // mol.
            Assert.Equal(yazi, Oyun.Yazi(ad));
            Assert.Equal(yazi, Oyun.Yazi(ad + "3D"));
        }
        // The 3D slider keeps the exact 7.25 that the text shows as 7.2.
        Assert.Equal(7.25f, Oyun.Bul<Slider>("Karbo3D").value);

        foreach ((string komut, string durum) in new[] { ("set Sicaklik 8", "DÜŞÜK SICAKLIK"), ("set Sicaklik 35", "YÜKSEK SICAKLIK"), ("set Siddet 14", "YÜKSEK SICAKLIK"), ("set Sicaklik 34.9", "DÜŞÜK IŞIK ŞİDDETİ"), ("set Siddet 15", "SİSTEM HAZIR") })
        {
            // The steps keep the earlier values. At 14 % intensity and 35 °C the heat is still
            // reported, so heat is checked before intensity. At 34.9 °C the low intensity shows.
            // 15 % passes, making 35 °C and 14 % the first failing values.
            Oyun.Komut(komut);
            Assert.Equal(durum, Oyun.Yazi("Durum"));
            Assert.Equal(durum, Oyun.Yazi("Durum3D"));
        }
    }

    [Fact]
    public void BuyumeBitinceHasatAcilir()
    {
        Terminal();
        // 780 nm, 100 %, 22 °C: one day of 60 s; 4.5 L and 7 mol: 4 potatoes; the toggle: 60 x 7 / 10 = 42 s.
        Oyun.Komut("set Isik 780\nset Siddet 100\nset Sicaklik 22\nset Su 4.5\nset Karbo 7\nclick Onayla");
        // With the toggle on, the larger stock of 7 scales the 60 s day to 42 s. While growing,
        // Onayla, the sliders and Hasat are all disabled.
        Assert.True(Fanus.buyumeAktif);
        Assert.Equal(42f, Fanus.toplamSureSaniye, 3);
        Assert.False(Oyun.Bul<Button>("Onayla").interactable);
        Assert.False(Oyun.Bul<Slider>("Su").interactable);
        Assert.False(Oyun.Bul<Button>("Hasat").interactable);

        // At 21 s of 42 the status reads 50 % on both screens. The fourth plant is at stage 2, and
        // the fifth stays at stage 0 because only four were planted.
        Oyun.Komut("wait 21");
        Assert.Equal("% 50", Oyun.Yazi("Durum"));
        Assert.Equal("% 50", Oyun.Yazi("Durum3D"));
        Assert.Equal(0.5f, Oyun.Bul<Slider>("Ilerleme3D").value, 1);
        Assert.True(Oyun.Bul("Bitki4Evre2").activeSelf);
        Assert.True(Oyun.Bul("Bitki5Evre0").activeSelf);

        // At 42.1 s growth is over: four potato models show and the fifth stays hidden, matching
        // the count of 4.
        Oyun.Komut("wait 21.1");
        Assert.False(Fanus.buyumeAktif);
        Assert.True(Oyun.Bul<Button>("Hasat").interactable);
        Assert.Equal("%100 - HASAT İÇİN HAZIR", Oyun.Yazi("Durum"));
        Assert.Equal("%100 - HASAT İÇİN HAZIR", Oyun.Yazi("Durum3D"));
        Assert.Equal(1f, Oyun.Bul<Slider>("Ilerleme").value);
        Assert.True(Oyun.Bul("Bitki1Evre4").activeSelf);
        Assert.True(Oyun.Bul("PatatesModeli4").activeSelf);
        Assert.False(Oyun.Bul("PatatesModeli5").activeSelf);
    }

    [Fact]
    public void YetersizIsiIsikVeKaynaklaBaslamaz()
    {
        Terminal();
        foreach (string ayar in new[] { "set Sicaklik 8\nset Siddet 50\nset Su 5\nset Karbo 5", "set Sicaklik 35", "set Sicaklik 20\nset Siddet 14",
            "set Siddet 50\nset Su 0.9", "set Su 5\nset Karbo 0.5" })
        {
            // The settings pile up in order: too cold, too hot, too little intensity, water 0.9
            // and carbon 0.5 each block the start. Carbon 1 with water 5 then starts growth, so 1
            // is accepted.
            Oyun.Komut(ayar + "\nclick Onayla");
            Assert.False(Fanus.buyumeAktif);
        }
        Oyun.Komut("set Karbo 1\nclick Onayla");
        Assert.True(Fanus.buyumeAktif);
    }

    [Fact]
    public void HasatPatatesleriEnvantereEkler()
    {
        Terminal();
        // The larger stock of 3 gives 60 × 3 / 10 = 18 s, so the wait ends right at the finish.
        // Water 2 and carbon 3 yield 2 potatoes, after which the inputs reset to water 0 and light
        // 580.
        Oyun.Komut("set Isik 780\nset Siddet 100\nset Sicaklik 22\nset Su 2\nset Karbo 3\nclick Onayla\nwait 18\nclick Hasat");
        Assert.Equal(2, PlayerPrefs.GetInt("ToplamPatates"));
        Assert.Equal("2 Patates Envantere Eklendi!", Oyun.Yazi("HasatYazi"));
        Assert.Equal("2 Patates Envantere Eklendi!", Oyun.Yazi("HasatYazi3D"));
        Assert.True(Oyun.Bul("HasatBildirim3D").activeSelf);
        Assert.Equal(0f, Oyun.Bul<Slider>("Su").value);
        Assert.Equal(580f, Oyun.Bul<Slider>("Isik").value);
        Assert.True(Oyun.Bul<Button>("Onayla").interactable);
        Assert.False(Oyun.Bul<Button>("Hasat").interactable);
        Assert.False(Oyun.Bul("PatatesModeli1").activeSelf);
        Assert.True(Oyun.Bul("Bitki1Evre0").activeSelf);
        // The harvest notice lasts 3 s: it is on at 2.9 s and off at 3.1 s on both copies.
        Oyun.Komut("wait 2.9");
        Assert.True(Oyun.Bul("HasatBildirim").activeSelf);
        Oyun.Komut("wait 0.2");
        Assert.False(Oyun.Bul("HasatBildirim").activeSelf);
        Assert.False(Oyun.Bul("HasatBildirim3D").activeSelf);
    }

    [Fact]
    public void YarimKalanHasatPayinaGoreVerir()
    {
        Terminal();
        // Harvest is called directly at 21 s of 42, half way, and 7 and 7 at that point give 3
        // potatoes.
        Oyun.Komut("set Isik 780\nset Siddet 100\nset Sicaklik 22\nset Su 7\nset Karbo 7\nclick Onayla\nwait 21");
        Fanus.HasatEtButonu();
        Assert.Equal(3, PlayerPrefs.GetInt("ToplamPatates"));
    }

    [Fact]
    public void SureEgrileri()
    {
        Terminal();
        // Wavelength: 580 nm is the slowest (2.6 days), 200 nm away the fastest (1 day).
        Assert.Equal(156f, Sure("580", "100", "22"), 2);
        // The wavelength curve is linear between: 680 nm is halfway from 580 to 780, so 2.6 − 0.8
        // = 1.8 days, or 108 s.
        Assert.Equal(108f, Sure("680", "100", "22"), 2);
        Assert.Equal(60f, Sure("380", "100", "22"), 2);
        // Temperature: a triangle from 8 to 35 with its top at 22.
        Assert.Equal(120f, Sure("780", "100", "15"), 2);
        // 15 °C is 7 of the 14 degrees below the peak, and 28.5 °C is 6.5 of the 13 above it. Both
        // give a factor of 0.5 and a time of 120 s.
        Assert.Equal(120f, Sure("780", "100", "28.5"), 2);
        // Intensity: a square root from 15 to 80, then 1.
        Assert.Equal(60f / Mathf.Sqrt(16f / 65f), Sure("780", "31", "22"), 2);
        // 31 % is 16 into the 65-wide range, giving a factor of √(16/65) ≈ 0.496; 90 % is past 80,
        // giving a factor of 1.
        Assert.Equal(60f, Sure("780", "90", "22"), 2);
        // At 15 % the root is 0, yet the time comes out as 60000 s, the same as a factor of 0.001.
        Assert.Equal(60000f, Sure("780", "15", "22"), 0);

        // The speed toggle scales the time by the larger stock over the capacity.
        Fanus.StopAllCoroutines();
        Fanus.SistemiSifirla();
        // Water 2 and carbon 5: the larger stock is 5, so 60 × 5 / 10 = 30 s.
        Oyun.Komut("set HizDinamik on\nset Isik 780\nset Siddet 100\nset Sicaklik 22\nset Su 2\nset Karbo 5\nclick Onayla");
        Assert.Equal(30f, Fanus.toplamSureSaniye, 2);
    }

    [Fact]
    public void KayitliDongulerGeriYuklenir()
    {
        Terminal();
        // Running: resumes from the saved time.
        Fanus.SetBuyumeState(30f, 60f, 4f, true);
        // Restoring a running state starts growth at once and shows plant 4 at stage 2 for 30 of
        // 60 s.
        Assert.True(Fanus.buyumeAktif);
        Assert.True(Oyun.Bul("Bitki4Evre2").activeSelf);
        Oyun.Komut("wait 10");
        // 10 s later, 40 of 60 s is 67 %, past the 66 % threshold, so plant 1 reaches stage 3.
        Assert.Equal(40f, Fanus.gecenZaman, 0);
        Assert.Equal("% 67", Oyun.Yazi("Durum"));
        Assert.True(Oyun.Bul("Bitki1Evre3").activeSelf);

        // Finished: harvest ready, inputs locked.
        Fanus.SetBuyumeState(60f, 60f, 3f, true);
        // A saved time equal to the total finishes on the next update: Hasat is enabled and three
        // potato models show.
        Oyun.Komut("wait 0.1");
        Assert.False(Fanus.buyumeAktif);
        Assert.True(Oyun.Bul<Button>("Hasat").interactable);
        Assert.False(Oyun.Bul<Button>("Onayla").interactable);
        Assert.True(Oyun.Bul("PatatesModeli3").activeSelf);
        Assert.Equal("%100 - HASAT İÇİN HAZIR", Oyun.Yazi("Durum"));

        // Still: the progress shows and the inputs stay locked unless it is zero.
        Fanus.SetBuyumeState(20f, 60f, 3f, false);
        // 20 of 60 s not running still shows 33 % and keeps both buttons locked.
        Oyun.Komut("wait 0.1");
        Assert.Equal("% 33", Oyun.Yazi("Durum"));
        Assert.False(Oyun.Bul<Button>("Hasat").interactable);
        Assert.False(Oyun.Bul<Button>("Onayla").interactable);
        // A state with zero progress unlocks Onayla again.
        Fanus.SetBuyumeState(0f, 0f, 0f, false);
        Assert.True(Oyun.Bul<Button>("Onayla").interactable);
    }

    [Fact]
    public void BitkiEvreleriYuzdeyeGoreDegisir()
    {
        Oyun.Baslat();
        PlantVisualizer bitki = Oyun.Bul<PlantVisualizer>("Bitki1");
        foreach ((float yuzde, bool ekili, int evre) in new[] { (99f, false, 0), (32.9f, true, 1), (33f, true, 2), (65.9f, true, 2), (66f, true, 3), (99.9f, true, 3), (100f, true, 4) })
        {
            // The traced thresholds are as follows. Unplanted gives stage 0 whatever the
            // percentage. Below 33 gives 1, 33 up to 66 gives 2, 66 up to 100 gives 3, and 100
            // gives 4.
            bitki.YuzdeyeGoreGuncelle(yuzde, ekili);
            // Exactly one of the five stage objects may be active.
            for (int e = 0; e < 5; e++) Assert.Equal(e == evre, Oyun.Bul("Bitki1Evre" + e).activeSelf);
        }
    }

    [Fact]
    public void IsiklarVeSpektrumGradyaniIzler()
    {
        Terminal();
        // 700 nm samples the gradient at (700 − 380) / 400 = 0.8, and 30 % intensity gives a light
        // intensity of 0.6.
        Oyun.Komut("set Isik 700\nset Siddet 30");
        Gradient spektrum = Oyun.Bul<FanusIsikGorseli>("Fanus").spektrumRenkleri;
        foreach (string ad in new[] { "FanusIsik1", "FanusIsik2" })
        {
            Light isik = Oyun.Bul<Light>(ad);
            Assert.Equal(spektrum.Evaluate(0.8f), isik.color);
            Assert.Equal(0.6f, isik.intensity, 3);
        }

        // The spectrum bar is a 256 × 1 clamped texture from the same gradient, with pixel i taken
        // at i / 255.
        Texture2D doku = (Texture2D)Oyun.Bul<RawImage>("Spektrum").texture;
        Assert.Equal((256, 1), (doku.width, doku.height));
        Assert.Equal(TextureWrapMode.Clamp, doku.wrapMode);
        Assert.Equal(spektrum.Evaluate(0f), doku.GetPixel(0, 0));
        Assert.Equal(spektrum.Evaluate(1f), doku.GetPixel(255, 0));
        Assert.Equal(spektrum.Evaluate(128 / 255f), doku.GetPixel(128, 0));
    }
}

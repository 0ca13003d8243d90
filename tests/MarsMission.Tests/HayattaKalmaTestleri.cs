/*
 * Tests the survival systems through the host. These are walking, sprinting, jumping and looking;
 * oxygen draining outside the hub and refilling in it; and hunger draining while moving. Damage
 * from empty oxygen or hunger, fainting and rescue, eating potatoes from the inventory, and the
 * half-circle oxygen dial are also checked. Oyuncu, Hayatta and Oksijen look up the components
 * again on each use. Logs returned by Oyun.Komut are searched, or counted with Oyun.Say, to check
 * which sounds played.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HayattaKalmaTestleri
{
    private static Transform Oyuncu => Oyun.Bul("Oyuncu").transform;
    private static SurvivalManager Hayatta => Oyun.Bul<SurvivalManager>("Hayatta");
    private static OxygenSliderManager Oksijen => Oyun.Bul<OxygenSliderManager>("Oyuncu");

    [Fact]
    public void YurumeKosmaZiplamaVeBakis()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // One second of W at walking speed moves 5 units on z and plays two metal footsteps.
        string yurume = Oyun.Komut("hold W 1\nwait 0.1");
        Assert.Equal(5f, Oyuncu.position.z, 0);
        Assert.Equal(2, Oyun.Say(yurume, "AdimMetal"));

        Oyun.Komut("goto Kasa1");
        // Outside, footsteps are AdimToprak, 5 of them in 1.5 s of sprinting.
        string kosma = Oyun.Komut("hold W+LeftShift 1.5\nwait 0.1");
        Assert.Equal(12f, Oyuncu.position.z, 0);
        Assert.Equal(5, Oyun.Say(kosma, "AdimToprak"));

        // A second Space 0.2 s into the jump doesn't jump again; the landing sound plays within
        // the next second, and the body comes to rest at y = 1.
        string zipla = Oyun.Komut("press Space\nwait 0.2");
        Assert.True(Oyuncu.position.y > 1.5f);
        Assert.DoesNotContain("Ziplama", Oyun.Komut("press Space"));
        Assert.Contains("Ziplama", zipla);
        Assert.Contains("Dusme", Oyun.Komut("wait 1"));
        Assert.Equal(1f, Oyuncu.position.y, 3);

        // Sensitivity 2: the body turns 2 degrees a unit of mouse, the camera tilts at most 90.
        Oyun.Komut("look 45 -20\nlook 0 -100");
        // 45 units at 2 degrees each turn the body 90°. The vertical inputs add up to −120 units,
        // past the limit, so the camera's pitch stops at 90.
        Assert.Equal(90f, Oyuncu.rotation.eulerAngles.y, 2);
        Assert.Equal(90f, Oyun.Bul("OyuncuKamera").transform.localRotation.eulerAngles.x, 0);
        Oyun.Komut("hold W 1\nwait 0.1");
        Assert.Equal(-15f, Oyuncu.position.x, 0);

        // With the pause menu open between the two Escapes, neither W nor the mouse moves or turns
        // the player; the same holds with canMove false.
        Oyun.Komut("press Escape\nhold W 1\nlook 10 0\npress Escape");
        Assert.Equal(-15f, Oyuncu.position.x, 0);
        Assert.Equal(90f, Oyuncu.rotation.eulerAngles.y, 2);
        Oyun.Bul<PlayerController>("Oyuncu").canMove = false;
        Oyun.Komut("hold W 1\nlook 10 0");
        Assert.Equal(-15f, Oyuncu.position.x, 0);
        Assert.Equal(90f, Oyuncu.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void OksijenDisaridaAzalirHubdaDolar()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Assert.False(Oyun.Bul("OksijenHUD").activeSelf);
        // Ten seconds outside use 10 of 45, one per second. The fill is halved, 35 / 45 / 2, and
        // the fog outside is 0.0025.
        string cikis = Oyun.Komut("goto Kasa1\nwait 10");
        Assert.Contains("HubUgultusu stops", cikis);
        Assert.Contains("MarsRuzgari starts", cikis);
        Assert.Equal("35 / 45", Oyun.Yazi("OksijenYazi"));
        Image bar = Oyun.Bul<Image>("OksijenBar");
        Assert.Equal(35f / 45f / 2f, bar.fillAmount, 2);
        Assert.NotEqual(Color.red, bar.color);
        Assert.Equal(0.0025f, RenderSettings.fogDensity, 4);

        // At 37 s, 8 of 45 is below 20 %, and the bar turns red.
        Oyun.Komut("wait 27");
        Assert.Equal(Color.red, bar.color);
        // Back in the hub, 2.5 s raise the display from 8 to 31. Another 2.5 s fill it to 45 and
        // hide the HUD, and the fog drops to 0.001.
        string giris = Oyun.Komut("goto YeniOyunSpawn\nwait 2.5");
        Assert.Contains("HubUgultusu starts", giris);
        Assert.Equal("31 / 45", Oyun.Yazi("OksijenYazi"));
        Oyun.Komut("wait 2.5");
        Assert.Equal(45f, Oksijen.currentOxygen);
        Assert.False(Oyun.Bul("OksijenHUD").activeSelf);
        Assert.Equal(0.001f, RenderSettings.fogDensity, 4);

        // Five seconds out, then OksijeniFulle sent to Oyuncu restores the full 45.
        Oyun.Komut("goto Kasa1\nwait 5\nsend Oyuncu OksijeniFulle");
        Assert.Equal(45f, Oksijen.currentOxygen, 1);
    }

    [Fact]
    public void DusukOksijenIkiSaniyedeBirBipler()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // 35.9 s outside leaves 9.1, still above the threshold, so no beep has played yet.
        Assert.DoesNotContain("OksijenBip", Oyun.Komut("goto Kasa1\nwait 35.9"));
        // From 9 (20 %) to empty: a beep every 2 s, none once it is empty.
        string bipler = Oyun.Komut("wait 9\nwait 5");
        // Five beeps fit the 9 s of oxygen left at one beep every 2 s.
        Assert.Equal(5, Oyun.Say(bipler, "OksijenBip"));
    }

    [Fact]
    public void AclikYururkenAzalirCanSifirOksijendeAzalir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // Standing still for 30 s costs no hunger.
        Oyun.Komut("wait 30");
        Assert.Equal(10f, Hayatta.guncelAclik);

        // Full hunger lasts twice as long: 20 s walking for the first point, then 10 s a point.
        Oyun.Komut("hold W 19.9");
        Assert.Equal(10f, Hayatta.guncelAclik);
        // At 9, the point rate is 10 s, so the following 5 s of walking must cost the next point.
        Oyun.Komut("hold W 10");
        Assert.Equal(9f, Hayatta.guncelAclik);
        // Walking backwards counts as walking: 5 s of S takes the next point.
        Oyun.Komut("hold S 5");
        Assert.Equal(8f, Hayatta.guncelAclik);
        Assert.Equal("Açlık 8/10", Oyun.Yazi("YemekYazi"));
        Assert.Equal(8f, Oyun.Bul<Slider>("YemekSlider").value);

        // With oxygen at 0 outside, 2.01 s cover two damage ticks of 20 each, taking health from
        // 100 to 60.
        Oyun.Bul<OxygenSliderManager>("Oyuncu").currentOxygen = 0f;
        Oyun.Komut("goto Kasa1");
        string hasar = Oyun.Komut("wait 2.01");
        Assert.Equal(60f, Hayatta.guncelCan);
        Assert.Equal(2, Oyun.Say(hasar, "sound: Hasar"));
        Assert.Equal("Can 60/100", Oyun.Yazi("CanYazi"));
    }

    [Fact]
    public void KosmaVeTokluktaAclikSuresi()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        // Sprinting: 10 s for a point while full, 5 s below it; over-full (12) also counts as full.
        Oyun.Komut("hold W+LeftShift 9.9");
        Assert.Equal(10f, Hayatta.guncelAclik);
        // Backing off with S still counts as sprinting. 9.9 + 0.2 = 10.1 s take the first point,
        // and 4.8 + 0.2 = 5 s take the next.
        Oyun.Komut("hold S+LeftShift 0.2\nhold W+LeftShift 4.8");
        Assert.Equal(9f, Hayatta.guncelAclik);
        Oyun.Komut("hold S+LeftShift 0.2");
        Assert.Equal(8f, Hayatta.guncelAclik);
        Hayatta.guncelAclik = 12f;
        // Starting over-full at 12, 9.8 + 0.2 = 10 s at the full rate take it to 11, while the
        // text still clamps to 10/10.
        Oyun.Komut("hold W+LeftShift 9.8");
        Assert.Equal(12f, Hayatta.guncelAclik);
        Oyun.Komut("hold S+LeftShift 0.2");
        Assert.Equal(11f, Hayatta.guncelAclik);
        Assert.Equal("Açlık 10/10", Oyun.Yazi("YemekYazi"));
    }

    [Fact]
    public void AclikSifirdaBesSaniyedeOnCanGider()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Hayatta.guncelAclik = 0f;
        // At zero hunger each 5 s costs 10 health: none by 4.9 s, and two ticks by 10.1 s.
        Oyun.Komut("wait 4.9");
        Assert.Equal(100f, Hayatta.guncelCan);
        string hasar = Oyun.Komut("wait 5.2");
        Assert.Equal(80f, Hayatta.guncelCan);
        Assert.Equal(2, Oyun.Say(hasar, "sound: Hasar"));
    }

    [Fact]
    public void BayilincaHubaDonerPatateslerGider()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        PlayerPrefs.SetInt("ToplamPatates", 3);
        Hayatta.guncelCan = 20f;
        Oksijen.currentOxygen = 0f;
        // With 20 health and no oxygen, the first second outside drains health to zero. The player
        // faints, the rescue screen shows and all potatoes are lost.
        Oyun.Komut("goto Kasa1\nwait 1.1");
        PlayerController pc = Oyun.Bul<PlayerController>("Oyuncu");
        Assert.False(pc.canMove);
        Assert.True(Oyun.Bul("Kurtarma").activeSelf);
        Assert.StartsWith("Oksijensizlikten Bayıldın!", Oyun.Yazi("KurtarmaYazi"));
        Assert.Equal(0, PlayerPrefs.GetInt("ToplamPatates"));

        // One second later the player is at (2, 1, 2) with full health, hunger at 10 and oxygen
        // nearly full.
        Oyun.Komut("wait 1");
        Assert.Equal(new Vector3(2f, 1f, 2f).ToString(), Oyuncu.position.ToString());
        Assert.Equal(100f, Hayatta.guncelCan);
        Assert.Equal(10f, Hayatta.guncelAclik);
        Assert.True(Oksijen.currentOxygen >= 44f);
        // Control stays locked for another second: W moves nothing until the rescue screen closes.
        Oyun.Komut("hold W 3");
        Assert.Equal(2f, Oyuncu.position.z, 3);
        Assert.False(pc.canMove);
        Oyun.Komut("wait 1");
        Assert.False(Oyun.Bul("Kurtarma").activeSelf);
        Assert.True(pc.canMove);
        Assert.Equal("Can 100/100", Oyun.Yazi("CanYazi"));
    }

    [Fact]
    public void EnvanterdenPatatesYenir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        PlayerPrefs.SetInt("ToplamPatates", 2);
        Hayatta.guncelAclik = 5f;
        // Tab opens the inventory, and E eats one potato for 3 hunger, taking it from 5 to 8.
        Oyun.Komut("press Tab");
        Assert.True(Oyun.Bul("Envanter").activeSelf);
        Assert.Equal("2 PATATES", Oyun.Yazi("PatatesSayisi"));
        Oyun.Komut("wait 2\npress E");
        Assert.Equal(8f, Hayatta.guncelAclik);
        Assert.Equal("1 PATATES", Oyun.Yazi("PatatesSayisi"));
        // The inventory is still open 2.9 s after the bite and closed at 3.05 s.
        Oyun.Komut("wait 2.9");
        Assert.True(Oyun.Bul("Envanter").activeSelf);
        Oyun.Komut("wait 0.15");
        Assert.False(Oyun.Bul("Envanter").activeSelf);
        // Tab toggles, so two presses leave it closed.
        Oyun.Komut("press Tab\npress Tab");
        Assert.False(Oyun.Bul("Envanter").activeSelf);
    }

    [Fact]
    public void YemeninSinirlari()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        PlayerPrefs.SetInt("ToplamPatates", 3);
        // At the shown maximum no bite; below it one bite reaches at most 12.
        Oyun.Komut("press Tab\npress E");
        // At the displayed maximum of 10, E eats nothing and keeps all 3 potatoes.
        Assert.Equal(10f, Hayatta.guncelAclik);
        Assert.Equal(3, PlayerPrefs.GetInt("ToplamPatates"));
        Hayatta.guncelAclik = 9.5f;
        // At 9.5 the first E gives 12, the cap; the second finds 12 and eats nothing, so only one
        // potato is used.
        Oyun.Komut("press E\npress E");
        Assert.Equal(12f, Hayatta.guncelAclik);
        Assert.Equal(2, PlayerPrefs.GetInt("ToplamPatates"));
        Assert.Equal("Açlık 10/10", Oyun.Yazi("YemekYazi"));
        PlayerPrefs.SetInt("ToplamPatates", 0);
        Hayatta.guncelAclik = 5f;
        // With no potatoes, E leaves hunger unchanged.
        Oyun.Komut("press E");
        Assert.Equal(5f, Hayatta.guncelAclik);
    }

    [Fact]
    public void YarimDaireKadranYuzdeyiGosterir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Assert.Equal("% 100", Oyun.Yazi("KadranYazi"));
        // Using 80 % shows 20 %. The dial is a half circle, so the fill is 0.2 / 2 = 0.1, and it
        // is red. Using 50 more clamps at 0 %.
        Oyun.Komut("send OksijenKadran OksijenTuket 80");
        Image bar = Oyun.Bul<Image>("KadranBar");
        Assert.Equal("% 20", Oyun.Yazi("KadranYazi"));
        Assert.Equal(0.1f, bar.fillAmount, 3);
        Assert.Equal(Color.red, bar.color);
        Oyun.Komut("send OksijenKadran OksijenTuket 50");
        Assert.Equal("% 0", Oyun.Yazi("KadranYazi"));
        Assert.Equal(0f, bar.fillAmount);
    }
}

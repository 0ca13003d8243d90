/*
 * Exercises the world objects after a fresh game: each test moves the player with goto, presses
 * keys through Oyun.Komut and then reads object states, texts and PlayerPrefs. The tests cover the
 * oxygen-tank market, the key crates, the locked door, the teleporter, the boundary wall's fade
 * and labels that face the camera. YeniOyun restarts the host and starts a new game, so each test
 * begins from a new game.
 */
using UnityEngine;
using Xunit;

public class DunyaTestleri
{
    private static void YeniOyun()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
    }

    [Fact]
    public void MarketPatateslerleTankiGelistirir()
    {
        YeniOyun();
        Oyun.Komut("goto Market");
        Assert.True(Oyun.Bul("MarketYazi").activeSelf);
        Assert.Equal("TANK SV.2\n0 / 1 PATATES\n[F] GELİŞTİR", Oyun.Yazi("MarketYazi"));

        // Exactly the price buys the level.
        PlayerPrefs.SetInt("ToplamPatates", 1);
        // With 1 potato and a level price of 1, the stock drops to 0. Both the live maximum and
        // the saved MaksOksijen become 60, and the saved level index becomes 1.
        Oyun.Komut("press F");
        Assert.Equal(0, PlayerPrefs.GetInt("ToplamPatates"));
        OxygenSliderManager osm = Oyun.Bul<OxygenSliderManager>("Oyuncu");
        Assert.Equal(60f, osm.maxOxygen);
        Assert.Equal(60f, PlayerPrefs.GetFloat("MaksOksijen"));
        Assert.Equal(1, PlayerPrefs.GetInt("OksijenSeviyeIndex"));

        // One short is refused, with the notice for 2 s.
        PlayerPrefs.SetInt("ToplamPatates", 2);
        Oyun.Komut("press F");
        Assert.Equal("<color=red>YETERSİZ KAYNAK!</color>", Oyun.Yazi("MarketYazi"));
        // 1.9 s still shows the notice and 2.1 s shows the level-2 offer again, bracketing the 2 s
        // display; the refused press leaves the tank at 60.
        Oyun.Komut("wait 1.9");
        Assert.Contains("YETERSİZ", Oyun.Yazi("MarketYazi"));
        Oyun.Komut("wait 0.2");
        Assert.Equal("TANK SV.3\n2 / 3 PATATES\n[F] GELİŞTİR", Oyun.Yazi("MarketYazi"));
        Assert.Equal(60f, osm.maxOxygen);

        PlayerPrefs.SetInt("ToplamPatates", 9);
        // Two purchases from 9: the level-2 price of 3 leaves 6, and the next price of 5 leaves 1,
        // ending at 120 with the maximum-level text.
        Oyun.Komut("press F\npress F\nwait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("ToplamPatates"));
        Assert.Equal(120f, osm.maxOxygen);
        Assert.Equal("MAKSİMUM SEVİYE\nTANK KAPASİTESİ FULL", Oyun.Yazi("MarketYazi"));
        // Moving out of the market's range hides its label again.
        Oyun.Komut("goto YeniOyunSpawn");
        Assert.False(Oyun.Bul("MarketYazi").activeSelf);
    }

    [Fact]
    public void KasalardanAnahtarAlinir()
    {
        YeniOyun();
        // The goto and the F press run as one command string, so the pickup sound is searched for
        // in that single returned log.
        string alis = Oyun.Komut("goto Kasa3\npress F");
        Assert.Contains("AnahtarSesi", alis);
        Assert.Equal(1, AnahtarManager.toplananAnahtar);
        Assert.Equal("Anahtar bulundu 1/4", Oyun.Yazi("AnahtarYazi"));
        Assert.False(Oyun.Bul("Kasa3").activeSelf);
        Assert.Contains("Kasa3", Kasa.toplananKasalar);
        // 2.9 s and 3.1 s bracket the notification's 3 s lifetime.
        Oyun.Komut("wait 2.9");
        Assert.True(Oyun.Bul("AnahtarBildirim").activeSelf);
        Oyun.Komut("wait 0.2");
        Assert.False(Oyun.Bul("AnahtarBildirim").activeSelf);

        // Pressing H sets the count to 4 and the text to 4/4; KapiDortAnahtarlaAcilir uses the
        // same key to reach the door's threshold.
        Oyun.Komut("press H");
        Assert.Equal(4, AnahtarManager.toplananAnahtar);
        Assert.Equal("Anahtar bulundu 4/4", Oyun.Yazi("AnahtarYazi"));

        // A new game brings the crate back, and F far from it takes nothing.
        Oyun.Komut("press Escape\nclick KaydetVeCik\nclick YeniOyun\npress F");
        // Both the crate's visibility and the static key count return to their starting values
        // after the new game.
        Assert.True(Oyun.Bul("Kasa3").activeSelf);
        Assert.Equal(0, AnahtarManager.toplananAnahtar);
    }

    [Fact]
    public void KapiDortAnahtarlaAcilir()
    {
        YeniOyun();
        // The static count is written directly as 3, one short of what the door needs; only the
        // third key slot on the door is shown.
        AnahtarManager.toplananAnahtar = 3;
        Animator animator = Oyun.Bul<Animator>("KilitliKapi");
        Assert.DoesNotContain("KapiAcilma", Oyun.Komut("goto KilitliKapi"));
        Assert.False(animator.GetBool("isOpen"));
        Assert.True(Oyun.Bul("KapiAnahtari3").activeSelf);
        Assert.False(Oyun.Bul("KapiAnahtari4").activeSelf);

        // H from spawn brings the count to 4. Walking back then logs the opening sound and sets
        // isOpen, and walking away logs the closing sound and clears it.
        Oyun.Komut("goto YeniOyunSpawn\npress H");
        Assert.Contains("KapiAcilma", Oyun.Komut("goto KilitliKapi"));
        Assert.True(animator.GetBool("isOpen"));
        Assert.True(Oyun.Bul("KapiAnahtari4").activeSelf);
        Assert.Contains("KapiKapanma", Oyun.Komut("goto YeniOyunSpawn"));
        Assert.False(animator.GetBool("isOpen"));
    }

    [Fact]
    public void IsinlayiciHedefeTasir()
    {
        YeniOyun();
        Oyun.Komut("goto Isinlayici");
        Assert.True(Oyun.Bul("IsinlayiciYazi").activeSelf);
        // The 0.1 s wait comes before the player's position and heading are read.
        Oyun.Komut("press F\nwait 0.1");
        Transform oyuncu = Oyun.Bul("Oyuncu").transform;
        // The vectors are compared as formatted strings, so they must match to Vector3.ToString's
        // rounding rather than as exact floats.
        Assert.Equal(new Vector3(50f, 1f, 50f).ToString(), oyuncu.position.ToString());
        Assert.Equal(90f, oyuncu.rotation.eulerAngles.y, 2);
        Assert.False(Oyun.Bul("IsinlayiciYazi").activeSelf);
    }

    [Fact]
    public void SinirDuvariYaklasincaBelirir()
    {
        YeniOyun();
        Transform oyuncu = Oyun.Bul("Oyuncu").transform;
        Renderer duvar = Oyun.Bul<Renderer>("SinirDuvari");
        // The material is taken once and is read through the whole loop, so each step must change
        // that same material instance.
        Material mat = duvar.material;
        // The wall's near face is at z = 149.5: 70 units away it is hidden, then a smooth step to 0.58 at 5 units.
        foreach ((float z, float alfa) in new[] { (79.5f, 0f), (112f, 0.29f), (95.75f, 0.0906f), (144.5f, 0.58f), (149f, 0.58f) })
        {
            // Traced with distance = 149.5 − z: z 95.75 is 53.75 away, so t = (70 − 53.75) / 65 =
            // 0.25 and 3t² − 2t³ = 0.15625, which times 0.58 gives 0.0906. z 112 is the midpoint,
            // giving 0.5 × 0.58 = 0.29. z 149 is within 5 units and stays at 0.58.
            oyuncu.position = new Vector3(0f, 1f, z);
            Oyun.Komut("wait 0.02");
            // The renderer is on only for a nonzero alpha, and the emission's red channel is 0.2
            // times the alpha.
            Assert.Equal(alfa, mat.color.a, 3);
            Assert.Equal(alfa > 0f, duvar.enabled);
            Assert.Equal(0.2f * alfa, mat.GetColor("_EmissionColor").r, 3);
        }
        // The texture offset scrolls with time as time × 0.2 × 0.5, checked against the host clock
        // to four decimals.
        Assert.Equal(Time.time * 0.2f * 0.5f, mat.GetTextureOffset("_MainTex").x, 4);
    }

    [Fact]
    public void YazilarKamerayaDoner()
    {
        YeniOyun();
        // At sensitivity 2, 20 units of look turn the body 40 degrees. The market label copies the
        // camera's full rotation, so its yaw reads 40.
        Oyun.Komut("goto Market\nlook 20 -10");
        Assert.Equal(Camera.main.transform.rotation, Oyun.Bul("MarketYazi").transform.rotation);
        Assert.Equal(40f, Oyun.Bul("MarketYazi").transform.rotation.eulerAngles.y, 2);
    }
}

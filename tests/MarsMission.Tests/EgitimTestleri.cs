/*
 * Plays TutorialManager's state machine through the host. The path runs through the terminal
 * panels, planting, waiting for growth, harvest, the market panels, a tank purchase and the final
 * panels. Other tests check which steps lock movement, the pause menu and the terminal, and what
 * the settings toggle changes. Egitim and Oyuncu look up the components again on each use. Yukari
 * runs commands and then asserts that each named object is active in the hierarchy, passing the
 * name as the failure message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TutorialManager.TutorialState;

public class EgitimTestleri
{
    private static TutorialManager Egitim => Oyun.Bul<TutorialManager>("Egitim");
    private static PlayerController Oyuncu => Oyun.Bul<PlayerController>("Oyuncu");

    private static void Yukari(string komutlar, params string[] gorunen)
    {
        Oyun.Komut(komutlar);
        foreach (string ad in gorunen) Assert.True(Oyun.Bul(ad).activeInHierarchy, ad);
    }

    [Fact]
    public void EgitimBastanSonaOynanir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun(egitim: true);
        Yukari("goto Terminal", "EgitimTerminal1", "TerminalIsaretci", "MarketIsaretci");
        // Movement is locked while the first terminal panel is up.
        Assert.False(Oyuncu.canMove);
        // The panels lock the pause menu and the terminal.
        Oyun.Komut("press Escape\npress F");
        Assert.False(Oyun.Bul("PauseMenu").activeSelf);
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        Yukari("press Mouse0", "EgitimTerminal2");
        // Each Mouse0 press moves on one panel; after the second, the state is DegerGirme and the
        // player can move again.
        Oyun.Komut("press Mouse0");
        Assert.Equal(DegerGirme, Egitim.currentState);
        Assert.True(Oyuncu.canMove);

        // These inputs enable the start button; BaslatButonuSadeceTamHedeflerdeAcilir shows that
        // carbon at 1.1 or 31.9 °C keeps it disabled. Starting switches to the potato camera and
        // hides the terminal.
        Oyun.Komut("press F\nset Isik 700\nset Siddet 100\nset Sicaklik 32\nset Su 1\nset Karbo 1\nclick Onayla\nwait 1");
        Assert.Equal("PatatesKamera", Camera.main.name);
        Assert.Equal(BüyümeBekleme, Egitim.currentState);
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        // By 45 s after starting, growth is done: the player camera and the terminal are back,
        // Hasat is enabled and the black filter is fully transparent.
        Oyun.Komut("wait 44");
        Assert.Equal("OyuncuKamera", Camera.main.name);
        Assert.True(Oyun.Bul("TerminalCanvas").activeSelf);
        Assert.True(Oyun.Bul<Button>("Hasat").interactable);
        Assert.Equal(0f, Oyun.Bul<Image>("SiyahFiltre").color.a);

        Yukari("click Hasat", "EgitimMarket1");
        Assert.False(Oyun.Bul("TerminalCanvas").activeSelf);
        Yukari("press Mouse0", "EgitimMarket2");
        // After the two market panels, walking to the market sets LvlAlmaBekleme; there, F buys
        // tank level 1 and opens the final panels.
        Oyun.Komut("press Mouse0\ngoto Market");
        Assert.Equal(LvlAlmaBekleme, Egitim.currentState);
        Yukari("press F", "EgitimFinal1");
        Assert.Equal(1, PlayerPrefs.GetInt("OksijenSeviyeIndex"));
        Assert.False(Oyuncu.canMove);
        // Movement stays locked through the final panels until the last click returns it and ends
        // the tutorial, hiding the terminal marker.
        Yukari("press Mouse0", "EgitimFinal2");
        Oyun.Komut("press Mouse0");
        Assert.Equal(Kapali, Egitim.currentState);
        Assert.True(Oyuncu.canMove);
        Assert.False(Oyun.Bul("TerminalIsaretci").activeSelf);
        Assert.False(Oyun.Bul("EgitimFinal2").activeSelf);

        // After a host restart the finished tutorial stays off and the settings toggle reads off,
        // so the completion survives the restart.
        Oyun.YenidenBaslat();
        Assert.Equal(Kapali, Egitim.currentState);
        Assert.False(Oyun.Bul<Toggle>("EgitimToggle").isOn);
    }

    [Fact]
    public void BosPanelDizileriEgitimiTakmaz()
    {
        Oyun.Baslat();
        // With empty market and final panel arrays, the flow must skip those steps: harvest leads
        // straight to MarketeGit, and buying a level ends the tutorial.
        Egitim.marketPanelleri = new GameObject[0];
        Egitim.finalPanelleri = new GameObject[0];
        Oyun.YeniOyun(egitim: true);
        Oyun.Komut("goto Terminal\npress Mouse0\npress Mouse0\npress F\nset Isik 700\nset Siddet 100\nset Sicaklik 32\nset Su 1\nset Karbo 1\nclick Onayla\nwait 45\nclick Hasat");
        Assert.Equal(MarketeGit, Egitim.currentState);
        Assert.True(Oyuncu.canMove);
        Oyun.Komut("goto Market\npress F");
        Assert.Equal(Kapali, Egitim.currentState);
        Assert.True(Oyuncu.canMove);
        // The default of 1 makes a missing key fail this check, so 0 must have been written.
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialOynat", 1));
    }

    [Fact]
    public void KapaliEgitimYeniOyundaBaslamaz()
    {
        Oyun.Baslat();
        Oyun.YeniOyun();
        Assert.Equal(Kapali, Egitim.currentState);
        Assert.False(Oyun.Bul("MarketIsaretci").activeSelf);
        Oyun.Komut("goto Terminal");
        Assert.True(Oyuncu.canMove);
        Assert.False(Oyun.Bul("EgitimTerminal1").activeSelf);

        // The route is to return to the menu, turn EgitimToggle on in the settings and start
        // again; the next new game then enters TerminalPanelleri at the terminal.
        Oyun.Komut("press Escape\nclick KaydetVeCik\nclick Ayarlar\nset EgitimToggle on\nclick AyarlarKapat\nclick YeniOyun\ngoto Terminal");
        Assert.Equal(TerminalPanelleri, Egitim.currentState);
        Assert.True(Oyun.Bul("MarketIsaretci").activeSelf);
        Assert.True(Oyun.Bul("EgitimTerminal1").activeSelf);
    }

    [Fact]
    public void BaslatButonuSadeceTamHedeflerdeAcilir()
    {
        Oyun.Baslat();
        Oyun.YeniOyun(egitim: true);
        // All targets are met except carbon at 1.1, so Onayla stays disabled. The exact value
        // enables it, and 31.9 °C disables it again.
        Oyun.Komut("goto Terminal\npress Mouse0\npress Mouse0\npress F\nset Isik 700\nset Siddet 100\nset Sicaklik 32\nset Su 1\nset Karbo 1.1");
        Button onayla = Oyun.Bul<Button>("Onayla");
        Assert.False(onayla.interactable);
        Oyun.Komut("set Karbo 1");
        Assert.True(onayla.interactable);
        Oyun.Komut("set Sicaklik 31.9");
        Assert.False(onayla.interactable);
        Assert.Equal(DegerGirme, Egitim.currentState);
        // The host skips clicks on a button that is not interactable, so growth starts only after
        // the temperature is back at 32.
        Oyun.Komut("click Onayla");
        Assert.False(Oyun.Bul<FanusManager>("Fanus").buyumeAktif);
        Oyun.Komut("set Sicaklik 32\nclick Onayla");
        Assert.True(Oyun.Bul<FanusManager>("Fanus").buyumeAktif);
    }

    [Fact]
    public void KilitliAdimlarDuraklatmayiVeTerminaliKapatir()
    {
        Oyun.Baslat();
        // These five states leave actions unlocked; every other enum value must report
        // IsActionLocked as true.
        TutorialManager.TutorialState[] acik = { Kapali, TerminaleGit, DegerGirme, BaslatBekleme, MarketeGit };
        foreach (TutorialManager.TutorialState adim in System.Enum.GetValues<TutorialManager.TutorialState>())
        {
            Egitim.currentState = adim;
            Assert.Equal(!acik.Contains(adim), Egitim.IsActionLocked());
        }

        Oyun.YeniOyun(egitim: true);
        // In MarketeGit, F still opens the terminal; in HasatBekleme, neither F nor Escape closes
        // it.
        Egitim.currentState = MarketeGit;
        Oyun.Komut("goto Terminal\npress F");
        Assert.True(Oyun.Bul("TerminalCanvas").activeSelf);
        Egitim.currentState = HasatBekleme;
        Oyun.Komut("press F\npress Escape");
        Assert.True(Oyun.Bul("TerminalCanvas").activeSelf);
    }
}

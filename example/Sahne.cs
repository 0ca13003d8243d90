using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the game's one scene in code, every script placed and wired as the editor's
/// scene file would hold it, then loads it. Missing art is a blank object or clip with a name.
/// </summary>
public static class Sahne
{
    public const int ZeminKatmani = 8;

    public static GameObject Bul(string ad) => Host.Objects.FirstOrDefault(g => g.name == ad);

    public static void Kur()
    {
        Host.Reset();

        GameObject zemin = Obje("Zemin", null, new Vector3(0f, -0.5f, 0f));
        zemin.layer = ZeminKatmani;
        Kutu(zemin, new Vector3(400f, 1f, 400f), false);

        GameObject duvar = Obje("SinirDuvari", null, new Vector3(0f, 5f, 150f));
        Kutu(duvar, new Vector3(300f, 10f, 1f), false);
        duvar.AddComponent<Renderer>().sharedMaterial.color = new Color(0.2f, 0.8f, 1f, 0.58f);
        duvar.AddComponent<BorderAnimasyon>();

        GameObject menuKamera = Obje("MenuKamera", null, new Vector3(0f, 30f, -60f));
        menuKamera.tag = "MainCamera";
        menuKamera.AddComponent<Camera>();

        MarsMenuManager mm = null;
        GameObject anaMenu = Obje("AnaMenu");
        Buton("YeniOyun", anaMenu, () => mm.YeniOyunBaslat());
        Buton("Devam", anaMenu, () => mm.DevamEt());
        Buton("Ayarlar", anaMenu, () => mm.AyarlariAc());
        Buton("Cikis", anaMenu, () => mm.OyundanCik());

        GameObject ayarlar = Obje("AyarlarPaneli");
        Slider menuSes = SliderYap("MenuSes", ayarlar, 0f, 1f, v => mm.SesAyarla(v));
        TextMeshProUGUI menuSesYazi = Yazi("MenuSesYazi", ayarlar);
        Slider menuFov = SliderYap("MenuFov", ayarlar, 60f, 110f, v => mm.FOVAyarla(v));
        TextMeshProUGUI menuFovYazi = Yazi("MenuFovYazi", ayarlar);
        Slider menuHassasiyet = SliderYap("MenuHassasiyet", ayarlar, 0.1f, 10f, v => mm.HassasiyetAyarla(v));
        TextMeshProUGUI menuHassasiyetYazi = Yazi("MenuHassasiyetYazi", ayarlar);
        TMP_Dropdown menuFps = Secenekler("MenuFps", ayarlar, i => mm.FPSAyarla(i));
        Toggle egitimToggle = Obje("EgitimToggle", ayarlar).AddComponent<Toggle>();
        Buton("AyarlarKapat", ayarlar, () => mm.AyarlariKapat());

        mm = Obje("MarsMenuManager").AddComponent<MarsMenuManager>();
        mm.menuCamera = menuKamera;
        mm.anaMenuPanel = anaMenu;
        mm.ayarlarPaneli = ayarlar;
        mm.sesSlider = menuSes;
        mm.fovSlider = menuFov;
        mm.hassasiyetSlider = menuHassasiyet;
        mm.fpsDropdown = menuFps;
        mm.sesText = menuSesYazi;
        mm.fovText = menuFovYazi;
        mm.hassasiyetText = menuHassasiyetYazi;
        mm.tutorialToggle = egitimToggle;

        // The player: a 1 x 2 x 1 body standing on the ground, its camera at eye height.
        GameObject oyuncu = Obje("Oyuncu", null, new Vector3(0f, 1f, 0f));
        oyuncu.tag = "Player";
        oyuncu.AddComponent<Rigidbody>();
        Kutu(oyuncu, new Vector3(1f, 2f, 1f), false);
        GameObject oyuncuKamera = Obje("OyuncuKamera", oyuncu, new Vector3(0f, 1.6f, 0f));
        oyuncuKamera.tag = "MainCamera";
        Camera kamera = oyuncuKamera.AddComponent<Camera>();
        GameObject zeminKontrol = Obje("ZeminKontrol", oyuncu, Vector3.zero);
        PlayerController pc = oyuncu.AddComponent<PlayerController>();
        pc.playerCamera = oyuncuKamera.transform;
        pc.zeminKontrolNoktasi = zeminKontrol.transform;
        pc.zeminKatmani = 1 << ZeminKatmani;
        pc.adimAudioSource = Kaynak(oyuncu);
        pc.sfxAudioSource = Kaynak(oyuncu);
        pc.adimMetalSesi = Klip("AdimMetal");
        pc.adimToprakSesi = Klip("AdimToprak");
        pc.ziplamaSesi = Klip("Ziplama");
        pc.dusmeSesi = Klip("Dusme");
        OxygenSliderManager osm = oyuncu.AddComponent<OxygenSliderManager>();
        osm.uyariAudioSource = Kaynak(oyuncu);
        osm.oksijenBipSesi = Klip("OksijenBip");
        PauseMenuManager pmm = oyuncu.AddComponent<PauseMenuManager>();
        mm.playerObjesi = oyuncu;
        mm.asilOyuncuKamerasi = kamera;

        // The HUD.
        GameObject hud = Obje("OksijenCanvas");
        hud.AddComponent<Canvas>();
        osm.oksijenHUD = Obje("OksijenHUD", hud);
        osm.oksijenDolumBar = Obje("OksijenBar", osm.oksijenHUD).AddComponent<Image>();
        osm.yuzdeMetni = Yazi("OksijenYazi", osm.oksijenHUD);

        GameObject hayatta = Obje("Hayatta", hud);
        SurvivalManager sm = hayatta.AddComponent<SurvivalManager>();
        sm.sfxSource = Kaynak(hayatta);
        sm.hasarSesleri = new[] { Klip("Hasar1"), Klip("Hasar2"), Klip("Hasar3") };
        sm.canSlider = SliderYap("CanSlider", hud, 0f, 100f, null);
        sm.canDurumText = Yazi("CanYazi", hud);
        sm.yemekSlider = SliderYap("YemekSlider", hud, 0f, 10f, null);
        sm.yemekDurumText = Yazi("YemekYazi", hud);
        sm.envanterPaneli = Obje("Envanter", hud, null, false);
        sm.patatesSayisiText = Yazi("PatatesSayisi", sm.envanterPaneli);
        GameObject kurtarma = Obje("Kurtarma", hud, null, false);
        sm.kurtarmaCanvasGroup = kurtarma.AddComponent<CanvasGroup>();
        sm.kurtarmaMesajiText = Yazi("KurtarmaYazi", kurtarma);
        sm.playerController = pc;
        sm.oxygenManager = osm;

        GameObject pause = Obje("PauseMenu", hud, null, false);
        pmm.pauseMenuPanel = pause;
        pmm.sesSlider = SliderYap("PauseSes", pause, 0f, 1f, v => pmm.SesAyarla(v));
        pmm.sesText = Yazi("PauseSesYazi", pause);
        pmm.fovSlider = SliderYap("PauseFov", pause, 60f, 110f, v => pmm.FOVAyarla(v));
        pmm.fovText = Yazi("PauseFovYazi", pause);
        pmm.hassasiyetSlider = SliderYap("PauseHassasiyet", pause, 0.1f, 10f, v => pmm.HassasiyetAyarla(v));
        pmm.hassasiyetText = Yazi("PauseHassasiyetYazi", pause);
        pmm.fpsDropdown = Secenekler("PauseFps", pause, i => pmm.FPSAyarla(i));
        Buton("PauseDevam", pause, () => pmm.DevamEt());
        Buton("KaydetVeCik", pause, () => pmm.KaydetVeCik());

        GameObject anahtarBildirim = Obje("AnahtarBildirim", hud, null, false);
        TextMeshProUGUI anahtarYazi = Yazi("AnahtarYazi", anahtarBildirim);

        GameObject kadran = Obje("OksijenKadran", hud);
        OksijenKadranYarim okm = kadran.AddComponent<OksijenKadranYarim>();
        okm.oksijenDolumBar = Obje("KadranBar", kadran).AddComponent<Image>();
        okm.yuzdeMetni = Yazi("KadranYazi", kadran);
        mm.oksijenCanvas = hud;

        // The hub, with the new-game spawn and the rescue point inside it.
        GameObject hub = Obje("Hub", null, new Vector3(0f, 1f, 0f));
        Kutu(hub, new Vector3(12f, 4f, 12f), true);
        HubZone hz = hub.AddComponent<HubZone>();
        hz.hubAmbiyansSource = Kaynak(hub, "HubUgultusu");
        hz.marsRuzgarSource = Kaynak(hub, "MarsRuzgari");
        mm.yeniOyunSpawnNoktasi = Obje("YeniOyunSpawn", hub, new Vector3(0f, 1f, 0f)).transform;
        sm.hubIsinlanmaNoktasi = Obje("HubIsinlanma", hub, new Vector3(2f, 1f, 2f)).transform;

        // The greenhouse terminal and its panel.
        GameObject terminal = Obje("Terminal", null, new Vector3(0f, 1f, 20f));
        Kutu(terminal, new Vector3(4f, 4f, 4f), true);
        TerminalEtkilesim te = terminal.AddComponent<TerminalEtkilesim>();
        te.ucanYazi = Isaret("TerminalYazi", terminal, "[F] Sistemi Aç");
        te.karakterKodlari = new MonoBehaviour[] { pc };

        FanusManager fm = null;
        GameObject panel = Obje("TerminalCanvas", null, null, false);
        panel.AddComponent<Canvas>();
        te.terminalCanvas = panel;
        Slider isik = SliderYap("Isik", panel, 380f, 780f, null, true);
        Slider siddet = SliderYap("Siddet", panel, 0f, 100f, null, true);
        Slider su = SliderYap("Su", panel, 0f, 10f, null);
        Slider karbo = SliderYap("Karbo", panel, 0f, 10f, null);
        Slider sicaklik = SliderYap("Sicaklik", panel, 0f, 50f, null);
        Slider ilerleme = SliderYap("Ilerleme", panel, 0f, 1f, null);
        Button onayla = Buton("Onayla", panel, () => fm.SistemiBaslat());
        Button hasat = Buton("Hasat", panel, () => fm.HasatEtButonu());
        Toggle hiz = Obje("HizDinamik", panel).AddComponent<Toggle>();
        hiz.isOn = true;
        TextMeshProUGUI[] yazilar = new[] { "IsikYazi", "SiddetYazi", "SuYazi", "KarboYazi", "SicaklikYazi", "Durum" }
            .Select(ad => Yazi(ad, panel)).ToArray();
        GameObject hasatBildirim = Obje("HasatBildirim", panel, null, false);
        TextMeshProUGUI hasatYazi = Yazi("HasatYazi", hasatBildirim);
        GameObject spektrum = Obje("Spektrum", panel);
        spektrum.AddComponent<SpektrumArkaplan>().renkGecisi = Spektrum();

        // The dome: always active, so that growth goes on while the terminal is closed.
        GameObject fanus = Obje("Fanus", null, new Vector3(0f, 0f, 26f));
        fm = fanus.AddComponent<FanusManager>();
        fm.isikSlider = isik;
        fm.siddetSlider = siddet;
        fm.suSlider = su;
        fm.karboSlider = karbo;
        fm.sicaklikSlider = sicaklik;
        fm.uiProgressBar = ilerleme;
        fm.onaylaButonu = onayla;
        fm.hasatButonu = hasat;
        fm.hizDinamikToggle = hiz;
        fm.isikText = yazilar[0];
        fm.siddetText = yazilar[1];
        fm.suText = yazilar[2];
        fm.karboText = yazilar[3];
        fm.sicaklikText = yazilar[4];
        fm.progressStatsText = yazilar[5];
        fm.hasatBildirimPaneli = hasatBildirim;
        fm.bildirimMiktarText = hasatYazi;

        GameObject masa = Obje("MasaEkrani", fanus, new Vector3(2f, 1f, 22f));
        fm.isikSlider3D = SliderYap("Isik3D", masa, 380f, 780f, null, true);
        fm.siddetSlider3D = SliderYap("Siddet3D", masa, 0f, 100f, null, true);
        fm.suSlider3D = SliderYap("Su3D", masa, 0f, 10f, null);
        fm.karboSlider3D = SliderYap("Karbo3D", masa, 0f, 10f, null);
        fm.sicaklikSlider3D = SliderYap("Sicaklik3D", masa, 0f, 50f, null);
        fm.uiProgressBar3D = SliderYap("Ilerleme3D", masa, 0f, 1f, null);
        fm.isikText3D = Yazi("IsikYazi3D", masa);
        fm.siddetText3D = Yazi("SiddetYazi3D", masa);
        fm.suText3D = Yazi("SuYazi3D", masa);
        fm.karboText3D = Yazi("KarboYazi3D", masa);
        fm.sicaklikText3D = Yazi("SicaklikYazi3D", masa);
        fm.progressStatsText3D = Yazi("Durum3D", masa);
        fm.hasatBildirimPaneli3D = Obje("HasatBildirim3D", masa, null, false);
        fm.bildirimMiktarText3D = Yazi("HasatYazi3D", fm.hasatBildirimPaneli3D);

        for (int i = 1; i <= 6; i++)
        {
            GameObject bitki = Obje("Bitki" + i, fanus, new Vector3(i - 3.5f, 0f, 26f));
            PlantVisualizer pv = bitki.AddComponent<PlantVisualizer>();
            pv.growthStageModels = Enumerable.Range(0, 5).Select(e => Obje($"Bitki{i}Evre{e}", bitki)).ToArray();
            fm.tumBitkiler.Add(pv);
        }
        fm.uretilenPatatesModelleri = Enumerable.Range(1, 6)
            .Select(i => Obje("PatatesModeli" + i, fanus, new Vector3(i - 3.5f, 0.2f, 25f), false)).ToArray();

        FanusIsikGorseli fig = fanus.AddComponent<FanusIsikGorseli>();
        fig.fanusIsiklari = new[] { Obje("FanusIsik1", fanus, new Vector3(-2f, 3f, 26f)).AddComponent<Light>(),
            Obje("FanusIsik2", fanus, new Vector3(2f, 3f, 26f)).AddComponent<Light>() };
        fig.isikSlider = isik;
        fig.siddetSlider = siddet;
        fig.spektrumRenkleri = Spektrum();

        // The oxygen market: 1 potato -> 60 s, 3 -> 90 s, 5 -> 120 s.
        GameObject market = Obje("Market", null, new Vector3(20f, 1f, 0f));
        Kutu(market, new Vector3(4f, 4f, 4f), true);
        OksijenMarket om = market.AddComponent<OksijenMarket>();
        om.ucanYaziObjesi = Isaret("MarketYazi", market, "");
        om.bilgiYazisi = om.ucanYaziObjesi.GetComponent<TextMeshProUGUI>();
        om.oxygenManager = osm;
        foreach ((int patates, float oksijen) in new[] { (1, 60f), (3, 90f), (5, 120f) })
            om.seviyeListesi.Add(new OksijenSeviyeVerisi { gerekenPatates = patates, hedefMaxOksijen = oksijen });

        AnahtarManager am = Obje("AnahtarManager").AddComponent<AnahtarManager>();
        am.bildirimPaneli = anahtarBildirim;
        am.bildirimMetni = anahtarYazi;

        for (int i = 1; i <= 4; i++)
        {
            GameObject kasa = Obje("Kasa" + i, null, new Vector3(-20f, 1f, 10f * (i - 1)));
            Kutu(kasa, new Vector3(2f, 2f, 2f), true);
            Kasa k = kasa.AddComponent<Kasa>();
            k.kasaID = "Kasa" + i;
            k.sesKaynagi = Kaynak(kasa);
            k.anahtarSesi = Klip("AnahtarSesi");
        }

        GameObject kapi = Obje("KilitliKapi", null, new Vector3(0f, 1f, -20f));
        Kutu(kapi, new Vector3(4f, 4f, 4f), true);
        kapi.AddComponent<Animator>();
        KilitliKapi kk = kapi.AddComponent<KilitliKapi>();
        kk.kapiAnahtarObjeleri = Enumerable.Range(1, 4).Select(i => Obje("KapiAnahtari" + i, kapi)).ToArray();
        kk.sesKaynagi = Kaynak(kapi);
        kk.acilmaSesi = Klip("KapiAcilma");
        kk.kapanmaSesi = Klip("KapiKapanma");

        GameObject isinlayici = Obje("Isinlayici", null, new Vector3(20f, 1f, 20f));
        Kutu(isinlayici, new Vector3(2f, 2f, 2f), true);
        Teleporter tp = isinlayici.AddComponent<Teleporter>();
        tp.interactObject = Isaret("IsinlayiciYazi", isinlayici, "[F] Gir");
        GameObject hedef = Obje("IsinlanmaHedefi", null, new Vector3(50f, 1f, 50f));
        hedef.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        tp.teleportDestination = hedef.transform;

        // The tutorial: two panels for each part, two markers and the camera that watches the plants.
        GameObject egitim = Obje("Egitim");
        TutorialManager tm = egitim.AddComponent<TutorialManager>();
        tm.terminalPanelleri = new[] { Panel("EgitimTerminal1", egitim, "Terminale hoş geldin! Fanusta patates yetiştireceğiz. (Sol tık: devam)"),
            Panel("EgitimTerminal2", egitim, "[F] ile terminali aç: ışık 700 nm, şiddet % 100, sıcaklık 32 °C, su 1 L, CO2 1 mol; sonra Onayla.") };
        tm.marketPanelleri = new[] { Panel("EgitimMarket1", egitim, "Hasat tamam! Patatesler envanterinde."),
            Panel("EgitimMarket2", egitim, "Şimdi sarı işaretli markete git ve [F] ile oksijen tankını geliştir.") };
        tm.finalPanelleri = new[] { Panel("EgitimFinal1", egitim, "Tebrikler! Tankın artık daha büyük."),
            Panel("EgitimFinal2", egitim, "Eğitim bitti. Mars'ta bol şans!") };
        tm.terminalHedefNoktasi = terminal.transform;
        tm.marketHedefNoktasi = market.transform;
        tm.sariIsaretciler = new[] { Isaretci("TerminalIsaretci", new Vector3(0f, 4f, 20f)), Isaretci("MarketIsaretci", new Vector3(20f, 4f, 0f)) };
        tm.oyuncuKamerasi = kamera;
        GameObject patatesKamera = Obje("PatatesKamera", null, new Vector3(0f, 3f, 21f), false);
        patatesKamera.tag = "MainCamera";
        tm.patatesKamerasi = patatesKamera.AddComponent<Camera>();
        patatesKamera.transform.LookAt(fanus.transform);
        tm.playerController = pc;
        tm.fanusManager = fm;
        tm.terminalEtkilesim = te;

        Host.Load();
        // The first frame runs before the player can act: Start, then the first Update.
        Host.Frame();
    }

    private static GameObject Obje(string ad, GameObject ebeveyn = null, Vector3? konum = null, bool aktif = true)
    {
        GameObject g = new GameObject(ad);
        if (ebeveyn != null) g.transform.SetParent(ebeveyn.transform, false);
        if (konum.HasValue) g.transform.position = konum.Value;
        g.SetActive(aktif);
        return g;
    }

    private static void Kutu(GameObject g, Vector3 boyut, bool tetik)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = boyut;
        c.isTrigger = tetik;
    }

    private static TextMeshProUGUI Yazi(string ad, GameObject ebeveyn, string metin = "")
    {
        TextMeshProUGUI t = Obje(ad, ebeveyn).AddComponent<TextMeshProUGUI>();
        t.text = metin;
        return t;
    }

    private static GameObject Panel(string ad, GameObject ebeveyn, string metin)
    {
        GameObject p = Obje(ad, ebeveyn, null, false);
        p.AddComponent<TextMeshProUGUI>().text = metin;
        return p;
    }

    // A floating prompt that turns to the camera.
    private static GameObject Isaret(string ad, GameObject ebeveyn, string metin)
    {
        GameObject g = Obje(ad, ebeveyn, ebeveyn.transform.position + new Vector3(0f, 1.5f, 0f));
        g.AddComponent<TextMeshProUGUI>().text = metin;
        g.AddComponent<LookAtCamera>();
        return g;
    }

    private static GameObject Isaretci(string ad, Vector3 konum)
    {
        GameObject g = Obje(ad, null, konum);
        g.AddComponent<Renderer>().sharedMaterial.color = Color.yellow;
        return g;
    }

    private static Button Buton(string ad, GameObject ebeveyn, UnityAction eylem)
    {
        Button b = Obje(ad, ebeveyn).AddComponent<Button>();
        b.onClick.AddListener(eylem);
        return b;
    }

    private static Slider SliderYap(string ad, GameObject ebeveyn, float min, float max, UnityAction<float> eylem, bool tam = false)
    {
        Slider s = Obje(ad, ebeveyn).AddComponent<Slider>();
        s.wholeNumbers = tam;
        s.maxValue = max;
        s.minValue = min;
        if (eylem != null) s.onValueChanged.AddListener(eylem);
        return s;
    }

    private static TMP_Dropdown Secenekler(string ad, GameObject ebeveyn, UnityAction<int> eylem)
    {
        TMP_Dropdown d = Obje(ad, ebeveyn).AddComponent<TMP_Dropdown>();
        foreach (string s in new[] { "30", "60", "120", "Sınırsız" }) d.options.Add(new TMP_Dropdown.OptionData(s));
        d.onValueChanged.AddListener(eylem);
        return d;
    }

    private static AudioSource Kaynak(GameObject g, string klip = null)
    {
        AudioSource a = g.AddComponent<AudioSource>();
        if (klip != null) a.clip = Klip(klip);
        return a;
    }

    private static AudioClip Klip(string ad) => AudioClip.Create(ad, 1, 1, 44100, false);

    // The visible spectrum from 380 to 780 nm.
    private static Gradient Spektrum()
    {
        Gradient g = new Gradient();
        g.SetKeys(new[]
        {
            new GradientColorKey(new Color(0.5f, 0f, 1f), 0f),
            new GradientColorKey(new Color(0f, 0f, 1f), 0.15f),
            new GradientColorKey(new Color(0f, 1f, 1f), 0.275f),
            new GradientColorKey(new Color(0f, 1f, 0f), 0.325f),
            new GradientColorKey(new Color(1f, 1f, 0f), 0.5f),
            new GradientColorKey(new Color(1f, 0f, 0f), 0.6625f),
            new GradientColorKey(new Color(0.5f, 0f, 0f), 1f),
        }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
        return g;
    }
}

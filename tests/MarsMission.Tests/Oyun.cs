using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene as the program does and plays typed commands on it, returning what was
/// printed.
/// </summary>
public static class Oyun
{
    private static readonly Komutcu komutcu = new Komutcu();

    /// <summary>A new start of the program; with no PlayerPrefs file, unless the run goes on with the last one's.</summary>
    public static void Baslat(bool ayniKlasor = false)
    {
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "marsmission-tests")).FullName);
        if (!ayniKlasor) File.Delete(PlayerPrefs.FileName);
        Kasa.toplananKasalar = new List<string>();
        AnahtarManager.toplananAnahtar = 0;
        SaveManager.isLoading = false;
        TutorialManager.Instance = null;
        Oynat(() => Sahne.Kur());
    }

    /// <summary>The run ends, writing PlayerPrefs as the program does, and a new one starts in the same folder.</summary>
    public static void YenidenBaslat()
    {
        PlayerPrefs.Save();
        Baslat(true);
    }

    /// <summary>A new game, with the tutorial switched off in the settings unless it is wanted.</summary>
    public static string YeniOyun(bool egitim = false) =>
        Komut(egitim ? "click YeniOyun" : "click Ayarlar\nset EgitimToggle off\nclick AyarlarKapat\nclick YeniOyun");

    public static string Komut(string satirlar) => Oynat(() =>
    {
        foreach (string satir in satirlar.Split('\n')) komutcu.Calistir(satir);
    });

    public static string Ekran() => komutcu.Ekran();

    public static GameObject Bul(string ad) => Sahne.Bul(ad);

    public static T Bul<T>(string ad) => Sahne.Bul(ad).GetComponent<T>();

    public static string Yazi(string ad) => Bul<TMPro.TMP_Text>(ad).text;

    public static int Say(string cikti, string parca) => cikti.Split(parca).Length - 1;

    private static string Oynat(Action eylem)
    {
        StringWriter yazi = new StringWriter();
        TextWriter onceki = Console.Out;
        Console.SetOut(yazi);
        try
        {
            eylem();
        }
        finally
        {
            Console.SetOut(onceki);
        }
        string cikti = yazi.ToString();
        Assert.DoesNotContain("Exception", cikti);
        return cikti;
    }
}

using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's keyboard, mouse and screen: each typed command sets its input, then frames run at 50 a
/// second of game time; show prints what a player perceives.
/// </summary>
public sealed class Komutcu
{
    private static readonly CultureInfo Sayi = CultureInfo.InvariantCulture;

    public void Calistir(string satir)
    {
        satir = satir.Trim();
        if (satir.Length == 0 || satir.StartsWith("#")) return;
        Console.WriteLine("> " + satir);
        string[] p = satir.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Uygula(p);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine($"? {satir}: {e.Message}");
        }
    }

    private void Uygula(string[] p)
    {
        switch (p[0])
        {
            case "wait":
                Kareler(Saniye(p[1]));
                break;
            case "press":
                KeyCode tus = Tus(p[1]);
                Input.KeyDown(tus);
                Kareler(1);
                Input.KeyUp(tus);
                break;
            case "hold":
                KeyCode[] tuslar = p[1].Split('+').Select(Tus).ToArray();
                foreach (KeyCode t in tuslar) Input.KeyDown(t);
                Kareler(Saniye(p[2]));
                foreach (KeyCode t in tuslar) Input.KeyUp(t);
                break;
            case "look":
                Input.MouseMove(float.Parse(p[1], Sayi), float.Parse(p[2], Sayi));
                Kareler(1);
                break;
            case "click":
                Button b = Bilesen<Button>(p[1]);
                if (Kullanilir(b)) b.onClick.Invoke();
                Kareler(1);
                break;
            case "set":
                Ayarla(p[1], p[2]);
                Kareler(1);
                break;
            case "goto":
                GameObject oyuncu = Sahne.Bul("Oyuncu");
                oyuncu.transform.position = Nesne(p[1]).transform.position;
                oyuncu.GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                Kareler(1);
                break;
            case "send":
                if (p.Length > 3) Nesne(p[1]).SendMessage(p[2], float.Parse(p[3], Sayi));
                else Nesne(p[1]).SendMessage(p[2]);
                Kareler(1);
                break;
            case "show":
                Console.Write(Ekran());
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    public void Kareler(int adet)
    {
        for (int i = 0; i < adet && !Host.QuitRequested; i++) Host.Frame();
    }

    private static int Saniye(string s) => (int)Math.Round(double.Parse(s, Sayi) / Host.FrameTime);

    private static KeyCode Tus(string ad) => Enum.Parse<KeyCode>(ad, true);

    private static GameObject Nesne(string ad) => Sahne.Bul(ad) ?? throw new ArgumentException("no object " + ad);

    private static T Bilesen<T>(string ad) => Nesne(ad).GetComponent<T>() ?? throw new ArgumentException($"{ad} is no {typeof(T).Name}");

    // A user reaches only a shown, interactable widget.
    private static bool Kullanilir(Selectable s) => s.gameObject.activeInHierarchy && s.interactable;

    private static void Ayarla(string ad, string deger)
    {
        Selectable s = Bilesen<Selectable>(ad);
        if (!Kullanilir(s)) return;
        if (s is Slider slider) slider.value = float.Parse(deger, Sayi);
        else if (s is Toggle toggle) toggle.isOn = deger is "on" or "1" or "true";
        else if (s is TMP_Dropdown d)
        {
            int i = d.options.FindIndex(o => o.text == deger);
            d.value = i >= 0 ? i : int.Parse(deger, Sayi);
        }
    }

    public string Ekran()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"--- screen at {Time.time.ToString("F2", Sayi)} s ---");
        foreach (GameObject g in Host.Objects.Where(g => g.transform.parent == null)) Yaz(sb, g.transform, 0);

        Transform oyuncu = Sahne.Bul("Oyuncu").transform;
        float egim = Sahne.Bul("OyuncuKamera").transform.localRotation.eulerAngles.x;
        Camera kamera = Camera.main;
        sb.AppendLine(F("player {0} facing {1:F0}°, camera pitch {2:F0}°", oyuncu.position, oyuncu.rotation.eulerAngles.y, egim > 180f ? egim - 360f : egim));
        sb.AppendLine(kamera != null ? F("camera {0}, field of view {1:F0}", kamera.name, kamera.fieldOfView) : "camera none");
        sb.AppendLine(F("cursor {0}{1}, time scale {2}, volume {3:F2}, frame cap {4} (vSync {5}), fog {6} {7:F4}",
            Cursor.lockState, Cursor.visible ? " visible" : "", Time.timeScale, AudioListener.volume,
            Application.targetFrameRate, QualitySettings.vSyncCount, RenderSettings.fog ? "on" : "off", RenderSettings.fogDensity));
        return sb.ToString();
    }

    private static void Yaz(StringBuilder sb, Transform t, int derinlik)
    {
        if (!t.gameObject.activeSelf) return;
        string[] neler = t.gameObject.GetComponents<Component>().Select(Goster).Where(s => s != null).ToArray();
        sb.Append(new string(' ', 2 * derinlik)).Append(t.name);
        sb.AppendLine(neler.Length > 0 ? ": " + string.Join(", ", neler) : "");
        for (int i = 0; i < t.childCount; i++) Yaz(sb, t.GetChild(i), derinlik + 1);
    }

    private static string Goster(Component c)
    {
        string kapali = c is Selectable s && !s.interactable ? " (not interactable)" : "";
        switch (c)
        {
            case TMP_Text t: return "\"" + t.text.Replace("\n", " / ") + "\"";
            case Slider sl: return F("slider {0:0.##} of {1:0.##}-{2:0.##}", sl.value, sl.minValue, sl.maxValue) + kapali;
            case Button: return "button" + kapali;
            case Toggle tg: return "toggle " + (tg.isOn ? "on" : "off") + kapali;
            case TMP_Dropdown d: return $"dropdown \"{d.options[d.value].text}\"" + kapali;
            case Image im: return F("image fill {0:F3} {1}", im.fillAmount, im.color);
            case RawImage r: return r.texture != null ? $"texture {r.texture.width}x{r.texture.height}" : "image";
            case Light l: return F("light {0} intensity {1:F2}", l.color, l.intensity);
            case Animator a: return "animator " + string.Join(" ", a.Bools.Select(kv => $"{kv.Key}={kv.Value}"));
            case Renderer r: return r.enabled ? F("visible, colour {0}", r.sharedMaterial.color) : "hidden";
            case CanvasGroup cg: return F("alpha {0:F2}", cg.alpha);
            case Camera k: return F("camera, field of view {0:F0}", k.fieldOfView);
            default: return null;
        }
    }

    private static string F(string bicim, params object[] args) => string.Format(Sayi, bicim, args);
}

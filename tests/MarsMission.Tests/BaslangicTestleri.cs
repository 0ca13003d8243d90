/*
 * Checks the path from the main menu into play through the host: clicking YeniOyun and waiting
 * must remove the menu and show full health, full hunger, the player at (0, 1, 0) and the player
 * camera.
 */
using Xunit;

public class BaslangicTestleri
{
    [Fact]
    public void MenudenYeniOyunHuduGosterir()
    {
        Oyun.Baslat();
        string menu = Oyun.Komut("show");
        Assert.Contains("YeniOyun: button", menu);
        // Split keeps only the text before the first "player", so the menu listing itself must not
        // name Oyuncu.
        Assert.DoesNotContain("Oyuncu", menu.Split("player")[0]);

        Oyun.Komut("click YeniOyun\nwait 2");
        string ekran = Oyun.Ekran();
        Assert.DoesNotContain("AnaMenu", ekran);
        Assert.Contains("CanYazi: \"Can 100/100\"", ekran);
        Assert.Contains("YemekYazi: \"Açlık 10/10\"", ekran);
        Assert.Contains("player (0.00, 1.00, 0.00)", ekran);
        Assert.Contains("camera OyuncuKamera", ekran);
    }
}

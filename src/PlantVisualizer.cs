using UnityEngine;

/// <summary>
/// Shows exactly one growth model, picked from the growth percentage.
/// </summary>
public class PlantVisualizer : MonoBehaviour
{
    [Tooltip("Sırasıyla: 0=Boş, 1=Küçük, 2=Orta, 3=Büyük, 4=Patates(Hasat)")]
    public GameObject[] growthStageModels;

    void Start()
    {
        // EĞER SAVE MANAGER İŞLEM YAPIYORSA BAŞLARKEN İLK 0 MODELİNİ AÇMAYIP HAFIZADAKİ BÜYÜK GÖVDEYİ EZMESİN
        if (SaveManager.isLoading) return;

        // Başlangıçta boş (0. indeks) görseli aktif et, diğerlerini kapat
        SetGrowthStage(0);
    }

    public void YuzdeyeGoreGuncelle(float anlikYuzde, bool tohumEkiliMi)
    {
        // Eğer growthStageModels dizisi tamamen boşsa, hiçbir şey yapma
        if (growthStageModels == null || growthStageModels.Length == 0) return;

        int hedefEvreIndex = 0;

        // An unplanted plot always shows model 0 whatever the percentage; e.g. 70 percent planted
        // shows model 3.
        if (!tohumEkiliMi)
        {
            hedefEvreIndex = 0; // Toprak boş, model 0
        }
        else if (anlikYuzde >= 100f)
        {
            hedefEvreIndex = 4; // Hasada hazır, Model 4
        }
        else if (anlikYuzde >= 66f)
        {
            hedefEvreIndex = 3; // 66-99 arası Model 3
        }
        else if (anlikYuzde >= 33f)
        {
            hedefEvreIndex = 2; // 33-65 arası Model 2
        }
        else // 33'ün altı
        {
            hedefEvreIndex = 1; // Model 1
        }

        // The array needs at least 5 entries for every stage to appear; a missing index just hides
        // all models.
        SetGrowthStage(hedefEvreIndex);
    }

    private void SetGrowthStage(int stageIndex)
    {
        for (int i = 0; i < growthStageModels.Length; i++)
        {
            if (growthStageModels[i] != null)
            {
                // Sadece hedef index'teki modeli aç, geri kalanları tamamen kapat
                growthStageModels[i].SetActive(i == stageIndex);
            }
        }
    }
}

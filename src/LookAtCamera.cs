using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    /// <summary>
    /// This needs a camera tagged MainCamera, or Camera.main is null and this throws every frame.
    /// </summary>
    void Update()
    {
        // Yazı tahtaları her zaman oyuncuya tam karşıdan bakacak.
        // Muhteşem bir matematiksel formül gerekmiyor, basitçe lookAt komutunu repeat ile her zaman oyuncuya dönmeleri için ayarlıyoruz.
        transform.LookAt(Camera.main.transform);

        // (Bu eksik olursa zaten her zaman ya rotation = look at (kameranın kendi rotation)) 
        // olacağı için yazı ters görünür, yukarı yukarı sağa sola dönmelerini engelliyoruz
        transform.rotation = Camera.main.transform.rotation;
    }
}

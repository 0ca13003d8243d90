/*
 * Scrolls a wall's texture over time and fades the wall in as the player nears its surface. Start
 * caches the renderer, collider, a material instance and its base color, then starts the wall
 * fully transparent, with emission off and the renderer disabled. Each Update maps the player's
 * distance from the collider's nearest point to an alpha capped by maxAlphaLimit, then drives
 * color, emission and renderer visibility from that alpha. The player is looked up by the "Player"
 * tag once, in Start.
 */
using UnityEngine;

public class BorderAnimasyon : MonoBehaviour
{
    private Renderer duvarRenderer;
    private Collider duvarCollider; // Duvarın fiziksel sınır çizgisini hesaplamak için
    private Transform oyuncu;

    private Material kalkanMat;
    private Color anaRenk;

    [Header("Kayma Hızı Ayarları")]
    public float xHizi = 0.5f; 
    public float yHizi = 0.5f; 

    [Header("Mesafe Ayarları")]
    public float gorunmeBaslangic = 70f;
    public float tamGorunmeMesafesi = 5f;

    [Header("Görünürlük Sınırı")]
    [Range(0f, 1f)]
    public float maxAlphaLimit = 0.58f;

    void Start()
    {
        duvarRenderer = GetComponent<Renderer>();
        duvarCollider = GetComponent<Collider>();

        if (duvarRenderer != null)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // color and offset changes below leave other objects that share the material
            // untouched.
            kalkanMat = duvarRenderer.material;
            anaRenk = kalkanMat.color;
            
            // Başlangıçta tam şeffaf
            Color temizRenk = anaRenk;
            temizRenk.a = 0f;
            kalkanMat.color = temizRenk;
            
            // Işığı söndürüyoruz ki görünmesin
            kalkanMat.SetColor("_EmissionColor", Color.black);
            
            duvarRenderer.enabled = false; 
        }

        GameObject hedef = GameObject.FindGameObjectWithTag("Player");
        if (hedef != null) oyuncu = hedef.transform;
    }

    void Update()
    {
        // If there is no Renderer or Collider, or no Player was found in Start, every frame stops
        // here, because the player is never searched for again.
        if (kalkanMat == null || duvarCollider == null || oyuncu == null) return;

        // --- SÜREKLİ KAYAN DOKU ---
        // Zamana bağlı olarak dokunun X ve Y ofsetlerini sürekli artırıyoruz
        float kaymaZamani = Time.time * 0.2f;
        Vector2 offset = new Vector2(kaymaZamani * xHizi, kaymaZamani * yHizi);
        kalkanMat.SetTextureOffset("_MainTex", offset);

        // --- GÖRÜNÜRLÜK MESAFE HESABI ---
        if (!oyuncu.gameObject.activeInHierarchy)
        {
            // The texture offset above has already moved this frame, so the scroll carries on
            // while the wall is hidden.
            duvarRenderer.enabled = false;
            return; 
        }

        // Distance is measured to the wall's surface rather than its center, and a player inside
        // the collider gets distance 0.
        Vector3 enYakinNokta = duvarCollider.ClosestPoint(oyuncu.position);
        float mesafe = Vector3.Distance(enYakinNokta, oyuncu.position);
        
        float hesaplananAlpha = 0f;

        if (mesafe < gorunmeBaslangic)
        {
            // The range runs from far to near, so t grows as the player approaches: at 37.5 with
            // the defaults 70 and 5, t = 0.5, SmoothStep gives 0.5, and the cap makes it 0.29; at
            // 5 or closer the alpha reaches 0.58.
            float t = Mathf.InverseLerp(gorunmeBaslangic, tamGorunmeMesafesi, mesafe);
            hesaplananAlpha = Mathf.SmoothStep(0f, 1f, t);
            
            hesaplananAlpha *= maxAlphaLimit; // Sınırı uygula
        }

        // Alpha ayarını renge işle
        Color currentRenk = anaRenk;
        currentRenk.a = hesaplananAlpha;
        kalkanMat.color = currentRenk;

        // Işığı da alpha ile doğru orantılı yap
        if (hesaplananAlpha > 0.01f)
        {
            // Emission is the base color scaled by alpha, so the glow fades together with the
            // transparency; below 0.01 the renderer is switched off instead of drawing an almost
            // invisible wall.
            duvarRenderer.enabled = true;
            // Işığı da aynı alpha deki şiddetle parlat
            kalkanMat.SetColor("_EmissionColor", anaRenk * hesaplananAlpha);
        }
        else
        {
            duvarRenderer.enabled = false;
        }
    }
}

/*
 * A pickup that bobs in place. When a Player-tagged collider touches it, it gives GameManager
 * either a card word with points or an energy amount, then destroys itself.
 */
using UnityEngine;

/// <summary>
/// Loteria card or energy fragment that the player picks up by touching it.
/// It bobs gently, snapped to 1/16 units.
/// </summary>
public class Collectible : MonoBehaviour
{
    public enum Kind { LoteriaCard, Energy }

    public Kind kind = Kind.LoteriaCard;
    [Tooltip("Palabra en inglés que aprende el jugador, por ejemplo THE SUN.")]
    public string word = "THE SUN";
    public int points = 10;
    public int energy = 1;

    [Header("Flotar (solo visual)")]
    public float bobHeight = 0.12f;
    public float bobSpeed = 2.5f;

    Vector3 start;

    void Start()
    {
        start = transform.localPosition;
    }

    void Update()
    {
        float y = Mathf.Sin(Time.time * bobSpeed) * bobHeight;
        // The offset is rounded to a multiple of 1/16: y = 0.1 becomes round(1.6) = 2, which gives
        // 0.125. With bobHeight 0.12 the peak is also 0.125.
        transform.localPosition = start + new Vector3(0, Mathf.Round(y * 16f) / 16f, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;

        GameManager gm = GameManager.Instance;
        if (gm != null)
        {
            if (kind == Kind.LoteriaCard) gm.CollectCard(word, points);
            else gm.CollectEnergy(energy);
        }

        // The object is destroyed even when GameManager.Instance is null, so it disappears without
        // giving anything.
        Destroy(gameObject);
    }
}

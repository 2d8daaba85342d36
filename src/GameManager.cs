using UnityEngine;

/// <summary>
/// Recibe lo que el jugador recoge en el nivel: cartas de lotería y energía.
/// Placed once in a level scene; Collectible finds it through Instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    /// <summary>The card's points go to the score and its English word is shown.</summary>
    public void CollectCard(string word, int points)
    {
        GameSession.I.AddScore(points);
        GameUI.I.Toast($"+{points}  {word}", true);
        GameUI.I.PlayPickup();
    }

    public void CollectEnergy(int amount)
    {
        GameSession.I.AddEnergy(amount);
    }
}

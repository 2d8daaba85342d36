/// <summary>
/// Enumerates clue and level identifiers; each begins with a Personalizada/Personalizado member.
/// </summary>
public enum ClueId
{
    Personalizada,
    N1_Escritorio, N1_Poster, N1_Camara, N1_Collar,
    N2_Fotografia, N2_Carta,
    N3_Hoja1, N3_Hoja2, N3_Hoja3, N3_Hoja4, N3_Hoja5
}

public enum LevelId
{
    Personalizado, Nivel1, Nivel2, Nivel3
}

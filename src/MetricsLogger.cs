using System.Globalization;
using UnityEngine;

/// <summary>
/// Métricas de aprendizaje: una línea en el log por cada respuesta y por cada
/// pregunta resuelta, con el mismo prefijo que usa DemoEnd.
/// </summary>
public static class MetricsLogger
{
    const string Prefix = "[METRIC LOG] ";

    /// <summary>One answer to a question; attempt counts from 1.</summary>
    public static void LogAnswer(string id, int attempt, string answer, bool correct)
    {
        Debug.Log(Prefix + id + " attempt=" + attempt + " answer=\"" + answer + "\" correct=" + correct);
    }

    /// <summary>A solved question, or the whole demo, with the seconds it took.</summary>
    public static void Log(string id, int attempts, bool success, float seconds)
    {
        Debug.Log(Prefix + id + " attempts=" + attempts + " success=" + success + " seconds=" + seconds.ToString("0.0", CultureInfo.InvariantCulture));
    }
}

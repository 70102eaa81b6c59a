using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds "SampleScene" with the example's own scene code, as the program does, and plays frames on it.
/// </summary>
public abstract class Partida
{
    protected static readonly string prefs = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt");
    protected gamemanager gm;

    static Partida()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Escenes.Registrar();
    }

    protected Partida()
    {
        foreach (KeyCode tecla in Enum.GetValues<KeyCode>()) Input.Release(tecla);
        Time.timeScale = 1f;
        Host.quit = false;
        Host.Load("SampleScene");
        gm = UnityEngine.Object.FindObjectOfType<gamemanager>();
    }

    protected static void Run(float segons)
    {
        for (int i = (int)Math.Round(segons * 60f); i > 0; i--) Host.Frame();
    }

    /// <summary>Plays frames until the condition holds, for at most that many seconds.</summary>
    protected static bool Fins(Func<bool> condicio, float segons = 10f)
    {
        for (int i = (int)(segons * 60f); i > 0 && !condicio(); i--) Host.Frame();
        return condicio();
    }

    protected static void Clic(string nom)
    {
        Button boto = GameObject.Find(nom)?.GetComponent<Button>();
        Assert.True(boto != null, nom + " is not on screen");
        boto.onClick.Invoke();
    }

    protected static GameObject Posar(GameObject prefab, float x, float y, float z = 0f) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);

    protected static int Vius<T>() => Host.Active().Count(g => g.GetComponent<T>() != null);

    protected static GameObject[] Amb(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>No spawns and no shots: the test places what it needs, standing still unless it says otherwise.</summary>
    protected void Quiet()
    {
        gm.spawner.Enemig1Top = gm.spawner.Enemig2Top = -1e6f;
        gm.spawner.tempsEnemig3 = 1e6f;
        gm.Jugador.tempsDeRecarrega = 1e6f;
        gm.enemig1.velocitatEnemic = gm.enemig2.velocitatEnemic = 0f;
    }

    /// <summary>Fills the experience bar, which opens the upgrade menu on the next frame.</summary>
    protected void LevelUp()
    {
        gm.Experiencia = gm.experienciaMaxima;
        Run(1 / 60f);
    }

    protected static void Near(Vector3 esperat, Vector3 real, float marge = 0.05f) =>
        Assert.True(Vector3.Distance(esperat, real) < marge, $"expected {esperat}, was {real}");
}

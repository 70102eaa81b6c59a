// The start: the host of the game on the engine stand-in. It builds the scenes, starts on the title screen
// and plays frames from the commands typed on standard input, one a line (see README).
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The scenes must be registered before Host.Load can build the title scene by name.
Escenes.Registrar();
Host.Load("inici_joc");
string linia;
// The loop ends when Host.quit is set or standard input runs out.
while (!Host.quit && (linia = Console.ReadLine()) != null)
{
    // At most two parts, the command and the rest; the rest may keep leading spaces, hence the
    // Trim below.
    string[] parts = linia.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and lines starting with # are skipped.
    if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
    string arg = parts.Length > 1 ? parts[1].Trim() : "";
    try
    {
        switch (parts[0])
        {
            case "run":
                // A count of 0 or less plays no frame, and a quit stops the count early.
                for (int i = int.Parse(arg); i > 0 && !Host.quit; i--) Host.Frame();
                break;
            case "hold":
                // Key names are matched case-insensitively; an unknown one throws
                // ArgumentException, which is caught below.
                Input.Hold(Enum.Parse<KeyCode>(arg, true));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(arg, true));
                break;
            case "press":
                Input.Press(Enum.Parse<KeyCode>(arg, true));
                break;
            case "click":
                // Find only sees active objects, so a button in a hidden panel is reported as not
                // on screen; a found one has its listeners invoked directly.
                Button boto = GameObject.Find(arg)?.GetComponent<Button>();
                if (boto == null) Console.WriteLine("No button '" + arg + "' is on screen");
                else boto.onClick.Invoke();
                break;
            case "choose":
                // The first active dropdown is used; its onValueChanged is raised explicitly after
                // value is set.
                TMP_Dropdown llista = UnityEngine.Object.FindObjectOfType<TMP_Dropdown>();
                int opcio = int.Parse(arg);
                if (llista == null || opcio < 0 || opcio >= llista.options.Count) Console.WriteLine("No option " + opcio + " is on screen");
                else
                {
                    llista.value = opcio;
                    llista.onValueChanged.Invoke(opcio);
                }
                break;
            case "state":
                Console.WriteLine(Estat());
                break;
            default:
                Console.WriteLine("Unknown command: " + parts[0] + " (run N, hold/release/press KEY, click NAME, choose N, state)");
                break;
        }
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException)
    {
        // Only bad numbers and key names are reported here; an OverflowException from int.Parse is
        // neither, so it ends the program.
        Console.WriteLine("Bad argument '" + arg + "': " + e.Message);
    }
}
Application.Quit();

// One line of what the screen shows.
static string Estat()
{
    string estat = $"scene={Host.scene} time={Time.time:0.00} scale={Time.timeScale}";
    gamemanager gm = UnityEngine.Object.FindObjectOfType<gamemanager>();
    // On the title screen there is no gamemanager, so the line holds only scene, time, scale and
    // buttons.
    if (gm != null)
    {
        string[] panells = { "barraVida", "panelKills", "menuPause", "menuPauseSecundario", "panelScreen", "panelGameOver", "upgradeMenu" };
        // Prefabs are outside the scene list, so only spawned, active enemies are counted.
        int Vius<T>() => Host.Active().Count(g => g.GetComponent<T>() != null);
        // The player destroys itself once JugadorMort is set, so no Player-tagged object means
        // dead.
        GameObject jugador = GameObject.FindGameObjectWithTag("Player");
        estat += $" health={gm.vidaIMG.fillAmount:0.00} exp={gm.ExperienciaIMG.fillAmount:0.00} level={gm.nivel}"
            + $" score={gm.puntuacioTXT.text} record={gm.puntuacioRecord.text} final={gm.puntuacioActualTXT.text}"
            + $" kills={gm.puntuacioE1.text}/{gm.puntuacioE2.text}/{gm.puntuacioE3.text}"
            + $" panels=[{string.Join(",", panells.Where(p => GameObject.Find(p) != null))}]"
            + $" enemies={Vius<Enemig1>()}/{Vius<Enemig2>()}/{Vius<Enemig3>()}/{Vius<Enemig4>()}"
            + $" player={(jugador != null ? jugador.transform.position.ToString() : "dead")}"
            + $" camera={GameObject.Find("Main Camera").transform.position}"
            + $" axe={(gm.AzadaObject.activeSelf ? "shown" : "hidden")} magic={(gm.spawner.Magic.activeSelf ? "shown" : "hidden")}"
            + $" resolution={Screen.currentResolution} fullscreen={Screen.fullScreen}"
            + $" dropdown=[{string.Join(",", gm.resolucionesDropDown.options)}] value={gm.resolucionesDropDown.value}";
    }
    return estat + $" buttons=[{string.Join(",", Host.Active().Where(g => g.GetComponent<Button>() != null).Select(g => g.name))}]";
}

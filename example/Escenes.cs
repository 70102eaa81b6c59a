// The host's part of the engine: builds the game's scenes in code and wires every field, as the Unity
// editor's scenes and inspector would. Engine scenes and art are not written; objects have no looks.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Escenes
{
    /// <summary>Registers the scenes by their names in src/ and sets up the display.</summary>
    public static void Registrar()
    {
        // Host.Load looks a name up with the dictionary indexer, so loading a name that is not
        // registered here throws KeyNotFoundException.
        Host.scenes["inici_joc"] = IniciJoc;
        Host.scenes["SampleScene"] = SampleScene;
        Screen.resolutions = new[] { Res(1280, 720), Res(1600, 900), Res(1920, 1080) };
        Screen.SetResolution(1920, 1080, true);
    }

    static Resolution Res(int width, int height) => new Resolution { width = width, height = height };

    static void IniciJoc()
    {
        Boto("Jugar", null, () => SceneManager.LoadScene("SampleScene"));
        Boto("Sortir", null, Application.Quit);
    }

    /// <summary>
    /// Objects are made in the order their fields need them: prefabs first, then the player,
    /// spawner and axe, and last the gamemanager, which is handed all of them.
    /// </summary>
    static void SampleScene()
    {
        // Prefabs
        GameObject explosio = Host.Prefab(new GameObject("Explosio"));
        // Host.Prefab takes each prefab out of the scene list, so it never updates or collides;
        // only the clones made by Instantiate, which copy its tag, box and scripts, take part.
        GameObject exp = Prefab("Exp", "Untagged", 0.5f, false);
        exp.AddComponent<Exp>();
        GameObject healt = Prefab("Healt", "Untagged", 0.5f, false);
        healt.AddComponent<Healt>();
        // Bullets carry a Rigidbody2D because Jugador gives each clone a velocity, and the physics
        // step moves bodies by it.
        GameObject bala = Prefab("Bala", "Bala", 0.3f, true);
        bala.AddComponent<Rigidbody2D>();
        GameObject balaEnemiga = Prefab("BalaEnemiga", "BalaEnemiga", 0.3f, true);
        balaEnemiga.AddComponent<Rigidbody2D>();
        // Only Enemig1 is handed the Healt prefab.
        Enemig1 enemig1 = Prefab("Enemig1", "Enemig", 1f, true).AddComponent<Enemig1>();
        enemig1.velocitatEnemic = 2f;
        enemig1.cadaver = 1f;
        enemig1.Exp = exp;
        enemig1.Healt = healt;
        enemig1.explosio = explosio;
        Enemig2 enemig2 = Prefab("Enemig2", "Enemig", 1f, true).AddComponent<Enemig2>();
        enemig2.velocitatEnemic = 1.5f;
        enemig2.cadaver = 1f;
        enemig2.Exp = exp;
        enemig2.explosio = explosio;
        enemig2.proyectilPrefab = balaEnemiga;
        Enemig3 enemig3 = Prefab("Enemig3", "Enemig", 1.2f, true).AddComponent<Enemig3>();
        enemig3.velocitatEnemic = 1.5f;
        enemig3.cadaver = 1f;
        enemig3.Exp = exp;
        enemig3.explosio = explosio;
        Enemig4 enemig4 = Prefab("Enemig4", "Enemig", 1.5f, true).AddComponent<Enemig4>();
        enemig4.velocitatEnemic = 1f;
        enemig4.cadaver = 1f;
        enemig4.Exp = exp;
        enemig4.explosio = explosio;

        // The map
        GameObject jugador = Nou("Jugador", null, "Player");
        // The player's box is not a trigger, but enemies and bullets are, so those overlaps reach
        // Jugador as trigger messages; against the non-trigger walls it only gets collision
        // messages, and nothing pushes the two apart.
        Caixa(jugador, 1f, 1f, false);
        jugador.AddComponent<Rigidbody2D>();
        // The gamemanager field stays unset here because Jugador.Start finds it with
        // FindObjectOfType.
        Jugador scriptJugador = jugador.AddComponent<Jugador>();
        scriptJugador.balaPrefab = bala;
        GameObject camera = Nou("Main Camera", null);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.target = jugador.transform;
        follow.offset = new Vector3(0f, 0f, -10f);
        // Each tuple is (x, y, width, height): walls at y = ±12 are 25 by 1 and walls at x = ±12
        // are 1 by 25, so their inner faces at ±11.5 close a square round the origin.
        foreach ((float x, float y, float ample, float alt) in new[] { (0f, 12f, 25f, 1f), (0f, -12f, 25f, 1f), (12f, 0f, 1f, 25f), (-12f, 0f, 1f, 25f) })
        {
            GameObject mur = Nou("Bordes", null, "Bordes");
            mur.transform.position = new Vector3(x, y, 0f);
            Caixa(mur, ample, alt, false);
            mur.AddComponent<Bordes>();
        }
        // While inactive, the magic pickup is neither updated, found nor collided until it is
        // activated; on touch Jugador sets gm.mag and hides it again.
        GameObject magic = Nou("Magic", null, "Magic", false);
        magic.transform.position = new Vector3(0f, 6f, 0f);
        Caixa(magic, 1f, 1f, true);
        Spawner spawner = Nou("Spawner", null).AddComponent<Spawner>();
        spawner.puntsAparicio = new[] { Lloc(-9f, 9f), Lloc(9f, 9f), Lloc(-9f, -9f), Lloc(9f, -9f) };
        spawner.enemig1Prefab = enemig1.gameObject;
        spawner.enemig2Prefab = enemig2.gameObject;
        spawner.enemig3Prefab = enemig3.gameObject;
        spawner.enemig4Prefab = enemig4.gameObject;
        spawner.Magic = magic;
        GameObject azada = Nou("Azada", null, "azada", false);
        azada.transform.position = new Vector3(2f, 0f, 0f);
        Caixa(azada, 1f, 1f, true);
        Hacada hacada = azada.AddComponent<Hacada>();
        hacada.jugador = jugador;

        // The game manager and its UI
        gamemanager gm = Nou("gamemanager", null).AddComponent<gamemanager>();
        gm.vidaActual = gm.vidaMaxima = 1000f;
        gm.ExisPeVelocitat = 10f;
        gm.Jugador = scriptJugador;
        gm.spawner = spawner;
        gm.Azada = hacada;
        gm.AzadaObject = azada;
        gm.enemig1 = enemig1;
        gm.enemig2 = enemig2;
        gm.enemig3 = enemig3;
        gm.enemig4 = enemig4;
        gm.barraVida = Nou("barraVida", null);
        gm.vidaIMG = gm.barraVida.AddComponent<Image>();
        gm.ExperienciaIMG = Nou("barraExperiencia", null).AddComponent<Image>();
        gm.panelKills = Nou("panelKills", null);
        // The counters are children of panelKills, so hiding that panel hides them too, since
        // activeInHierarchy checks every parent.
        gm.puntuacioE1 = Text("kills1", gm.panelKills.transform);
        gm.puntuacioE2 = Text("kills2", gm.panelKills.transform);
        gm.puntuacioE3 = Text("kills3", gm.panelKills.transform);
        gm.puntuacioTXT = Text("puntuacio", gm.panelKills.transform);

        // Everything under the inactive pause menu, panelScreen included, cannot be found or
        // clicked until menuPause is activated; panelScreen is inactive itself too, so it needs
        // both.
        gm.menuPause = Nou("menuPause", null, "Untagged", false);
        gm.menuPauseSecundario = Nou("menuPauseSecundario", gm.menuPause.transform);
        Boto("Reiniciar", gm.menuPauseSecundario.transform, gm.inici);
        Boto("MenuPrincipal", gm.menuPauseSecundario.transform, gm.menu_principal);
        Boto("Sortir", gm.menuPauseSecundario.transform, gm.botosortir);
        Boto("Pantalla", gm.menuPauseSecundario.transform, () => { gm.MostrarScreen(); gm.RevisarResolucion(); });
        gm.panelScreen = Nou("panelScreen", gm.menuPause.transform, "Untagged", false);
        gm.toggle = Nou("pantallaCompleta", gm.panelScreen.transform).AddComponent<Toggle>();
        gm.resolucionesDropDown = Nou("resolucions", gm.panelScreen.transform).AddComponent<TMP_Dropdown>();
        // CambiarResolucion receives the chosen index; Program's choose command raises this event
        // itself after setting value.
        gm.resolucionesDropDown.onValueChanged.AddListener(gm.CambiarResolucion);
        Boto("Tornar", gm.panelScreen.transform, gm.SortirScreen);

        gm.panelGameOver = Nou("panelGameOver", null, "Untagged", false);
        gm.puntuacioActualTXT = Text("puntuacioFinal", gm.panelGameOver.transform);
        gm.puntuacioRecord = Text("record", gm.panelGameOver.transform);
        // These buttons share names with the pause menu's; GameObject.Find returns the first
        // active match in creation order, so while both panels show, a click by name reaches the
        // pause menu's copy.
        Boto("Reiniciar", gm.panelGameOver.transform, gm.inici);
        Boto("MenuPrincipal", gm.panelGameOver.transform, gm.menu_principal);
        Boto("Sortir", gm.panelGameOver.transform, gm.botosortir);

        gm.upgradeMenu = Nou("upgradeMenu", null, "Untagged", false);
        // The return point and the upgrade slots sit at y = -100, far outside the walled square.
        gm.puntoVolver = Lloc(0f, -100f);
        gm.puntosDeSpawn = new List<Transform> { Lloc(-3f, -100f), Lloc(0f, -100f), Lloc(3f, -100f) };
        gm.mejoras = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject mejora = Nou("Mejora" + i, gm.upgradeMenu.transform, "Mejora");
            mejora.transform.position = gm.puntoVolver.position;
            gm.mejoras.Add(mejora);
            // The listener comes from the FindGamemanager added after the button exists, so the
            // button is made with none and wired once find is set; its tag is M1, M2 or M3 by loop
            // index.
            Button boto = Boto("Millora" + i, mejora.transform, null);
            boto.gameObject.tag = "M" + i;
            FindGamemanager find = boto.gameObject.AddComponent<FindGamemanager>();
            find.boton = boto;
            find.gamemanager = gm;
            boto.onClick.AddListener(find.EjecutarFuncion);
        }
    }

    /// <summary>
    /// The GameObject constructor registers the object in the scene list; tag, parent and active
    /// flag follow, defaulting to Untagged, top-level and active.
    /// </summary>
    static GameObject Nou(string nom, Transform pare, string tag = "Untagged", bool actiu = true)
    {
        GameObject g = new GameObject(nom) { tag = tag };
        g.transform.parent = pare;
        g.SetActive(actiu);
        return g;
    }

    /// <summary>
    /// A square box of side mida, e.g. 1.5 for Enemig4, is added after the object leaves the scene
    /// list.
    /// </summary>
    static GameObject Prefab(string nom, string tag, float mida, bool trigger)
    {
        GameObject g = Host.Prefab(Nou(nom, null, tag));
        Caixa(g, mida, mida, trigger);
        return g;
    }

    static void Caixa(GameObject g, float ample, float alt, bool trigger)
    {
        BoxCollider2D caixa = g.AddComponent<BoxCollider2D>();
        caixa.size = new Vector2(ample, alt);
        caixa.isTrigger = trigger;
    }

    static Transform Lloc(float x, float y)
    {
        Transform lloc = Nou("Punt", null).transform;
        lloc.position = new Vector3(x, y, 0f);
        return lloc;
    }

    static Text Text(string nom, Transform pare) => Nou(nom, pare).AddComponent<Text>();

    static Button Boto(string nom, Transform pare, Action clic)
    {
        Button boto = Nou(nom, pare).AddComponent<Button>();
        if (clic != null) boto.onClick.AddListener(clic);
        return boto;
    }
}

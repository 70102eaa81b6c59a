/*
 * Tests that play the game's SampleScene frame by frame through the helpers in Partida. The
 * Partida constructor runs before each test: it reloads the scene and looks up gm again. A test
 * then changes gm and spawner fields, places prefabs with Posar and advances time. Run always
 * plays round(seconds × 60) frames, while Fins stops as soon as its condition holds. The checks
 * are on object counts, texts, positions and Time.timeScale. Input.Press counts for one frame, and
 * Input.Hold lasts until Input.Release.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game.</summary>
public class Feines : Partida
{
    [Fact]
    public void SpawnerBringsEnemiesToSpawnPointsUpToTheirCapsAndNoneWhilePaused()
    {
        // These are Quiet's values for tempsDeRecarrega and the enemy speeds, but spawning stays
        // on. Enemies therefore stay at the point where they appear, and the huge vidaActual keeps
        // the game going for all 50 seconds.
        gm.Jugador.tempsDeRecarrega = 1e6f;
        gm.enemig1.velocitatEnemic = gm.enemig2.velocitatEnemic = 0f;
        gm.vidaActual = 1e9f;
        // The Escape pause may take effect only after one spawn of each kind, so the check allows
        // at most one of each.
        Input.Press(KeyCode.Escape);
        Run(10f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Vius<Enemig1>() <= 1 && Vius<Enemig2>() <= 1);
        Input.Press(KeyCode.Escape);
        // The second Escape resumes the game, and 40 seconds (2400 frames) is long enough to reach
        // the caps of 10 and 3.
        Run(40f);
        Assert.Equal(10, Vius<Enemig1>());
        Assert.Equal(3, Vius<Enemig2>());
        var punts = gm.spawner.puntsAparicio.Select(p => p.position).ToList();
        // Assert.Contains compares exact Vector3 values, which works only because zero speed
        // leaves every enemy where it appeared.
        Assert.All(Host.Active().Where(g => g.GetComponent<Enemig1>() != null || g.GetComponent<Enemig2>() != null),
            e => Assert.Contains(e.transform.position, punts));
    }

    [Fact]
    public void PlayerMovesWithHeldKeysAndFiresAtTheNearestEnemy()
    {
        Quiet();
        gm.Jugador.tempsDeRecarrega = 2.5f;
        Input.Hold(KeyCode.D);
        // 60 frames with D held are expected to carry the player to about x = 5.
        Run(1f);
        Input.Release(KeyCode.D);
        Near(new Vector3(5f, 0f, 0f), gm.Jugador.transform.position, 0.1f);
        // From about (5, 0), this enemy is 6 units above the player and the next one is 9 units
        // below.
        Posar(gm.enemig1.gameObject, 5f, 6f);
        Posar(gm.enemig1.gameObject, 5f, -9f);
        // With a reload of 2.5, there is no bullet yet at 2.3 seconds, but one exists by 2.6
        // seconds.
        Run(1.3f);
        Assert.Empty(Amb("Bala"));
        Run(0.3f);
        // A velocity of (0, 10) points up at the nearer enemy.
        Near(new Vector3(0f, 10f, 0f), Assert.Single(Amb("Bala")).GetComponent<Rigidbody2D>().velocity);
        Run(2.5f);
        Assert.Equal(1, Vius<Enemig1>());
        // Once one Enemig1 is left, the next shot, (0, −10), points down at the farther one.
        Near(new Vector3(0f, -10f, 0f), Assert.Single(Amb("Bala")).GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void BulletsKillEnemiesForScoreAndOrbsAndTheSharedHitCountDecidesWhenABulletGoes()
    {
        Quiet();
        gm.Jugador.tempsDeRecarrega = 2.5f;
        gm.ExisPeVelocitat = 0f;
        gm.vidasBalaMes = 2;
        // All three enemies stand on the x axis, right of the player, at 3, 5 and 7.
        Posar(gm.enemig1.gameObject, 3f, 0f);
        Posar(gm.enemig1.gameObject, 5f, 0f);
        Posar(gm.enemig2.gameObject, 7f, 0f);
        Assert.True(Fins(() => Vius<Enemig1>() == 1));
        Run(0.1f);
        Assert.Empty(Amb("Bala"));
        Assert.Equal("5", gm.puntuacioTXT.text);
        Assert.Equal("1", gm.puntuacioE1.text);
        Assert.Equal(1, Vius<Exp>());
        // The refilled count of 2 lets the next bullet through the second Enemig1 and into the Enemig2.
        Assert.True(Fins(() => Vius<Enemig2>() == 0));
        Run(0.1f);
        Assert.Equal(0, Vius<Enemig1>());
        Assert.Empty(Amb("Bala"));
        // If each Enemig1 kill gives 5 like the first one, 20 is 5 + 5 plus 10 for the Enemig2.
        // Exp rose from 1 to 4 over the last two kills.
        Assert.Equal("20", gm.puntuacioTXT.text);
        Assert.Equal("2", gm.puntuacioE1.text);
        Assert.Equal("1", gm.puntuacioE2.text);
        Assert.Equal(4, Vius<Exp>());
    }

    [Fact]
    public void OrbsFillExperienceAndTheLevelUpStopsTimeOpensUpgradesAndStepsDifficulty()
    {
        Quiet();
        float frecuencia = gm.spawner.maxFrecuenciaGeneracion1, top = gm.spawner.Enemig1Top;
        // Two orbs are placed to the right of the player at z = 40; together they bring
        // Experiencia to 50.
        Posar(gm.enemig1.Exp, 2f, 0f, 40f);
        Posar(gm.enemig1.Exp, 5f, 0f, 40f);
        Assert.True(Fins(() => gm.Experiencia == 50f));
        // The level is still 1 at the frame where Experiencia reaches 50; level 2 follows within 2
        // seconds.
        Assert.Equal(1, gm.nivel);
        Assert.True(Fins(() => gm.nivel == 2, 2f));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, gm.Experiencia);
        Assert.Equal(150f, gm.experienciaMaxima);
        Assert.True(gm.upgradeMenu.activeSelf);
        // The sorted x values of the upgrade objects match those of the spawn points, so each
        // upgrade sits at one of them.
        Assert.Equal(gm.puntosDeSpawn.Select(p => p.position.x).OrderBy(x => x), gm.mejoras.Select(m => m.transform.position.x).OrderBy(x => x));
        Assert.Equal(frecuencia - 50f, gm.spawner.maxFrecuenciaGeneracion1);
        Assert.Equal(top + 10f, gm.spawner.Enemig1Top);
        // While the upgrade menu is open, Escape neither opens menuPause nor restarts time.
        Input.Press(KeyCode.Escape);
        Run(0.5f);
        Assert.False(gm.menuPause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void UpgradeButtonsApplyTheirUpgradeResumeAndPutTheUpgradesBack()
    {
        // These are the values expected after the first to fifth Millora1 picks. The last step is
        // 0.1, not 0.5, and three decimal places absorb float error.
        foreach (float recarrega in new[] { 2f, 1.5f, 1f, 0.5f, 0.4f })
        {
            LevelUp();
            Clic("Millora1");
            Assert.Equal(recarrega, gm.Jugador.tempsDeRecarrega, 3);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(gm.upgradeMenu.activeSelf);
            // After each pick, every upgrade is back at puntoVolver.
            Assert.All(gm.mejoras, m => Assert.Equal(gm.puntoVolver.position, m.transform.position));
        }
        LevelUp();
        Clic("Millora2");
        Assert.True(gm.AzadaRota);
        Assert.Equal(2, gm.vidasAzad);
        LevelUp();
        Clic("Millora3");
        Assert.Equal(2, gm.vidasBalaMes);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AxeComesAboveThePlayerOrbitsHurtsEnemiesBreaksAndComesBack()
    {
        Quiet();
        LevelUp();
        Clic("Millora2");
        // The axe is still hidden 2.9 seconds after Millora2 and shows within the next 0.2
        // seconds.
        Run(2.9f);
        Assert.False(gm.AzadaObject.activeSelf);
        Assert.True(Fins(() => gm.AzadaObject.activeSelf, 0.2f));
        Run(1 / 60f);
        // One frame later, it sits 2.5 units straight above the player at the origin.
        Near(new Vector3(0f, 2.5f, 0f), gm.AzadaObject.transform.position);
        Run(1f);
        Vector3 azada = gm.AzadaObject.transform.position;
        Assert.Equal(2.5f, Vector3.Distance(azada, gm.Jugador.transform.position), 2);
        // After a second, it is still 2.5 away but has moved left past x = −1, so it moves around
        // the player.
        Assert.True(azada.x < -1f);
        Posar(gm.enemig1.gameObject, azada.x, azada.y);
        Posar(gm.enemig1.gameObject, azada.x, azada.y);
        // Two frames are enough for the axe to destroy both enemies; 10 is the score for two
        // Enemig1. The axe then hides and comes back after about 3 seconds.
        Run(2 / 60f);
        Assert.Equal(0, Vius<Enemig1>());
        Assert.Equal("10", gm.puntuacioTXT.text);
        Assert.False(gm.AzadaObject.activeSelf);
        Run(2.9f);
        Assert.False(gm.AzadaObject.activeSelf);
        Assert.True(Fins(() => gm.AzadaObject.activeSelf, 0.2f));
    }

    [Fact]
    public void DamageFromContactAndProjectilesEndsInGameOverAndKeepsABeatenRecord()
    {
        Quiet();
        // One frame first, so the scene is running before the stored record is read and beaten by
        // 5.
        Run(1 / 60f);
        int record = PlayerPrefs.GetInt("record", 0);
        gm.AumentarPuntuacion(record + 5);
        GameObject projectil = Posar(gm.enemig2.proyectilPrefab, 0f, 0f);
        Run(2 / 60f);
        // A destroyed GameObject converts to false in Assert.False, as in Unity.
        Assert.False(projectil);
        Assert.Equal(950f, gm.vidaActual);
        Posar(gm.enemig1.gameObject, 0.5f, 0f);
        Run(1f);
        // One second against an Enemig1 at 0.5 costs about 100 more, checked to whole units.
        Assert.Equal(850f, gm.vidaActual, 0);
        // Eight more enemies touching the player end the game within 2 seconds.
        for (int i = 0; i < 8; i++) Posar(gm.enemig1.gameObject, 0f, 0.5f);
        Assert.True(Fins(() => gm.panelGameOver.activeSelf, 2f));
        Assert.True(gm.vidaActual <= 100f);
        Run(0.1f);
        Assert.False(GameObject.FindGameObjectWithTag("Player"));
        Assert.False(gm.panelKills.activeSelf);
        Assert.Equal((record + 5).ToString(), gm.puntuacioActualTXT.text);
        // PlayerPrefs writes key=value lines, so the new record must already be saved to the file.
        Assert.Contains("record=" + (record + 5), File.ReadAllText(prefs));
        Clic("Reiniciar");
        Run(1 / 60f);
        // SceneManager loads at the end of a frame, so gm is looked up again only after that
        // frame.
        gm = Object.FindObjectOfType<gamemanager>();
        Run(1 / 60f);
        Assert.Equal((record + 5).ToString(), gm.puntuacioRecord.text);
    }

    [Fact]
    public void TheKillAfterDonarVidaSumarDropsAHealtThatRefillsHealth()
    {
        Quiet();
        gm.Jugador.tempsDeRecarrega = 1f;
        gm.ExisPeVelocitat = 0f;
        // 19 means the next two kills are the 20th and 21st. Only the 21st drops a Healt, and
        // donarVidaSumar is 40 afterwards.
        gm.Enemigs1Morts = 19;
        gm.vidaActual = 400f;
        Posar(gm.enemig1.gameObject, 3f, 0f);
        Assert.True(Fins(() => gm.Enemigs1Morts == 20));
        Assert.Equal(0, Vius<Healt>());
        Posar(gm.enemig1.gameObject, 3f, 0f);
        Assert.True(Fins(() => gm.Enemigs1Morts == 21));
        Run(1 / 60f);
        Assert.Equal(1, Vius<Healt>());
        Assert.Equal(40, gm.donarVidaSumar);
        // Holding D walks the player right, toward x = 3 where the enemies died, until the Healt
        // is picked up.
        Input.Hold(KeyCode.D);
        Assert.True(Fins(() => Vius<Healt>() == 0, 1f));
        Assert.Equal(1000f, gm.vidaActual);
    }

    [Fact]
    public void MagicComesWithEnemig4AndKillsEveryEnemyUntilItEnds()
    {
        // Without Quiet, spawning goes on. These counts bring Enemig4, and the huge
        // experienciaMaxima keeps a level-up from stopping time.
        gm.Jugador.tempsDeRecarrega = 1e6f;
        gm.vidaActual = 1e9f;
        gm.Enemigs1Morts = 50;
        gm.Enemigs2Morts = 10;
        gm.experienciaMaxima = 1e6f;
        Assert.True(Fins(() => Vius<Enemig4>() == 1 && gm.spawner.Magic.activeSelf, 1f));
        Run(2f);
        Assert.Equal(1, Vius<Enemig4>());
        var vius = Amb("Enemig");
        Assert.True(vius.Length >= 2);
        // One frame on the Magic picks it up; the player then goes back to the origin so the rest
        // of the test starts there.
        gm.Jugador.transform.position = gm.spawner.Magic.transform.position;
        Run(1 / 60f);
        gm.Jugador.transform.position = new Vector3(0f, 0f, 0f);
        Run(2 / 60f);
        Assert.True(gm.mag);
        // Every enemy that existed before the pickup has been destroyed.
        Assert.All(vius, e => Assert.False(e));
        // Enemies that touch the player under the magic use up no bullet or axe hit and don't destroy it.
        gm.vidasBala = 1;
        int vidasAzad = gm.vidasAzad;
        foreach (GameObject prefab in new[] { gm.spawner.enemig2Prefab, gm.spawner.enemig3Prefab, gm.spawner.enemig4Prefab })
            Posar(prefab, 0f, 0f);
        Run(1 / 60f);
        Assert.True(gm.Jugador);
        Assert.Equal(1, gm.vidasBala);
        Assert.Equal(vidasAzad, gm.vidasAzad);
        // No new Enemig4 comes while the magic lasts.
        int morts = gm.Enemigs3Morts;
        // The magic still lasts at 4.8 seconds and ends within 0.3 seconds more.
        Run(4.8f);
        Assert.True(gm.mag);
        Assert.Equal(morts, gm.Enemigs3Morts);
        Assert.True(Fins(() => !gm.mag, 0.3f));
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseButtonsRestartLeaveAndQuit()
    {
        Input.Press(KeyCode.Escape);
        Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gm.menuPause.activeSelf);
        Input.Press(KeyCode.Escape);
        Run(1 / 60f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gm.menuPause.activeSelf);
        // Pause again so that the Reiniciar button is on screen.
        Input.Press(KeyCode.Escape);
        Run(1 / 60f);
        Clic("Reiniciar");
        Run(1 / 60f);
        Assert.Equal(1f, Time.timeScale);
        // Reiniciar loaded a new scene, so the old gm no longer refers to the current game.
        Assert.NotSame(gm, Object.FindObjectOfType<gamemanager>());
        gm = Object.FindObjectOfType<gamemanager>();
        Input.Press(KeyCode.Escape);
        Run(1 / 60f);
        Clic("MenuPrincipal");
        Run(1 / 60f);
        Assert.Equal("inici_joc", Host.scene);
        Assert.Equal(1f, Time.timeScale);
        Clic("Jugar");
        Run(1 / 60f);
        // Back in SampleScene after Jugar, pause again to reach Sortir.
        Input.Press(KeyCode.Escape);
        Run(1 / 60f);
        // Application.Quit saves PlayerPrefs, so deleting the file first shows that Sortir writes
        // it again.
        File.Delete(prefs);
        Clic("Sortir");
        Assert.True(Host.quit);
        Assert.True(File.Exists(prefs));
    }

    [Fact]
    public void ScreenSettingsListTheResolutionsAndSaveAndApplyTheChoice()
    {
        Input.Press(KeyCode.Escape);
        Run(1 / 60f);
        Clic("Pantalla");
        Assert.True(gm.panelScreen.activeSelf);
        Assert.False(gm.menuPauseSecundario.activeSelf);
        // The option texts use Resolution.ToString's "width x height" form.
        Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, gm.resolucionesDropDown.options);
        Assert.Equal(PlayerPrefs.GetInt("numeroResolucion", 0), gm.resolucionesDropDown.value);
        gm.resolucionesDropDown.value = 1;
        // The test invokes onValueChanged itself after setting value, so the handler runs as it
        // does on a real pick. Index 1 is 1600 x 900.
        gm.resolucionesDropDown.onValueChanged.Invoke(1);
        Assert.Equal(1, PlayerPrefs.GetInt("numeroResolucion", 0));
        Assert.Equal(900, Screen.currentResolution.height);
        Clic("Tornar");
        Assert.False(gm.panelScreen.activeSelf);
        Clic("Pantalla");
        // Reopening the panel shows the saved choice.
        Assert.Equal(1, gm.resolucionesDropDown.value);
    }

    [Fact]
    public void Enemig2FiresAtThePlayerSoonerAfterTwentyKills()
    {
        Quiet();
        Run(1 / 60f);
        // The Enemig2 stands 8 units above the player at the origin.
        Posar(gm.enemig2.gameObject, 0f, 8f);
        Run(3.9f);
        Assert.Empty(Amb("BalaEnemiga"));
        Run(0.2f);
        // The first shot comes between 3.9 and 4.1 seconds and flies straight down at speed 5.
        Near(new Vector3(0f, -5f, 0f), Assert.Single(Amb("BalaEnemiga")).GetComponent<Rigidbody2D>().velocity);
        gm.Enemigs2Morts = 20;
        // The wait ends when that shot hits and takes vidaActual down to 950; after 20 kills, a
        // new shot comes within 2.3 seconds.
        Assert.True(Fins(() => gm.vidaActual == 950f, 2f));
        Run(2.3f);
        Assert.Single(Amb("BalaEnemiga"));
    }

    [Fact]
    public void BordersRemoveBulletsAndSendEnemiesToASpawnPoint()
    {
        Quiet();
        Run(1 / 60f);
        Posar(gm.Jugador.balaPrefab, 10f, 0f).GetComponent<Rigidbody2D>().velocity = new Vector2(10f, 0f);
        Posar(gm.enemig2.proyectilPrefab, 0f, -10f).GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -10f);
        // x = −11.2 lies past the left border for an enemy.
        GameObject enemic = Posar(gm.enemig1.gameObject, -11.2f, 0f);
        Run(0.3f);
        Assert.Empty(Amb("Bala"));
        Assert.Empty(Amb("BalaEnemiga"));
        // Exact Vector3 comparison works because Quiet sets the enemy speed to zero.
        Assert.Contains(enemic.transform.position, gm.spawner.puntsAparicio.Select(p => p.position));
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Quiet();
        Transform camera = GameObject.Find("Main Camera").transform;
        Input.Hold(KeyCode.W);
        Run(2f);
        // After 2 seconds of moving up, the camera has followed but is still below the player, and
        // it stays at z = −10.
        Assert.True(camera.position.y > 0.05f && camera.position.y < gm.Jugador.transform.position.y);
        Assert.Equal(-10f, camera.position.z);
    }
}

/*
 * Holds the state that the enemies, pickups, weapons and UI buttons share: player health,
 * experience and level, score and the saved record, kill counts per enemy type, the magic flag,
 * and hit budgets for the hoe and bullets. Update handles the pause key, the health and experience
 * bars, the death check, level-up and the one-time difficulty steps that raise the Spawner's
 * limits. A level-up pauses time, opens the upgrade menu and places upgrade objects; the chosen
 * Millora method applies its effect, then ResumeGame returns those objects and restarts time. The
 * record and the chosen resolution are stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using TMPro;


public class gamemanager : MonoBehaviour
{ 


    public Image vidaIMG;
    public Image ExperienciaIMG;

    public int nivel = 1;
    public float experienciaMaxima = 100f;

    // Puntuació
    private int puntuacio = 0; // Puntación actual
    /// <summary>
    /// Read by the death check in Update and set to 1000 by health pickups; ModificarVida lowers
    /// it.
    /// </summary>
    public float vidaActual;        // Vida actual del jugador
    public float vidaMaxima;        // Vida máxima del jugador
    public float puntuacioMaxima;
    public float Experiencia;
    public Jugador Jugador;
    public int Enemigs1Morts = 0;
    public int Enemigs2Morts = 0;
    public int Enemigs3Morts = 0;
    public Spawner spawner;
    public bool JugadorMort;
    public int DisparsJuagdor = 1;
    /// <summary>
    /// While true, enemies call mort on their next Update and experience pickups move at 15; Update
    /// starts a timer that clears it after duracionMagia seconds.
    /// </summary>
    public bool mag;
    public float duracionMagia = 5f;
    public Hacada Azada;
    public GameObject AzadaObject;
    public bool Enemig4Bool;
    public GameObject panelGameOver;
    public GameObject panelKills;
    public GameObject barraVida;
    public GameObject menuPause;
    public GameObject menuPauseSecundario;
    public GameObject panelScreen;
    public bool donarVida;
    /// <summary>
    /// Kill count of the first enemy type at which the next health drop is granted; it doubles each
    /// time, giving 20, 40, 80 and so on.
    /// </summary>
    public int donarVidaSumar = 20;

    public Text puntuacioE1;
    public Text puntuacioE2;
    public Text puntuacioE3;
    // Referencia al texto para mostrar la puntuación    
    public Text puntuacioTXT;
    public Text puntuacioRecord;
    public Text puntuacioActualTXT;

    private bool gamePaused = false;
    public GameObject upgradeMenu;

    /// <summary>
    /// Speed used by experience pickups when magic is off.
    /// </summary>
    public float ExisPeVelocitat;

    /// <summary>
    /// Hits the hoe can take before it is hidden; it is refilled from vidasAzadMes, which starts at
    /// 0 and grows only through Millora2.
    /// </summary>
    public int vidasAzad = 2;
    public int vidasAzadMes;
    public bool TpAzada;

    /// <summary>
    /// Hits left on the bullet counter shared by all bullets; it is refilled from vidasBalaMes when
    /// it runs out.
    /// </summary>
    public int vidasBala = 1;
    public int vidasBalaMes = 1;
    public bool balaMorir = false;

    public float DañoBala =1.0f;
    public float DañoHacha = 1.5f;

    public Enemig1 enemig1;
    public Enemig2 enemig2;
    public Enemig3 enemig3;
    public Enemig4 enemig4;
    public Image barraVidaEnemigo4;

    //Booleans para no repetir las mejoras por nivel
    private bool complet1 = false;
    private bool complet2 = false;
    private bool complet3 = false;
    private bool complet5 = false;
    private bool complet13 = false;
    private bool complet14 = false;
    private bool complet15 = false;

    private bool complet9 = false;


    public  bool dispararAprop = false;
    public bool AzadaRota = false;

    // Mejoras de recarga grandes que quedan
    private int usosMillora1 = 3;

    void Start()
    {

        CargarRecord();
        // ActivarAzada does nothing until Millora2 sets AzadaRota, so this call shows the hoe only
        // if that upgrade was already taken.
        Invoke("ActivarAzada", 3f);

        // Keeps the fullscreen toggle in step with the current window mode.
        if(Screen.fullScreen == true)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }
    }

    void Update()
    {
        // Escape toggles pause through timeScale, but the key is ignored while the upgrade menu or
        // the game over panel is showing, so it cannot unpause those.
        if (Input.GetKeyDown(KeyCode.Escape) && !upgradeMenu.activeSelf && !panelGameOver.activeSelf)
        {
            if (!gamePaused)
            {
                Time.timeScale = 0; // Pausar el juego
                menuPause.SetActive(true);
                gamePaused = true;
            }
            else
            {
                Time.timeScale = 1; // Reanudar el juego
                menuPause.SetActive(false);
                gamePaused = false;
            }
        }

        vidaIMG.fillAmount = vidaActual / vidaMaxima;
        ExperienciaIMG.fillAmount = Experiencia / experienciaMaxima;

        // The player counts as dead once health reaches 100 or less, not 0. This block runs on
        // every frame after that, and the record in PlayerPrefs is rewritten only when the current
        // score beats it.
        if (vidaActual <= 100)
        {
            JugadorMort = true;
            panelKills.SetActive(false);
            MostrarGameOver();
            puntuacioActualTXT.text = puntuacio.ToString();
            // Obtener el récord actual
            int recordActual = PlayerPrefs.GetInt("record", 0);

            // Comparar y actualizar el récord
            if (puntuacio > recordActual)
            {
                PlayerPrefs.SetInt("record", puntuacio);
                puntuacioRecord.text = puntuacio.ToString();
                PlayerPrefs.Save();
            }
        }



        // Leftover experience is dropped and the threshold grows by half each level: 100, then
        // 150, then 225. MenuActive pauses time before GenerarMejoras places the upgrade choices.
        if (Experiencia >= experienciaMaxima)
        {
            nivel++;
            MenuActive();
            GenerarMejoras();
            Experiencia = 0f;
            experienciaMaxima *= 1.5f;
        }
        if (mag == true)
        {
            // A new timer starts on each frame that mag is true; the first one finishes
            // duracionMagia seconds of scaled time later and clears mag.
            StartCoroutine(DesactivarMagiaDespuesDeTiempo(duracionMagia));
        }
        puntuacioE1.text = Enemigs1Morts.ToString();
        puntuacioE2.text = Enemigs2Morts.ToString();
        puntuacioE3.text = Enemigs3Morts.ToString();
        
        //COMPROVAR ENEMIG4
        if(Enemigs1Morts >= 50 && Enemigs2Morts >= 10)
        {
            // Once both counts are reached the flag stays set; nothing here clears it.
            Enemig4Bool = true;
        }
        
        //PER CADA X ENEMICS1 DONAR VIDA
        if (Enemigs1Morts == donarVidaSumar)
        {
        donarVidaSumar *= 2;
        donarVida = true;
        }
        //NIVELLS DE DIFICULTAT
        if(nivel == 2 && complet1 == false)
        {
            // Each level step is guarded by its own complet flag, so it applies once even though
            // Update checks nivel every frame; levels without a block keep the previous settings.
            complet1 = true;
            spawner.maxFrecuenciaGeneracion1 -= 50f;
            spawner.Enemig1Top += 10f; 
        }
        if(nivel == 3 && complet2 == false)
        {
            complet2 = true;
            spawner.maxFrecuenciaGeneracion2 -= 30f;
            spawner.Enemig2Top += 4f; 
        }

         if(nivel == 4 && complet3 == false)
        {
            complet3 = true;
            // This changes the Enemig2 object referenced by the enemig2 field, not every enemy of
            // that type.
            enemig2.velocitatEnemic += 0.3f;
            spawner.maxFrecuenciaGeneracion1 -= 35f;
            spawner.Enemig1Top += 5f; 
        }


        //EL 5 segueix amb la mateixa dificultat

        if(nivel == 6 && complet5 == false)
        {
            complet5 = true;
            spawner.maxFrecuenciaGeneracion1 -= 50f;
            spawner.Enemig1Top += 20f; 
            spawner.Enemig2Top += 10f; 
        }

        //ELS 7 8 9 segueix amb la mateixa dificultat
        if(nivel == 10 && complet9 == false)
        {
            complet9 = true;
            spawner.maxFrecuenciaGeneracion1 -= 50f;
            spawner.Enemig1Top += 20f; 
            spawner.Enemig2Top += 10f; 
            enemig2.vida += 1.5f;
        }

        //ELS 11 12 13 segueix amb la mateixa dificultat
        if(nivel == 14 && complet13 == false)
        {
            complet13 = true;
            spawner.maxFrecuenciaGeneracion1 -= 20f;
            spawner.Enemig1Top += 30f; 
            spawner.Enemig2Top += 5f; 
            donarVida = true;
        }
         if(nivel == 15 && complet14 == false)
        {
            complet14 = true;
            spawner.maxFrecuenciaGeneracion1 -= 20f;
            spawner.Enemig1Top += 40f; 
            spawner.Enemig2Top += 5f; 
            enemig2.velocitatEnemic += 0.3f;
            enemig1.vida += 1.5f;
        
        }

         if(nivel == 16 && complet15 == false)
        {
            complet15 = true;
            spawner.maxFrecuenciaGeneracion1 -= 30f;
            spawner.Enemig1Top += 50f; 
            spawner.Enemig2Top += 5f; 
            enemig1.velocitatEnemic += 0.3f;
            donarVida = true;
        
        }

    }


    //MODIFICAR VIDA DEL JUGADOR
    public void ModificarVida(float cantidad)
    {

        // A negative cantidad raises health, since it is subtracted.
        vidaActual -= cantidad; // Ajustar la vida atual

    }

    public void inici()
    {
        // timeScale is global and survives a scene load, so it is reset here and in menu_principal
        // in case the game was paused.
        SceneManager.LoadScene("SampleScene");
        Time.timeScale = 1;
        menuPause.SetActive(false);
        gamePaused = false;
    }

    public void botosortir()
    {
        Application.Quit();
    }

    public void menu_principal()
    {
        SceneManager.LoadScene("inici_joc");
        Time.timeScale = 1;
    }

    void MostrarGameOver()
    {

        panelGameOver.SetActive(true);
        barraVida.SetActive(false);
    }




    public void SortirScreen()
    {
        panelScreen.SetActive(false);
        menuPauseSecundario.SetActive(true);
    }

    public void MostrarScreen()
    {
        panelScreen.SetActive(true);
        menuPauseSecundario.SetActive(false);
    }




    // Método para aumentar la puntuación
    public void AumentarPuntuacion(int puntos)
    {
        
        puntuacio += puntos; // Sumar los puntos a la puntuación actual
        puntuacioTXT.text = puntuacio.ToString(); // Actualizar el texto de la puntuación
    }


    void CargarRecord()
    {
        // Cargar el récord desde PlayerPrefs
        int record = PlayerPrefs.GetInt("record", 0);
        puntuacioRecord.text = record.ToString();
    }

    void MenuActive()
    {
        Time.timeScale = 0;
        upgradeMenu.SetActive(true);
        gamePaused = true;
    }

    void ResumeGame()
    {
        // Upgrade objects are returned first, so the placement counter is back at zero before the
        // next level-up.
        VolverMejoras();
        Time.timeScale = 1;
        upgradeMenu.SetActive(false);
        gamePaused = false;
    }

    public void Millora1()
    {
        // The counter starts at 3 and the test allows 0, so the first four picks cut reload time
        // by 0.5 each and every later pick by 0.1.
        if (usosMillora1 >= 0)
        {
            usosMillora1--;
            Jugador.tempsDeRecarrega -= 0.5f;
        }
        else if (usosMillora1 < 0)
        {
        Jugador.tempsDeRecarrega -= 0.1f;
        }
        ResumeGame();
    }

     public void Millora2()
    {
        AzadaRota = true;
        // The hoe reappears 3 seconds after time resumes, with vidasAzadMes hits; each pick adds
        // 2, so the first pick gives 2 hits and the second gives 4.
        Invoke("ActivarAzada", 3f);
        spawner.Enemig1Top += 5f;
        spawner.maxFrecuenciaGeneracion1 -= 35f;
        vidasAzadMes += 2;
        vidasAzad = vidasAzadMes;

        ResumeGame();
    
    }

     public void Millora3()
    {
        // Raises the bullet hit budget used at the next refill in BalaVida.
        vidasBalaMes ++;
        ResumeGame();
    }

    private IEnumerator DesactivarMagiaDespuesDeTiempo(float tiempo)
    {
        yield return new WaitForSeconds(tiempo); // Espera el tiempo establecido
        mag = false; // Desactiva la habilidad de magia
    }


    //ACTIVAR AZADA
    private void ActivarAzada()
    {
        if(AzadaRota == true)
        {
        TpAzada = true;
        AzadaObject.SetActive(true);
        vidasAzad = vidasAzadMes;

        }
        else
        {
            return;
        }

    }

   //VIDAS AZADA
    public void AzadaVida()
    {
        // Each hoe hit spends one; at zero the hoe is hidden and ActivarAzada restores it 3
        // seconds later.
        vidasAzad--;
        if(vidasAzad <= 0)
        {

        AzadaObject.SetActive(false);
        Invoke("ActivarAzada", 3f);
        }

    }
    //VIDAS BALA
    public void BalaVida()
    {
        // Example with vidasBalaMes at 2: the counter goes from 1 to 0, refills to 2 and flags the
        // bullet; then it goes to 1, then to 0 again, so every second hit destroys a bullet.
        vidasBala --;
        if (vidasBala <= 0)
        {
            vidasBala = vidasBalaMes;
            balaMorir = true;
        }
    }

    //RESOLUCIONES INICIO
    public Toggle toggle;
    public TMP_Dropdown resolucionesDropDown;
    Resolution[] resoluciones;

    //REVISAR RESOLUCION
    public void RevisarResolucion()
    {
        // CambiarResolucion indexes this array, so this method must run before any resolution
        // change.
        resoluciones = Screen.resolutions; //gurdar resoluciones

        resolucionesDropDown.ClearOptions(); //limpiar pantallas

        List<string>  opciones = new List<string>();

        int resolucionActual = 0;

        string nuevaOpcion;
        for(int i = 0; i < resoluciones.Length; i++)
        {
            nuevaOpcion = resoluciones[i].width.ToString() + " x " + resoluciones[i].height.ToString();
            opciones.Add(nuevaOpcion);

            // The current resolution is matched only in fullscreen; otherwise the selection stays
            // at entry 0 until the saved index is applied below.
            if(Screen.fullScreen == true)
            {
                if(resoluciones[i].width == Screen.currentResolution.width)
                {
                    if(resoluciones[i].height == Screen.currentResolution.height)
                    {
                        resolucionActual = i;
                    }
                }
            }

            
        }
        resolucionesDropDown.AddOptions(opciones);
        resolucionesDropDown.value = resolucionActual;
        resolucionesDropDown.RefreshShownValue();
        // The saved index from PlayerPrefs replaces the matched one, so a stored choice wins over
        // the detected resolution.
        resolucionesDropDown.value = PlayerPrefs.GetInt("numeroResolucion", 0);

    }
    public void CambiarResolucion(int indiceResolucion)
    {
        // The dropdown's value is what gets saved, while the resolution applied comes from the
        // passed index.
        PlayerPrefs.SetInt("numeroResolucion", resolucionesDropDown.value);
        Resolution res =  resoluciones[indiceResolucion];
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }
    //RESOLUCIONES FIN




    //SPAWN MEJORAS
    public List<GameObject> mejoras; // Lista de objetos a mover
    public List<Transform> puntosDeSpawn; // Puntos donde se moverán los objetos
    private int mejorasColocadas = 0; // Contador de mejoras ya colocadas


     public void GenerarMejoras()
    {
        // At most three upgrade objects are placed per level-up; VolverMejoras resets the count.
        if (mejorasColocadas >= 3)
        {
            Debug.Log("Ya se han colocado las 3 mejoras.");
            return;
        }

        // Mezclar aleatoriamente la lista de mejoras
        Shuffle(mejoras);

        // Crear una copia temporal de los puntos de spawn
        List<Transform> puntosTemporales = new List<Transform>(puntosDeSpawn);

        foreach (GameObject mejora in mejoras)
        {
            if (mejorasColocadas >= 3)
            {
                break;
            }

            // Seleccionar un punto aleatorio de la lista temporal
            int indiceAleatorio = Random.Range(0, puntosTemporales.Count);
            Transform punto = puntosTemporales[indiceAleatorio];

            // Mover la mejora al punto seleccionado
            mejora.transform.position = punto.position;
            mejorasColocadas++;

            // Eliminar el punto ya usado de la lista temporal
            puntosTemporales.RemoveAt(indiceAleatorio);
        }
    }
     /// <summary>
     /// Fisher-Yates shuffle: Random.Range with int arguments excludes the upper bound, so each
     /// position swaps with itself or a later element, giving every order an equal chance.
     /// </summary>
     private void Shuffle<T>(List<T> lista)
    {
        for (int i = 0; i < lista.Count; i++)
        {
            int indiceAleatorio = Random.Range(i, lista.Count);
            T temp = lista[indiceAleatorio];
            lista[indiceAleatorio] = lista[i];
            lista[i] = temp;
        }
    }

    //VOLVER AL INICIO
    public Transform puntoVolver; // Transform de destino

    /// <summary>
    /// Moves every Mejora-tagged object back to puntoVolver and resets the counter, so
    /// GenerarMejoras can place them again on the next level-up.
    /// </summary>
    public void VolverMejoras()
    {
        // Buscar todos los objetos con el tag "Mejora"
        GameObject[] mejoras = GameObject.FindGameObjectsWithTag("Mejora");

        foreach (GameObject mejora in mejoras)
        {
            // Mover cada objeto al punto de volver
            mejora.transform.position = puntoVolver.position;
        }

        // Reiniciar el contador principal después de mover todos los objetos
        mejorasColocadas = 0;
    }







}

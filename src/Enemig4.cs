using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Strongest chasing enemy, worth 40 points; its kills are counted in Enemigs3Morts along with
/// Enemig3.
/// </summary>
public class Enemig4 : MonoBehaviour
{
    public gamemanager gamemanager;
    public float velocitatEnemic;
    public float cadaver;
    public float vida = 3.0f;
    public float vidaActual;
    public float vidaMaxima;
    public GameObject Jugador;
    public GameObject Exp;
    private bool velocidadIncrementada = false;
    public Spawner spawner;
    public GameObject explosio;
    public GameObject barraVidaPrefab;
    private GameObject barraVida;
    public GameObject Magic;

    // Start is called before the first frame update
    void Start()
    {
        vidaActual = vidaMaxima;
        spawner = FindObjectOfType<Spawner>();
        Jugador = GameObject.FindGameObjectWithTag("Player");
        gamemanager = FindObjectOfType<gamemanager>();
    }

    // Update is called once per frame
    void Update()
    {
        //GESTIONAR PERSEGUIR
        if (Jugador != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, Jugador.transform.position, velocitatEnemic * Time.deltaTime);
        }
        //GESTIONAR MORT POR MAGIA
        if (gamemanager.mag == true)
        {
            mort();
        }
        //ACTIVAR MAGIA
        Magic.SetActive(true);
        // The threshold reads Enemigs3Morts, the same counter this enemy's own deaths add to.
        if (gamemanager.Enemigs3Morts >= 30 && !velocidadIncrementada) //A partir de 30 enemigos se mueve mas rapido
        {
            velocitatEnemic += 0.4f;
            velocidadIncrementada = true;
        }
        //GESTIONAR MORT
        if (vida <= 0 && !gamemanager.mag)
        {
            mort();
        }
    }




    public void mort()
    {
        if (spawner != null)
        {
            spawner.EliminarEnemig4(gameObject);
        }
        // Sumar puntos
        gamemanager.AumentarPuntuacion(40); // Otorga 40 puntos por destruir al enemigo
        // Incrementar contador de enemigos
        gamemanager.Enemigs3Morts++;
        // Crear experiencia y destruir al enemigo
        Instantiate(Exp, new Vector3(transform.position.x, transform.position.y, 40), transform.rotation);
        Destroy(Instantiate(explosio, new Vector3(transform.position.x, transform.position.y, 50), transform.rotation), cadaver);
        Destroy(gameObject);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        //GESTIONAR MORT POR DISPARO
        if (collision.gameObject.tag == "Bala")
        {
            gamemanager.BalaVida();
            if (gamemanager.balaMorir == true)
            {
                Destroy(collision.gameObject);
                gamemanager.balaMorir = false;
            }
            vida -= gamemanager.DañoBala;
        }
        //GESTIONAR MORT POR HACHA
        if (collision.gameObject.tag == "azada")
        {
            vida -= gamemanager.DañoHacha;
            gamemanager.AzadaVida();
        }
        //GESTIONAR TP POR OTRO LADO DEL MAPA
        if (collision.gameObject.tag == "Bordes")
        {

            int numeroAleatorio = Random.Range(0, spawner.puntsAparicio.Length);
            Transform nuevoSpawnPoint = spawner.puntsAparicio[numeroAleatorio];
            transform.position = nuevoSpawnPoint.position;

        }
    }
}

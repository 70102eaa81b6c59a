using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Tougher chasing enemy with 3 health by default; it has no border teleport on death and is not
/// removed from the spawner lists.
/// </summary>
public class Enemig3 : MonoBehaviour
{
    public gamemanager gamemanager;
    public float velocitatEnemic;
    public float cadaver;
    public float fuerzaEmpuje = 100f;
    public float vida = 3.0f;
    public GameObject Jugador;
    public GameObject Exp;
    public Spawner spawner;
    public GameObject explosio;
    public Jugador jugador;

    private bool velocidadIncrementada = false;
    // Start is called before the first frame update
    void Start()
    {
        spawner = FindObjectOfType<Spawner>();
        Jugador = GameObject.FindGameObjectWithTag("Player");
        gamemanager = FindObjectOfType<gamemanager>();

    }

    // Update is called once per frame
    void Update()
    {
        //GESTIO PERSEGUIR
        if (Jugador != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, Jugador.transform.position, velocitatEnemic * Time.deltaTime);
        }
        //GESTIONAR MORT PER MAGIA
        if (gamemanager.mag == true)
        {
            mort();
        }
        //GESTIONAR VELOCITAT
        if (gamemanager.Enemigs3Morts >= 30 && !velocidadIncrementada)
        {
            velocitatEnemic += 0.2f; //A partir de 30 enemics es mou mes rapid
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
        // Aumentar puntuación
        gamemanager.AumentarPuntuacion(20); // Otorga 20 puntos por destruir al enemigo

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

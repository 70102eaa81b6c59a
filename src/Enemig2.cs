using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Ranged enemy: chases the player and fires a projectile at it every tempsEntreDisparo seconds.
/// </summary>
public class Enemig2 : MonoBehaviour
{
    public gamemanager gamemanager;
    public float velocitatEnemic;
    public float cadaver;
    public float tempsEntreDisparo = 4f;   // Tiempo entre cada disparo
    public float velocidadBala = 5f;      // Velocidad del proyectil
    public float vida = 1.0f;              // Vida inicial del enemigo
    private float Vidas;                     // Vidas actuales del enemigo
    public GameObject Jugador;
    public GameObject Exp;
    public Spawner spawner;
    public GameObject explosio;
    public GameObject proyectilPrefab;     // Prefab del proyectil
    private Transform jugador;             // Referencia al jugador
    private float tiempoUltimoDisparo;     // Control del tiempo entre disparos

    private bool disparIncrementat = false;
    // Start is called before the first frame update
    void Start()
    {
        spawner = FindObjectOfType<Spawner>();
        Jugador = GameObject.FindGameObjectWithTag("Player");
        gamemanager = FindObjectOfType<gamemanager>();
        // A second lookup by the same tag; it throws if no Player exists when Start runs.
        jugador = GameObject.FindGameObjectWithTag("Player").transform; // Buscar al jugador por Tag
        // Starting the timer here delays the first shot by one full interval after spawning.
        tiempoUltimoDisparo = Time.time; // Iniciar el temporizador
    }

    // Update is called once per frame
    void Update()
    {
        // After 20 kills of this type, enemies alive or spawned from then on fire every 3.5 s
        // instead of 4 s with the default value; the flag keeps it to one step per enemy.
        if (gamemanager.Enemigs2Morts >= 20 && !disparIncrementat)
        {
            tempsEntreDisparo -= 0.5f; //A partir de 20 enemics es dispara mes rapid
            disparIncrementat = true;
        }
        //PERSEGUIR
        if (Jugador != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, Jugador.transform.position, velocitatEnemic * Time.deltaTime);
        }
        //ATTACK
        if (Time.time >= tiempoUltimoDisparo + tempsEntreDisparo)
        {
            Disparar();
            tiempoUltimoDisparo = Time.time; // Reiniciar el temporizador
        }
        //MORT POR MAGIA
        if(gamemanager.mag == true)
        {
            mort();
        }
        //MORT NORMAL
        else if (vida <= 0)
        {
            mort();
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        //MORT POR DISPARO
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
        //MORT POR HACHA
        if (collision.gameObject.tag == "azada")
        {
            vida -= gamemanager.DañoHacha;
            gamemanager.AzadaVida();
        }
        //TP A OTRO LADO DEL MAPA
        if (collision.gameObject.tag == "Bordes")
        {

            int numeroAleatorio = Random.Range(0, spawner.puntsAparicio.Length);
            Transform nuevoSpawnPoint = spawner.puntsAparicio[numeroAleatorio];
            transform.position = nuevoSpawnPoint.position;

        }
    }
    //DISPARO
    private void Disparar()
    {
        if (jugador != null)
        {
            // The direction is normalized, so projectile speed equals velocidadBala whatever the
            // distance to the player.
            Vector3 direccion = (jugador.position - transform.position).normalized; // Calcular dirección hacia el jugador
            GameObject proyectil = Instantiate(proyectilPrefab, transform.position, Quaternion.identity);  // Instanciar el proyectil
            Rigidbody2D rb = proyectil.GetComponent<Rigidbody2D>(); // Aplicar velocidad al proyectil
            // The projectile prefab must carry a Rigidbody2D, or this line throws.
            rb.velocity = direccion * velocidadBala;
        }
    }
    //MORT
    public void mort()
    {
        if (spawner != null)
        {
            spawner.EliminarEnemig2(gameObject);
        }
        // Vidas is never assigned here, so it stays at 0 and this branch always runs.
        if (Vidas <= 0)
        {
            if (spawner != null)
            {
            spawner.EliminarEnemig(gameObject);
            }
            // Aumentar puntuación
            gamemanager.AumentarPuntuacion(10); // Otorga 10 puntos por destruir al enemigo

            // Incrementar contador de enemigos
            gamemanager.Enemigs2Morts++;
            // Crear experiencia y destruir al enemigo
            Instantiate(Exp, new Vector3(transform.position.x - 0.2f, transform.position.y, 40), transform.rotation);
            Instantiate(Exp, new Vector3(transform.position.x, transform.position.y, 40), transform.rotation);
            Destroy(Instantiate(explosio, new Vector3(transform.position.x, transform.position.y, 50), transform.rotation), cadaver);
            Destroy(gameObject);
        }
    }
}

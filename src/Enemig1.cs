/*
 * Chases the Player-tagged object each frame, loses vida from Bala and azada triggers using damage
 * values held in gamemanager, and jumps to a random Spawner point when it touches an object tagged
 * Bordes. Start finds the Spawner, the player and the gamemanager, and every later step reads
 * them. On death, mort reports to the Spawner, adds score and a kill, may drop a health pickup,
 * and spawns experience and a timed explosion.
 */
using System.Security.Cryptography;
using Unity.VisualScripting;
using UnityEngine;

public class Enemig1 : MonoBehaviour
{
    public gamemanager gamemanager;
    public float velocitatEnemic;
    public float cadaver;
    public float vida = 1.0f;
    public GameObject Jugador;
    public GameObject Exp;
    public GameObject Healt;
    public Spawner spawner;
    public GameObject explosio;
    private bool velocidadIncrementada = false;
    private int multiplicador = 1;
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
        if (Jugador != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, Jugador.transform.position, velocitatEnemic * Time.deltaTime);
        }
        if(gamemanager.mag == true)
        {
            mort();
        }
        // The flag is per instance, so every enemy alive or spawned after the tenth kill gains 0.5
        // speed once.
        if (gamemanager.Enemigs1Morts >= 10 && !velocidadIncrementada)
        {
        velocitatEnemic += 0.5f;
        velocidadIncrementada = true;
        }
        // The mag test keeps mort from running a second time in the frame where the magic branch
        // above already called it.
        if (vida <= 0 && !gamemanager.mag)
        {
            mort();
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Bala")
        {
            
            // The bullet's hit budget is one counter in gamemanager; when it runs out, balaMorir
            // is raised, and this enemy destroys the bullet and lowers the flag.
            gamemanager.BalaVida();
            if(gamemanager.balaMorir == true)
            {
                Destroy(collision.gameObject);
                gamemanager.balaMorir = false;
            }
            vida -= gamemanager.DañoBala;    
        }

        if(collision.gameObject.tag == "azada")
        {
            vida -= gamemanager.DañoHacha;
            gamemanager.AzadaVida();
        }

        if(collision.gameObject.tag == "Bordes")
        {
    
            int numeroAleatorio = Random.Range(0, spawner.puntsAparicio.Length);
            Transform nuevoSpawnPoint = spawner.puntsAparicio[numeroAleatorio];
            transform.position = nuevoSpawnPoint.position;

        }

       
    }

    public void mort()
    {

        if(spawner != null)
        {
            spawner.EliminarEnemig(gameObject);
        }
        // Aumentar puntuación
        gamemanager.AumentarPuntuacion(5); // Otorga 5 puntos por destruir al enemigo

        // Incrementar contador de enemigos
        gamemanager.Enemigs1Morts++;
        // The first enemy to die after donarVida is set takes the flag, so one flag gives one
        // health pickup.
        if(gamemanager.donarVida == true)
        {
            gamemanager.donarVida = false;
            Instantiate(Healt, new Vector3(transform.position.x, transform.position.y, 35), transform.rotation);
            multiplicador++;
        }



        // Crear experiencia y destruir al enemigo
        Instantiate(Exp, new Vector3(transform.position.x, transform.position.y, 40), transform.rotation);
        Destroy(Instantiate(explosio, new Vector3(transform.position.x, transform.position.y, 50), transform.rotation), cadaver);
        Destroy(gameObject);
    }
}

/*
 * Experience pickup that moves straight toward the player every frame, at
 * gamemanager.ExisPeVelocitat normally and at 15 while the magic flag mag is on; touching the
 * player adds 50 experience to gamemanager and removes the pickup.
 */
using Unity.VisualScripting;
using UnityEngine;

public class Exp : MonoBehaviour
{
    public float distanciaMaxima = 5f; // Distancia máxima para que el enemigo note al jugador
    public float velocidad = 2f; // Velocidad de persecución
    public GameObject Jugador;
     public gamemanager gamemanager;
    // Start is called before the first frame update
    void Start()
    {
        Jugador = GameObject.FindGameObjectWithTag("Player");
        gamemanager = FindObjectOfType<gamemanager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gamemanager.mag == true)
        {
            velocidad = 15;
        }
        else
        {
            velocidad = gamemanager.ExisPeVelocitat;
        }
        // The player is looked up again each frame, so the pickup stops moving once the player is
        // gone and logs an error instead.
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Vector3 direccion = (Jugador.transform.position - transform.position).normalized;
            if (gamemanager.mag == true)
            {
                transform.position += direccion * velocidad * Time.deltaTime;
            }
            else
            {
                transform.position += direccion * gamemanager.ExisPeVelocitat * Time.deltaTime;
            }
        }
        else
        {
            Debug.LogError("Player mort");
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // With the starting experienciaMaxima of 100, two pickups trigger the first level-up
            // in gamemanager.
            gamemanager.Experiencia += 50;
            Destroy(gameObject);
        }
    }
}

using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Axe that spins on its own axis and orbits the player at the distance it already has.
/// </summary>
public class Hacada : MonoBehaviour
{
    public GameObject jugador;      // El objeto alrededor del cual girar
    public float velocidadGiro = 100f; // Velocidad de la roto
    public float distanciaAlrededor = 2f; // Distancia a la que gira el objeto
    public float velocidadRotacion = 50f; // Velocidad de rotación
    public Vector3 ejeRotacion = Vector3.up; // Eje de rotación (arriba por defecto)
    public float alturaEncima = 2.5f;
    public gamemanager gamemanager;

    void Start()
    {
        gamemanager = FindObjectOfType<gamemanager>();
    }

    void Update()
    {
        transform.Rotate(Vector3.forward * velocidadGiro * Time.deltaTime);
        // Calcula la posición relativa entre el objeto hijo y el padre
        Vector3 direccion = transform.position - jugador.transform.position;

        // Rota la dirección según el eje y la velocidad de rotación
        Vector3 rotacionRelativa = Quaternion.Euler(0, 0, velocidadRotacion * Time.deltaTime) * direccion;

        // Aplica la nueva posición al objeto hijo
        transform.position = jugador.transform.position + rotacionRelativa;


        // TP DE L'AZADA
        if (gamemanager.TpAzada == true)
        {
            // A one-time request: the flag is cleared first, and the axe jumps to alturaEncima
            // above the player.
            gamemanager.TpAzada = false;
            Vector3 posicionJugador = jugador.transform.position;
            // Calcular la posición justo encima del jugador
            transform.position = new Vector3(posicionJugador.x, posicionJugador.y + alturaEncima, posicionJugador.z);

        }


    }
}

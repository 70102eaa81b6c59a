using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings the enemies into the game at random spawn points: types 1 and 2 after a random wait up to
/// their cap, type 3 every few seconds, and type 4 with the magic pickup once gamemanager allows it.
/// </summary>
public class Spawner : MonoBehaviour
{
    public gamemanager gamemanager;
    public Transform[] puntsAparicio;
    public GameObject enemig1Prefab;
    public GameObject enemig2Prefab;
    public GameObject enemig3Prefab;
    public GameObject enemig4Prefab;
    public GameObject Magic; // Objecte de l'escena que l'Enemig4 mostra
    // Espera màxima entre enemics, en centèsimes de segon
    public float maxFrecuenciaGeneracion1 = 300f;
    public float maxFrecuenciaGeneracion2 = 600f;
    // Enemics vius màxims de cada tipus
    public float Enemig1Top = 10f;
    public float Enemig2Top = 3f;
    public float tempsEnemig3 = 20f; // Segons entre cada Enemig3

    private List<GameObject> enemics1 = new List<GameObject>();
    private List<GameObject> enemics2 = new List<GameObject>();
    private List<GameObject> enemics4 = new List<GameObject>();
    private float seguentEnemig1;
    private float seguentEnemig2;
    private float seguentEnemig3;

    void Start()
    {
        gamemanager = FindObjectOfType<gamemanager>();
        seguentEnemig3 = Time.time + tempsEnemig3;
    }

    void Update()
    {
        // Game time stops while paused, so nothing spawns then.
        if (enemics1.Count < Enemig1Top && Time.time >= seguentEnemig1)
        {
            enemics1.Add(Generar(enemig1Prefab));
            seguentEnemig1 = Time.time + Random.Range(0f, maxFrecuenciaGeneracion1) / 100f;
        }
        if (enemics2.Count < Enemig2Top && Time.time >= seguentEnemig2)
        {
            enemics2.Add(Generar(enemig2Prefab));
            seguentEnemig2 = Time.time + Random.Range(0f, maxFrecuenciaGeneracion2) / 100f;
        }
        if (Time.time >= seguentEnemig3)
        {
            Generar(enemig3Prefab);
            seguentEnemig3 = Time.time + tempsEnemig3;
        }
        // Not while the magic is on, which would kill each new one at once.
        if (gamemanager.Enemig4Bool && !gamemanager.mag && enemics4.Count == 0)
        {
            GameObject enemig4 = Generar(enemig4Prefab);
            // A prefab cannot hold a scene object, so the spawner hands it the magic pickup.
            enemig4.GetComponent<Enemig4>().Magic = Magic;
            enemics4.Add(enemig4);
        }
    }

    GameObject Generar(GameObject prefab)
    {
        Transform punt = puntsAparicio[Random.Range(0, puntsAparicio.Length)];
        return Instantiate(prefab, punt.position, Quaternion.identity);
    }

    public void EliminarEnemig(GameObject enemig)
    {
        enemics1.Remove(enemig);
    }

    public void EliminarEnemig2(GameObject enemig)
    {
        enemics2.Remove(enemig);
    }

    public void EliminarEnemig4(GameObject enemig)
    {
        enemics4.Remove(enemig);
    }
}

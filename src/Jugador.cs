using UnityEngine;

/// <summary>
/// The player: moves with the keys, fires on its own at the nearest enemy, takes damage from enemies
/// and their projectiles, picks up the magic, and is removed at game over.
/// </summary>
public class Jugador : MonoBehaviour
{
    public gamemanager gamemanager;
    public float velocitat = 5f;
    public float tempsDeRecarrega = 2.5f; // Segons entre dispars
    public GameObject balaPrefab;
    public float velocitatBala = 10f;
    public float danyContacte = 100f;     // Dany per segon de contacte amb un enemic
    public float danyBalaEnemiga = 50f;   // Dany de cada projectil enemic
    private float tempsUltimDispar;

    void Start()
    {
        gamemanager = FindObjectOfType<gamemanager>();
        tempsUltimDispar = Time.time;
    }

    void Update()
    {
        if (gamemanager.JugadorMort == true)
        {
            Destroy(gameObject);
            return;
        }
        //MOURE
        Vector3 moviment = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0);
        transform.position += moviment * velocitat * Time.deltaTime;
        //DISPARAR
        if (Time.time >= tempsUltimDispar + tempsDeRecarrega)
        {
            GameObject objectiu = EnemicMesProper();
            if (objectiu != null)
            {
                Vector3 direccio = (objectiu.transform.position - transform.position).normalized;
                GameObject bala = Instantiate(balaPrefab, transform.position, Quaternion.identity);
                bala.GetComponent<Rigidbody2D>().velocity = direccio * velocitatBala;
                tempsUltimDispar = Time.time;
            }
        }
    }

    GameObject EnemicMesProper()
    {
        GameObject mesProper = null;
        foreach (GameObject enemic in GameObject.FindGameObjectsWithTag("Enemig"))
        {
            if (mesProper == null || Vector3.Distance(enemic.transform.position, transform.position) < Vector3.Distance(mesProper.transform.position, transform.position))
            {
                mesProper = enemic;
            }
        }
        return mesProper;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemig")
        {
            gamemanager.ModificarVida(danyContacte * Time.deltaTime);
        }
        if (collision.gameObject.tag == "BalaEnemiga")
        {
            gamemanager.ModificarVida(danyBalaEnemiga);
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.tag == "Magic")
        {
            gamemanager.mag = true;
            collision.gameObject.SetActive(false);
        }
    }
}

using Unity.VisualScripting;
using UnityEngine;

public class Healt : MonoBehaviour
{
    public gamemanager gamemanager;
    // Start is called before the first frame update
    void Start()
    {
        gamemanager = FindObjectOfType<gamemanager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Health is set to 1000 instead of being added to, so the pickup refills the player
            // rather than stacking.
            gamemanager.vidaActual = 1000f;
            Destroy(gameObject);
        }
    }
}

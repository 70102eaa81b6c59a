using UnityEngine;

public class Bordes : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Projectiles of either side that reach the border trigger are removed, so bullets never live
    /// past the map edge.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bala" || collision.gameObject.tag == "BalaEnemiga")
        {
            Destroy(collision.gameObject);
        }
    }

    /// <summary>
    /// Stay rather than Enter, so an "EnemigP" object already touching the border when this starts
    /// is still removed on a later physics step.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "EnemigP")
        {
            Destroy(collision.gameObject);
        }
    }



}

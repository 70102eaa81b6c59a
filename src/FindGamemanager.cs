using UnityEngine;
using UnityEngine.UI;

public class FindGamemanager : MonoBehaviour
{
    public Button boton; // Referencia al botón en la escena
    public gamemanager gamemanager;
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// A single handler for all three upgrade buttons; the tag on this object decides which upgrade
    /// is applied.
    /// </summary>
    public void EjecutarFuncion()
    {
        if (gameObject.tag == "M1")
        {
            gamemanager.Millora1();
        }
        if (gameObject.tag == "M2")
        {
            gamemanager.Millora2();
        }
        if (gameObject.tag == "M3") 
        {
            gamemanager.Millora3();
        }
    }
}

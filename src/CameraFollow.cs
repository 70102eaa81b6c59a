using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target; // Referencia al objeto del jugador.
    public Vector3 offset;   // Distancia entre la cámara y el jugador.
    public float smoothSpeed = 0.125f; // Velocidad de transición suave.

    /// <summary>
    /// LateUpdate runs after every Update, so the camera reads the player position after it has
    /// moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (target != null)
        {
            // Calcular la posición objetivo de la cámara
            Vector3 desiredPosition = target.position + offset;
            // Suavizar el movimiento de la cámara
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            // Aplicar la nueva posición
            transform.position = smoothedPosition;
        }
    }
}

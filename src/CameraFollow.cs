using UnityEngine;
using TMPro;

/// <summary>
/// Runs in LateUpdate so the target has already moved this frame before the camera follows; with no
/// target the camera stays where it is.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [Header("Цель слежения")]
    public Transform target; // Объект для слежения

    [Header("Настройки следования")]
    public Vector3 offset = new Vector3(0, 5, -10); // Смещение камеры от цели
    public float smoothSpeed = 0.125f; // Скорость сглаживания движения камеры

    void LateUpdate()
    {
        if (target != null)
        {
            // Расчет новой позиции камеры с учетом смещения
            Vector3 desiredPosition = target.position + offset;

            // Плавное перемещение камеры к новой позиции
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            // Lerp with a fixed fraction moves the camera that share of the remaining gap each
            // frame, so the catch-up speed depends on frame rate; at 0.125 about 12.5% of the gap
            // closes per frame.
            transform.position = smoothedPosition;

            // Камера смотрит на цель
            transform.LookAt(target);
        }
    }
}

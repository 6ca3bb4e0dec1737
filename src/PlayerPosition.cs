/*
 * Publishes this object's world position in a static field, refreshed every frame after Update
 * runs.
 */
using UnityEngine;

// Получение текущей позиции игрока
public class PlayerPosition : MonoBehaviour
{
    public static Vector3 position = Vector3.zero;

    void Start()
    {
        position = transform.position;
    }

    void LateUpdate()
    {
        position = transform.position;
    }
}

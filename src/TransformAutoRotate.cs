/*
 * Spins the object every frame at speed degrees per second; the default turns 50 degrees per
 * second about z in the negative direction.
 */
using UnityEngine;

public class TransformAutoRotate : MonoBehaviour
{
    
    public Vector3 speed = new Vector3(0, 0, -50);
    private Transform m_Transform;
    void Awake()
    {
        m_Transform = transform;
    }

    void Update()
    {
        m_Transform.Rotate(speed * Time.deltaTime);
    }
}

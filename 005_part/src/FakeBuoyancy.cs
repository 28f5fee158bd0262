/*
 * Makes the object bob up and down about the height it had at Start, using a sine wave whose phase
 * comes from its x+z position and the time.
 */
using UnityEngine;

public class FakeBuoyancy : MonoBehaviour
{
    public float BuoyancySpeed = 0.1f;
    public float BuoyancyStrength = 0.01f;
    public float BuoyancyDistance = 1;
    public bool UseUpdate = false;
    private Vector3 m_OriginPos;

    void Start()
    {
        m_OriginPos = transform.position;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        // Adding x and z puts objects at different spots out of step, and the offset stays within
        // ±BuoyancyStrength.
        float offset = Mathf.Sin((transform.position.x + transform.position.z) * BuoyancyDistance + Time.time * BuoyancySpeed) * BuoyancyStrength;
        transform.position = new Vector3(transform.position.x, m_OriginPos.y + offset, transform.position.z);
    }
}

using UnityEngine;

public class Destroyer : MonoBehaviour
{

    public float Destroy_Time;
    // Use this for initialization
    void Start()
    {
        // Removes this object Destroy_Time seconds after it starts.
        Destroy(gameObject, Destroy_Time);

    }
}

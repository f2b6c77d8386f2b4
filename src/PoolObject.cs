using UnityEngine;

/// <summary>
/// Single pool of bullet sleeves. Only the first instance registers, and later ones remove just
/// their own component. Each sleeve is a new copy of the prefab, which removes itself.
/// </summary>
public class PoolObject : MonoBehaviour
{
    public static PoolObject Instance = null;

    [SerializeField]
    private GameObject _sleeve;

    private void Awake()
    {
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    public GameObject Produce()
    {
        return Instantiate(_sleeve);
    }
}

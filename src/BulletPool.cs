/*
 * Keeps a single scene-wide bullet pool. Produce reactivates the oldest inactive bullet or
 * instantiates the prefab. Bullets come back through Consume, which BulletScript calls from
 * OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
    public static BulletPool Instance = null;

    [SerializeField]
    private BulletScript _bullet;

    private LinkedList<BulletScript> inactiveBullet;

    private void Awake()
    {
        // A second pool removes only this component, and the first Instance stays in use.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        inactiveBullet = new LinkedList<BulletScript>();
    }

    public BulletScript Produce()
    {
        if (inactiveBullet.Count > 0)
        {
            BulletScript reusableBullet = inactiveBullet.First.Value;

            inactiveBullet.RemoveFirst();

            reusableBullet.gameObject.SetActive(true);

            return reusableBullet;
        }

        return Instantiate(_bullet);
    }

    public void Consume(BulletScript bullet)
    {
        inactiveBullet.AddLast(bullet);
    }
}

/*
 * Each enable schedules removal of this object after tp_DestroyTime seconds. It returns the object
 * to a pool when IsPoolDispose is set and destroys it otherwise.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Object Destroyer")]
public class tp_ObjDestroyer : MonoBehaviour 
{
	public float tp_DestroyTime = 5.0f;
    public bool IsPoolDispose = false;
    
    GameObject _gameObject;

    void Awake()
    {
        _gameObject = gameObject;
    }

    void OnEnable()
    {
        if (IsPoolDispose)
            Invoke("_PoolDispose", tp_DestroyTime);
        else
            Invoke("_Dispose", tp_DestroyTime);
    }

    void _PoolDispose()
    {
        GameObjectExtensionDestroyByPool.DestroyByPool(_gameObject);
    }

    void _Dispose()
    {
        Destroy(_gameObject);
    }
}

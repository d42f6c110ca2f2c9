/// <summary>
/// Defines a pool that creates and removes networked prefab instances.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>
    /// Creates the instance for prefabId at the given pose; Destroy takes such instances back.
    /// </summary>
    UnityEngine.GameObject Instantiate(string prefabId, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);

    void Destroy(UnityEngine.GameObject gameObject);
}

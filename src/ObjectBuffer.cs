using UnityEngine;

/// <summary>
/// Object pool: one child container per prefab, named after it and carrying its tag.
/// </summary>
public class ObjectBuffer : MonoBehaviour
{
    private static ObjectBuffer buffer;

    void Awake()
    {
        buffer = this;
    }

    /// <summary>
    /// Takes an object out: reuses an inactive copy of the prefab, or makes one.
    /// </summary>
    public static GameObject InstantiateObject(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        Transform container = buffer.transform.FindChild(prefab.name);
        if (container == null)
        {
            container = new GameObject(prefab.name).transform;
            container.gameObject.tag = prefab.tag;
            container.parent = buffer.transform;
        }
        for (int i = 0; i < container.childCount; i++)
        {
            GameObject obj = container.GetChild(i).gameObject;
            if (!obj.activeSelf)
            {
                obj.transform.position = pos;
                obj.transform.rotation = rot;
                obj.SetActive(true);
                return obj;
            }
        }
        GameObject newObj = (GameObject)Instantiate(prefab, pos, rot);
        newObj.transform.parent = container;
        return newObj;
    }

    /// <summary>
    /// 回收到对象池
    /// </summary>
    public static void DestroyBufferObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}

// Stand-in for the bl_MiniMap minimap add-on: no map is drawn. The map keeps the object it follows,
// and an item says when it leaves the map.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool inmediate)
    {
        Debug.Log("MiniMap: " + gameObject.name + " leaves the map");
    }
}

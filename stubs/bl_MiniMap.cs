// Stand-in for the bl_MiniMap minimap add-on: no map is drawn. The map keeps the object it follows,
// and an item leaves the map when it is destroyed.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool inmediate)
    {
        Destroy(this);
    }
}

/*
 * Records an item grade on an armour effect and, when it is destroyed, immediately frees the
 * assigned renderers together with their materials.
 */
using UnityEngine;
using the_nine_define;

public class FxCtrlForArmour : MonoBehaviour
{
    public E_ITEM_GRADE     m_itemGrade;
    public MeshRenderer     m_baseMeshRenderer;
    public SkinnedMeshRenderer m_BaseSkinnedMeshRenderer;

    private Animation  _aniMation;

    void Awake()
    {
        _aniMation = gameObject.GetComponent<Animation>();
    }

    void OnDestroy()
    {
        if (null != m_baseMeshRenderer)
        {
            // Reading .material yields the renderer's own material instance, which is destroyed
            // before the renderer itself.
            Object.DestroyImmediate(m_baseMeshRenderer.material);
            Object.DestroyImmediate(m_baseMeshRenderer);
        }

        if (null != m_BaseSkinnedMeshRenderer)
        {
            Object.DestroyImmediate(m_BaseSkinnedMeshRenderer.material);
            Object.DestroyImmediate(m_BaseSkinnedMeshRenderer);
        }
    }


    public void SetInfo(E_ITEM_GRADE grade)
    {
        m_itemGrade = grade;


    }
}

/*
 * Sets the render queue of the renderer's shared material to a given value, 4000 by default, so
 * these objects draw after lower queues. In play mode, with runOnlyOnce set, the component
 * disables itself after that one Start.
 */
using UnityEngine;

/// <summary>
///换渲染层级，防止特效层级和场景物件层级冲突 
/// </summary>
[ExecuteInEditMode]
public class ChangeRenderQue : MonoBehaviour
{
    public int renderQueue = 4000;// 4000
    public bool runOnlyOnce = true;

    void Start()
    {
        if (renderer != null && renderer.sharedMaterial != null)
        {
            // Changing sharedMaterial affects every renderer that uses this material, not only
            // this one.
            renderer.sharedMaterial.renderQueue = renderQueue;
        }

        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}

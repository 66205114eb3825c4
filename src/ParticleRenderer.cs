using UnityEngine;

/// <summary>
/// Logs this object's render queue at startup.
/// </summary>
public class ParticleRenderer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Reads renderer.material, which makes an instance copy of the material.
        Debug.Log(gameObject.name + " RenderQ:" + renderer.material.renderQueue);
    }
}

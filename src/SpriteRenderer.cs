using UnityEngine;

/// <summary>
/// Logs the queue of the NGUI sprite atlas material; requires a UISprite with an atlas on the same
/// object.
/// </summary>
public class SpriteRenderer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Debug.Log(gameObject.name + " BeforeRenderQ:" + gameObject.GetComponent<UISprite>().atlas.spriteMaterial.renderQueue);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

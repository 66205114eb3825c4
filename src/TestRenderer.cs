/*
 * Logs the object's name and its UISprite atlas material's render queue at Start.
 */
using UnityEngine;

public class TestRenderer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Debug.Log(gameObject.name + " BeforeRenderQ:" + gameObject.GetComponent<UISprite>().atlas.spriteMaterial.renderQueue);
    }
}

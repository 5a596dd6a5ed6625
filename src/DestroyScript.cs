/*
 * Destroys its game object destroy seconds after Start, one second by default.
 */
using UnityEngine;

[System.Serializable]
public class DestroyScript : MonoBehaviour
{

    public float destroy;
    public DestroyScript()
    {
        destroy = 1.0f;
    }
    // Use this for initialization
    public void Start()
    {
        Destroy(gameObject, destroy);
    }
}

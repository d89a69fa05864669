/*
 * On Start, renders the attached camera once if there is one, then destroys its whole GameObject
 * at once.
 */
using UnityEngine;

public class DestroyOnLoad : MonoBehaviour {

    // Use this for initialization
    void Start () {

        Camera cam = GetComponent<Camera>();

        if (cam != null)
        {
            cam.Render();
        }

        DestroyImmediate(gameObject);
    }

}

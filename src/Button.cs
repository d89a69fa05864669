/*
 * Raises Pressed with itself when Unity reports a click released over the object.
 */
using System;
using UnityEngine;

public class Button : MonoBehaviour
{
    public event Action<Button> Pressed;

    void OnMouseUpAsButton()
    {
        if (Pressed != null)
        {
            Pressed(this);
        }
    }
}

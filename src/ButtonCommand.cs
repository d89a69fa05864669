using UnityEngine;

/// <summary>
/// Runs HandlePressed when the Button on its object is pressed.
/// </summary>
public class ButtonCommand : MonoBehaviour
{
    private Button button;

    protected virtual void Awake()
    {
        button = GetComponent<Button>();
        button.Pressed += HandlePressed;
    }

    protected virtual void OnDestroy()
    {
        button.Pressed -= HandlePressed;
    }

    protected virtual void HandlePressed(Button button)
    {
    }
}

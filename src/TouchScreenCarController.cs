/// <summary>
/// The car controller driven by the touch screen, which can hold the car's speed for the player.
/// </summary>
public class TouchScreenCarController : CarController
{
    public bool SpeedControl { get; set; } = true;
}

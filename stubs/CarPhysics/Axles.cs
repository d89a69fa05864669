// Stand-in for the car physics package's axles: the car only looks it up.
using UnityEngine;

public class Axles : MonoBehaviour
{
}

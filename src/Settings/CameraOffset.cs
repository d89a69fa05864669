/*
 * Serializable camera offset, given as a single position vector.
 */
using System;
using UnityEngine;

namespace Settings
{
    [Serializable]
    public struct CameraOffset
    {
        public Vector3 Position { get; set; }
    }
}

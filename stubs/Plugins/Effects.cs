// Stand-in for two renderer-effect plug-ins, not the real things: Unity Standard Assets' Grayscale image
// effect and Pigeon Coop Toolkit's SmokePlume trail. Nothing is rendered; they are plain components that
// keep the state the game's scripts set (Behaviour.enabled, ConstantForce).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour { }
}

namespace PigeonCoopToolkit.Effects.Trails
{
    public class SmokePlume : MonoBehaviour
    {
        public Vector3 ConstantForce;
    }
}

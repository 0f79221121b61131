/*
 * Start, play and end phases of sampling the knife's light trail.
 */
using UnityEngine;

public enum KnifeLightSamplingState {
    START,
    PLAY,
    END
}

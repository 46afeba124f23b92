using UnityEngine;

/// <summary>
/// Level geometry the puck reacts to without scoring.
/// </summary>
public class WorldTarget : MonoBehaviour
{
    public PuckImpactBehavior puckBehavior;
    public bool solid;
}

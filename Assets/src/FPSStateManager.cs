using UnityEngine;

/// <summary>
/// Holds the FPS play state for the scene; DEATH stops the player's shooting, the enemies and the
/// boss skills.
/// </summary>
public class FPSStateManager : MonoBehaviour
{
    public static FPSStateManager Instance;
    public FPSState _State;

    void Awake()
    {
        Instance = this;
    }

    public void SetState(FPSState state)
    {
        _State = state;
    }
}

/// <summary>
/// Stages of an enemy wave, from start through timed, killing and call phases.
/// </summary>
public enum EnemyWaveState {
    START,
    TIME,
    KILLING,
    CALL,
    END
}

/// <summary>
/// Called by MonsterBase every CDTime seconds while its timer runs.
/// </summary>
public delegate void TimerFunc();

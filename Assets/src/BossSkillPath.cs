/*
 * Declares two enums: three skill process stages and eight serializable boss skill types.
 */
using UnityEngine;

public enum BossSkillProcess
{
	Path,
	Wait,
	Attack
}


[System.Serializable]
public enum BossSkillType
{
	Move,
	Attack,
	Call,
	LoopCall,
	Ghost,
	Teleporting,
	Flight,
	Death
}

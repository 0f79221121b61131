/*
 * Melee enemy built on EnemyBase's hooks. In BATTLE, BattleCallback waits AttackInterval seconds,
 * then starts one of the first three _SkillAnimation entries at random and faces the player. An
 * Invoke records the arm position at the entry's _StartTime. After _EndTime seconds, OnUpdate
 * damages the player and draws a streak from that position to the current arm position.
 * _SkillAnimation therefore needs at least three entries.
 */
using UnityEngine;

/// <summary>
/// 尸体类
/// </summary>
public class EnemyCorpse : EnemyBase
{
    /// <summary>
    /// Delay from the start of an attack to its hit, which _AttackRecord counts toward in OnUpdate.
    /// </summary>
    private float _AttackEndTime;
    private float _AttackRecord;
    private float _AttackTimeRecord;
    private Vector3 _AttackPosition1;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
    }
    /// <summary>
    /// 攻击玩家
    /// </summary>
    public override void BattleCallback()
    {
        base.BattleCallback();
        _AttackTimeRecord += Time.deltaTime;
        if (_Attribute.AttackInterval < _AttackTimeRecord)
        {
            // Random.Range with int bounds excludes the upper one, so i is 0, 1 or 2.
            int i = UnityEngine.Random.Range(0, 3);
            _AttackState = true;
            _AttackTimeRecord = 0;
            _AttackRecord = 0;
            Invoke("AttackCallback1", _SkillAnimation[i]._StartTime);
            _Transform.LookAt(FPSPlayer.GetInstance().transform.position);
            _Transform.eulerAngles = new Vector3(0, _Transform.eulerAngles.y, _Transform.eulerAngles.z);

            _AttackEndTime = _SkillAnimation[i]._EndTime;
            // Update calls BattleCallback before OnUpdate, so an end time clamped to 0 lands the
            // hit in the same frame.
            if (_AttackEndTime < 0)
                _AttackEndTime = 0;
            SetAnimation(_SkillAnimation[i]._Animetion.name);
        }
    }

    public override void AudioSourceData()
    {
        base.AudioSourceData();
        _AttackSound = Resources.Load("Audios/FPS/" + "Hit_LargeInsectSplat2") as AudioClip;
        _DeathSound = Resources.Load("Audios/FPS/" + "Hit_Organic_WetImpactSplat3") as AudioClip;
    }
    private void AttackCallback1()
    {
        _AttackPosition1 = _Arms.position;
    }
    void EnenmyDeath()
    {
        Destroy(gameObject);
    }

    public void SetNPCInjured()
    {
        // Skips the health check and removes the enemy from the manager. dao_01 (layer 1, held)
        // and dao_idle_01 (layer 0, looping) then play together.
        _EnemyState = EnemyState.DEATH;
        FPSEnemyManager.GetInstance().DeleteEnemy(this);
        _splineMove.Stop();
        _Animation.Play("dao_01");
        _Animation.Play("dao_idle_01");
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public override void OnUpdate()
    {
        if (_AttackState)
        {
            _AttackRecord += Time.deltaTime;
            if (_AttackRecord > _AttackEndTime)
            {
                // If the enemy died mid-swing, the hit is dropped and _AttackState stays set.
                if (_EnemyState == EnemyState.DEATH)
                {
                    return;
                }
                _AttackRecord = 0;
                _AttackState = false;
                OnAttackPlayer();
                PlayAttackSound();
                DamageEffect.GetInstance().ShowDamageImage(_AttackPosition1, _Arms.transform.position, transform.position);
            }
        }


    }
}

/*
 * Runs a boss that works through a queue of skills held in _BossAttribute._EnemyBossState.
 * SetSkill pops the next skill into _SkillData, and SkillSwitch either walks the skill's approach
 * path or starts it at once; EnemyBossMoverEnd then dispatches on the skill type. Attack and
 * Teleporting skills are timed by RecordUpdata, which runs every BossUpdata through a START, STOP,
 * END state machine. That machine slows the clip, shows key joints from a pool of four made in
 * Init, and hits the player at the stop time. Destroying every shown joint calls SkillFail
 * instead. Most skills end by scheduling SetSkill through Invoke, so the queue advances without
 * any caller in between.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSEnemyBoss : EnemyBase
{
    public Rect _rect;
    public EnemyBossAttribute _BossAttribute;
    /// <summary>
    /// Not read or written by any method here.
    /// </summary>
    public float _UpdataRecord;
    public EnemyBossSkill _SkillData;
    public GameObject _JointObj;
    public AudioClip _AudioHAHA;
    /// <summary>
    /// Counts finished strikes of the current Attack or Teleporting skill; SkillSwitch resets it to
    /// 0 for each new skill.
    /// </summary>
    public int _SkillCount;
    /// <summary>
    /// Index of the next entry in the current key joint list that SetKeyJoint will show; it goes
    /// back to 0 once the list is done.
    /// </summary>
    int _KeyJointType;
    /// <summary>
    /// Number of strikes per Attack or Teleporting skill before RecordUpdata moves on to the next
    /// queued skill.
    /// </summary>
    int _SkillMax = 2;

    /// <summary>
    /// When false, NewDeath does not load the next scene after the death clip.
    /// </summary>
    public bool _SceneState = true;

    public BossSkillType _BossSkillType = BossSkillType.Attack;

    /// <summary>
    /// Entry point for a new skill: SkillSwitch resets the strike count and starts the approach
    /// route or the skill itself.
    /// </summary>
    public void SetSkillType(EnemyBossSkill type)
    {
        _SkillData = type;
        SkillSwitch();
    }

    public override void Init()
    {
        if (_Animation.gameObject.GetComponent<WiAniEventProxy>() != null)
        {
            // new added below line for animevent test
            _Animation.gameObject.GetComponent<WiAniEventProxy>().eTest = WiAniEventProxy.T_ANI_EVT_TEST.TEST;
        }
        // Fills the joint pool with four inactive joints parented to the boss; ShowJoint draws
        // from this pool and DeleteJoint or SkillComplete return joints to it.
        for (int t = 0; t != 4; t++)
        {
            NewJoint(transform, 100f);
        }

        // Registers this boss with the enemy manager singleton, so a later boss replaces the
        // reference.
        FPSEnemyManager.GetInstance()._Boss = this;

        _splineMove = this.gameObject.GetComponent<SWS.splineMove>();
    }

    public BossSkillProcess _Process = BossSkillProcess.Wait;

    public override void BossUpdata()
    {
        base.BossUpdata();
        switch (_Process)
        {
            case BossSkillProcess.Path:

                break;

            case BossSkillProcess.Wait:

                break;

            case BossSkillProcess.Attack:

                break;
        }
        // Advances the strike timer and landing scrub once per boss update; Attack and Teleporting
        // skills depend on this call.
        RecordUpdata();
    }

    /// <summary>
    /// Shows one key joint per call and calls itself again every 0.2 s until the current list is
    /// exhausted. For example, three entries appear at 0, 0.2 and 0.4 s after the stop phase
    /// begins. The boss collider is off while joints are up, and SkillComplete or SkillFail turns
    /// it back on.
    /// </summary>
    public void SetKeyJoint()
    {
        if (_SkillData._SkillType == BossSkillType.Attack)
        {
            if (_KeyJointType < _SkillData._KeyJoint._KeyJointList.Count)
            {
                _Collider.enabled = false;
                ShowJoint(_SkillData._KeyJoint._KeyJointList[_KeyJointType]._KeyTransfom, _SkillData._KeyJoint._KeyJointList[_KeyJointType]._KeyLife);
                _KeyJointType++;
                Invoke("SetKeyJoint", 0.2f);
            }
            else
            {
                _KeyJointType = 0;
            }
        }
        else if (_SkillData._SkillType == BossSkillType.Teleporting)
        {
            if (_KeyJointType < _SkillData._Teleporting._KeyJointList.Count)
            {
                _Collider.enabled = false;
                ShowJoint(_SkillData._Teleporting._KeyJointList[_KeyJointType]._KeyTransfom, _SkillData._Teleporting._KeyJointList[_KeyJointType]._KeyLife);
                _KeyJointType++;
                Invoke("SetKeyJoint", 0.2f);
            }
            else
            {
                _KeyJointType = 0;
            }
        }
    }

    public List<GameObject> _JointList = new List<GameObject>();
    public List<GameObject> _ShowJointLis = new List<GameObject>();

    /// <summary>
    /// Creates one pooled key joint from the Resources prefab under tran, hands it this boss and a
    /// life value, and leaves it inactive in _JointList.
    /// </summary>
    public void NewJoint(Transform tran, float lif)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/FPS/FPSKeyJoint_1"));
        obj.transform.parent = tran;
        obj.transform.eulerAngles = Vector3.zero;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<FPSKeyJoint>().NewData(this, lif);
        obj.SetActive(false);
        _JointList.Add(obj);
    }

    /// <summary>
    /// Takes the first pooled joint, moves it onto the key transform, activates it with the given
    /// life and moves it from the pool into the shown list.
    /// </summary>
    void ShowJoint(Transform tran, float lif)
    {
        _JointList[0].transform.parent = tran;
        _JointList[0].transform.localPosition = Vector3.zero;
        _ShowJointLis.Add(_JointList[0]);
        _JointList[0].SetActive(true);
        _JointList[0].GetComponent<FPSKeyJoint>().NewData(this, lif);
        _JointList.RemoveAt(0);
    }

    /// <summary>
    /// Returns a joint to the pool. The count is checked before removal, so SkillFail runs whenever
    /// the joint leaving is the only one shown at that moment.
    /// </summary>
    public void DeleteJoint(GameObject go)
    {
        if (_ShowJointLis.Count == 1)
        {
            SkillFail();
        }
        _JointList.Add(go);
        _ShowJointLis.Remove(go);
    }

    /// <summary>
    /// Ends a strike early. Turning _RecordTimeState off freezes RecordUpdata's timer so the
    /// stop-time hit never lands, and the collider comes back on.
    /// </summary>
    public void SkillFail()
    {
        _Collider.enabled = true;
        _RecordTimeState = false;
        if (_SkillData._SkillType == BossSkillType.Attack)
        {
            // Each interruption lowers the remaining _Number; while some remain the strike starts
            // again after the injured clip, and only at 0 the next skill follows.
            _SkillData._KeyJoint._Number--;
            SetSkillAnimation(_SkillData._KeyJoint._Injured.name);
            _Animation[_SkillData._KeyJoint._Attack.name].speed = 1f;
            // The injured path is optional for Attack; it is only followed when its name is a
            // known waypoint path, timed to the injured clip's length.
            if (SWS.WaypointManager.Paths.ContainsKey(_SkillData._KeyJoint._InjuredPath))
            {
                SetPath(_SkillData._KeyJoint._InjuredPath, true, _SkillData._KeyJoint._Injured.length, SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.time,  DG.Tweening.AxisConstraint.W);

            }
            // The next skill or strike starts when the injured clip finishes, so it is not cut short.
            Invoke(_SkillData._KeyJoint._Number > 0 ? "EnemyBossMoverEnd" : "SetSkill", _SkillData._KeyJoint._Injured.length);
        }
        else if (_SkillData._Teleporting._Injured != null)
        {
            SetSkillAnimation(_SkillData._Teleporting._Injured.name);
            _Animation[_SkillData._Teleporting._Landing.name].speed = 1f;
            SetPath(_SkillData._Teleporting._InjuredPath, true, _SkillData._Teleporting._Injured.length, SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.time,  DG.Tweening.AxisConstraint.X);

            Invoke("TeleportingInjured", _SkillData._Teleporting._Injured.length);
        }
        else
        {
            // With no injured clip, the boss snaps along the injured path in 0.1 s and the next
            // skill follows right after.
            SetPath(_SkillData._Teleporting._InjuredPath, true, 0.1f, SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.time,  DG.Tweening.AxisConstraint.X);

            Invoke("TeleportingInjured", 0.1f);
        }
    }

    void TeleportingInjured()
    {

        SetSkill();
    }

    public void LoopSkill()
    {

    }

    /// <summary>
    /// Assigns the laugh clip to the boss's audio source; it is played only when _DeathSound is
    /// non-null.
    /// </summary>
    public void BossStartHAHA()
    {
        _SoundPlaye.clip = _AudioHAHA;
        if (_DeathSound != null)
        {
            _SoundPlaye.Play();
        }
    }

    /// <summary>
    /// Loads the boss's hit, death and laugh clips from Resources and sets the 3D falloff of its
    /// audio source to run from 10 to 50 units.
    /// </summary>
    public override void AudioSourceData()
    {
        _AttackSound = (AudioClip)Resources.Load("Audios/FPS/Hit_Axe_flesh_01");
        _DeathSound = (AudioClip)Resources.Load("Audios/FPS/Kristic_Script3_Option4_FINAL");
        _AudioHAHA = (AudioClip)Resources.Load("Audios/FPS/Kristic_Script2_Option2_FINAL");
        _SoundPlaye.minDistance = 10f;
        _SoundPlaye.maxDistance = 50f;
    }

    /// <summary>
    /// Hides every joint still shown and returns it to the pool, so a later strike can reuse it,
    /// then re-enables the boss collider.
    /// </summary>
    public void SkillComplete()
    {
        for (int t = 0; t != _ShowJointLis.Count; t++)
        {
            _ShowJointLis[t].SetActive(false);
            _JointList.Add(_ShowJointLis[t]);
        }
        _ShowJointLis.Clear();
        _Collider.enabled = true;
    }

    /// <summary>
    /// Moves on to the next skill 2 s later once the Attack skill's remaining count has dropped to
    /// 0 or below; otherwise it does nothing.
    /// </summary>
    public void NextSkill()
    {
        if (_SkillData._KeyJoint._Number <= 0)
        {
            Invoke("SetSkill", 2f);
        }
        else
        {
        }
    }

    /// <summary>
    /// Runs when a skill starts. If the skill names a registered waypoint path, the boss walks it
    /// first and EnemyBossMoverEnd fires at its last waypoint; otherwise EnemyBossMoverEnd runs at
    /// once.
    /// </summary>
    public void SkillSwitch()
    {
        _SkillCount = 0;

        if (SWS.WaypointManager.Paths.ContainsKey(_SkillData._Path))
        {
            SetSkillRoute(_SkillData._Path, _SkillData._MoveToPath);
            _Process = BossSkillProcess.Path;

        }
        else
        {
            EnemyBossMoverEnd();
        }
        switch (_SkillData._SkillType)
        {
            case BossSkillType.Attack:

                break;

            case BossSkillType.Call:

                break;

            case BossSkillType.LoopCall:

                break;

            case BossSkillType.Ghost:

                break;

        }
    }
    /// <summary>
    /// Pops the next skill from the queue. When the queue is empty the boss plays its first death clip and
    /// is destroyed 0.5 s later; no new skill is set.
    /// </summary>
    public void SetSkill()
    {
        // Sends the player along the skill's player path before the queue advances; this reads
        // _SkillData, so a skill must already be set.
        if (_SkillData._PlayerPath != string.Empty)
        {
            FPSPlayer.GetInstance().SetPath(_SkillData._PlayerPath);
        }
        if (_BossAttribute._EnemyBossState.Count <= 0)
        {
            SetAnimation((int)EnemyAnimationName.DEATH_1);
            Destroy(this.gameObject, 0.5f);
        }
        // The head of the queue becomes the current skill and is removed, so each queued skill
        // runs once.
        if (_BossAttribute._EnemyBossState.Count > 0 && _BossAttribute._EnemyBossState.Count > 0)
        {
            SetSkillType(_BossAttribute._EnemyBossState[0]);
            _BossAttribute._EnemyBossState.RemoveAt(0);

        }
    }
    /// <summary>
    /// Starts the current skill's action once the boss has reached its position. It does nothing
    /// while the game state is DEATH.
    /// </summary>
    public void EnemyBossMoverEnd()
    {
        if (FPSStateManager.Instance._State == FPSState.DEATH)
        {
            return;
        }
        SetAnimation((int)EnemyAnimationName.IDLE);
        switch (_SkillData._SkillType)
        {
            case BossSkillType.Attack:

                // Starts the timed strike that RecordUpdata drives; a second strike is started
                // from RecordUpdata's END phase.
                SetAction(_SkillData._KeyJoint._StartTime, _SkillData._KeyJoint._EndTime, _SkillData._KeyJoint._TimeLong, _SkillData._KeyJoint._Attack.name);
                _SkillData._Path = string.Empty;
                break;

            case BossSkillType.Call:

                SetCall();

                break;

            case BossSkillType.LoopCall:

                // Resets both loop counters so SetLoopCall calls from the first wave ID and
                // SetKillCall counts kills from zero.
                LoopCallRecord = 0;
                LoopCallNumber = 0;
                SetLoopCall();
                break;

            case BossSkillType.Ghost:

                // Restarts the ghost index so NewGhost spawns heads from index 0 up to
                // _GhostDataNumber - 1.
                _GhostType = 0;
                SetAnimation(_SkillData._GhostData._GhostAnimation.name);
                FPSPlayer.GetInstance().GhostNodeLookAtBoss();
                NewGhost();
                break;

            case BossSkillType.Flight:

                NewFlight();
                break;

            case BossSkillType.Teleporting:

                NewTeleporting();
                break;


            case BossSkillType.Move:

                if (_SkillData._Move._HAHAState)
                {
                    BossStartHAHA();
                }
                NewMove();
                break;

            case BossSkillType.Death:

                SetAnimation(_SkillData._DeathData._DeathAnimation.name);
                PlayDeathSound();
                // A death time of 0 means wait for the full death clip; any other value replaces
                // the clip length as the delay before NewDeath.
                if (_SkillData._DeathData._DeathTime == 0f)
                {
                    Invoke("NewDeath", _SkillData._DeathData._DeathAnimation.length);
                }
                else
                {
                    Invoke("NewDeath", _SkillData._DeathData._DeathTime);
                }
                break;
        }
    }

    /// <summary>
    /// Runs after the death clip or death time and loads the next scene only while _SceneState is
    /// true.
    /// </summary>
    public void NewDeath()
    {
        if (_SceneState)
        {
            GameSceneManager.GetInstance().GoToNextScene();
        }
    }

    /// <summary>
    /// Called when a spawn route segment ends. While _RouteTag still indexes a route in the birth
    /// data the boss follows that route, and after the last one the skill queue starts.
    /// </summary>
    public override void EnemyMoverEnd()
    {
        SetAnimation((int)EnemyAnimationName.IDLE);
        if (_EnemyBirthData.RouteData.Count > _RouteTag)
        {
            SetRoute(_EnemyBirthData.RouteData[_RouteTag].RouteObj.name, true, _EnemyBirthData.RouteData[_RouteTag].Speed);
        }
        else
        {
            SetSkill();
        }
    }

    /// <summary>
    /// Stops every clip before playing the named one, so no earlier clip keeps blending in, and
    /// sets the lower layer to idle.
    /// </summary>
    public void SetSkillAnimation(string Name)
    {
        _Animation.Stop();
        _Animation.Play(Name);
        SetAnimationBottom((int)EnemyAnimationName.IDLE);
    }

    public float _StartTime;
    public float _EndTime;
    public float _StopTime;

    public float _KnifeLightStart;
    public float _KnifeLightEnd;

    public float _SlowDown;
    public float _RecordTime;

    public bool _RecordTimeState;

    public RecordState _Start;

    /// <summary>
    /// Starts a strike timed from _RecordTime = 0. RecordUpdata slows the clip between Sta and the
    /// stop time so that the clip span from Sta to End lasts WhenLong seconds. For example, Sta 1,
    /// End 2 and WhenLong 4 give _StopTime 5 and _SlowDown (2 - 1) / 4 = 0.25. The clip then plays
    /// at a quarter speed from 1 s to 5 s.
    /// </summary>
    public void SetAction(float Sta,float End,float WhenLong,string AniName)
    {
        _Start = RecordState.START;
        _StartTime = Sta;
        _EndTime = End;
        _StopTime = Sta + WhenLong;

        _SlowDown = (_EndTime - Sta) / WhenLong;
        _RecordTimeState = true;
        _RecordTime = 0f;

        if (_SkillData._SkillType == BossSkillType.Attack)
        {
            SetSkillAnimation(_SkillData._KeyJoint._Attack.name);
        }
        else if (_SkillData._SkillType == BossSkillType.Teleporting)
        {
            SetSkillAnimation(_SkillData._Teleporting._Landing.name);
        }

        // Also starts knife light sampling, which SamplingState reads while the timer runs.
        _KnifeLightState = KnifeLightSamplingState.START;
    }

    public Vector3 _SkillHurtPos2;

    /// <summary>
    /// Advances the strike state machine for Attack and Teleporting skills, then the landing scrub
    /// for Teleporting. The scrub sits outside the _RecordTimeState check, but it only makes
    /// progress after LandingCutCallback has set _LandingState.
    /// </summary>
    public void RecordUpdata()
    {
        if (_RecordTimeState)
        {
            if (_SkillData._SkillType == BossSkillType.Teleporting)
            {
                // A changed tween duration means the landing path was replaced, so the landing
                // distances are computed again from the new length.
                if (_MoveLength != _splineMove.tween.Duration(true))
                {
                    LandingCutCallback();
                }
            }

            if (_SkillData._SkillType == BossSkillType.Attack)
            {
                SamplingState(_SkillData._KeyJoint._Attack.name);
            }
            else if (_SkillData._SkillType == BossSkillType.Teleporting)
            {
                SamplingState(_SkillData._Teleporting._Landing.name);
            }
            _RecordTime += Time.deltaTime;
            switch (_Start)
            {
                case RecordState.START:

                    // At the start time the clip is slowed, the key joints for this strike are
                    // shown from index 0, and the arm position at that moment is recorded.
                    if (_RecordTime > _StartTime)
                        {
                        _Start = RecordState.STOP;

                        if (_SkillData._SkillType == BossSkillType.Attack)
                        {
                            _Animation[_SkillData._KeyJoint._Attack.name].speed = _SlowDown;
                        }
                        else if (_SkillData._SkillType == BossSkillType.Teleporting)
                        {
                            _Animation[_SkillData._Teleporting._Landing.name].speed = _SlowDown;
                        }
                        
                        _KeyJointType = 0;
                          SetKeyJoint();
                                        _SkillHurtPos1 =_Arms.position;
                        }
                    break;

                case RecordState.END:

                    if (_SkillData._SkillType == BossSkillType.Attack)
                    {
                        // The strike is finished after clip length plus the slow span. With a 3 s
                        // clip, Start 1, End 2 and TimeLong 4, the clip ends near 6 s and this
                        // check passes after 7 s. Below _SkillMax the same strike starts again.
                        if (_RecordTime > _SkillData._KeyJoint._Attack.length + _SkillData._KeyJoint._TimeLong)
                        {
                            _SkillCount++;
                            _RecordTimeState = false;
                            if (_SkillCount >= _SkillMax)
                            {
                                SetSkill();
                                return;
                            }
                            SetAction(_SkillData._KeyJoint._StartTime, _SkillData._KeyJoint._EndTime, _SkillData._KeyJoint._TimeLong, _SkillData._KeyJoint._Attack.name);
                            _SkillData._Path = string.Empty;
                        }
                    }
                    else if (_SkillData._SkillType == BossSkillType.Teleporting)
                    {
                        // The Teleporting strike finishes the same way. Below _SkillMax,
                        // LoopTeleporting replays the last path entry, whose landing restarts the
                        // strike.
                        if (_RecordTime > _SkillData._Teleporting._Landing.length + _SkillData._Teleporting._TimeLong)
                        {
                            _SkillCount++;
                            _RecordTimeState = false;
                            _LandingState = false;
                            if (_SkillCount >= _SkillMax)
                            {
                                SetSkill();
                                return;
                            }
                            LoopTeleporting();
                        }
                    }

                    break;

                case RecordState.STOP:

                    if (_SkillData._SkillType == BossSkillType.Attack)
                    {
                        // At the stop time the player is hit, any joints still shown are cleared,
                        // and the clip returns to normal speed for the rest of its run.
                        if (_RecordTime > _StopTime)
                        {
                            _Start = RecordState.END;
                            OnAttackPlayer();
                            SkillComplete();
                            _Animation[_SkillData._KeyJoint._Attack.name].speed = 1f;

                        }
                        else
                        {
                        }
                    }

                    else if (_SkillData._SkillType == BossSkillType.Teleporting)
                    {
                        if (_RecordTime > _StopTime)
                        {
                            _Start = RecordState.END;
                            OnAttackPlayer();
                            SkillComplete();
                            _Animation[_SkillData._Teleporting._Landing.name].speed = 1f;

                        }
                        else
                        {
                        }
                    }

                    break;

                case RecordState.COMPLETE:
                        _RecordTimeState = false;
                        
                    break;
            }
        }
        // Scrubs the paused landing tween by hand in three phases: normal rate up to
        // _LandingStart, _LandingMiddle rate up to _LandingEnd, then normal rate to the full
        // duration. The middle phase keeps the boss's travel in step with the slowed landing clip,
        // and each phase is clamped to the tween length.
        if (_RecordTime >= _SkillData._Teleporting._PathStartTime)
        {
            if (_SkillData._SkillType == BossSkillType.Teleporting)
            {
                switch (_LandingRecordState)
                {
                    case RecordState.START:

                        if (_LandingState)
                        {
                            _LandingRecordLength += Time.deltaTime * _LandingSpeed;
                            _LandingRecordLength = Mathf.Clamp(_LandingRecordLength, 0f, _MoveLength);
                            if (_LandingRecordLength >= _LandingStart)
                            {
                                _LandingRecordLength = _LandingStart;
                                _LandingRecordState = RecordState.STOP;
                            }
                            _splineMove.tween.fullPosition = _LandingRecordLength;
                        }
                        break;

                    case RecordState.STOP:

                        if (_LandingState)
                        {
                            _LandingRecordLength += Time.deltaTime * _LandingMiddle;
                            _LandingRecordLength = Mathf.Clamp(_LandingRecordLength, 0f, _MoveLength);
                            if (_LandingRecordLength >= _LandingEnd)
                            {
                                _LandingRecordLength = _LandingEnd;
                                _LandingRecordState = RecordState.END;
                            }
                            _splineMove.tween.fullPosition = _LandingRecordLength;
                        }
                        break;

                    case RecordState.END:
                        if (_LandingState)
                        {
                            _LandingRecordLength += Time.deltaTime * _LandingSpeed;
                            _LandingRecordLength = Mathf.Clamp(_LandingRecordLength,0f, _MoveLength);
                            if (_LandingRecordLength >= _MoveLength)
                            {
                                _LandingRecordLength = _MoveLength;
                                _LandingRecordState = RecordState.COMPLETE;
                            }
                            _splineMove.tween.fullPosition = _LandingRecordLength;
                    }
                        break;

                    case RecordState.COMPLETE:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Plays the call clip when one is set and calls the first listed wave only when its ID is
    /// above 1. The skill ends through SetKillCall once that wave is reported killed.
    /// </summary>
    public void SetCall()
    {
        if (_SkillData._CallData._CallAnimation != null)
        {
            _Animation.CrossFade(_SkillData._CallData._CallAnimation.name);
        }
        if (_SkillData._CallData._WaveIDList[0] > 1)
        {
            FPSData.GetInstance().CallEnemy(_SkillData._CallData._WaveIDList[0]);
        }
    }
    int LoopCallNumber;
    /// <summary>
    /// Calls the listed waves one at a time, every _CallInterval seconds, in list order, replaying
    /// the call clip each time; it stops once LoopCallNumber reaches the list length.
    /// </summary>
    public void SetLoopCall()
    {
        if (_SkillData._CallData._WaveIDList.Count > LoopCallNumber)
        {
            FPSData.GetInstance().CallEnemy(_SkillData._CallData._WaveIDList[LoopCallNumber]);
            LoopCallNumber++;
            if (_SkillData._CallData._CallAnimation != null)
            {
                _Animation.CrossFade(_SkillData._CallData._CallAnimation.name);
            }
            Invoke("SetLoopCall", _SkillData._CallData._CallInterval);
        }
    }

    //实体刷出BOSS后用这个设置路线
    public void SetSkillRoute(string data,bool bo)
    {
        SetPathAnimation(data);
        _splineMove.moveToPath = bo;
        // The route is looked up by name in the waypoint manager, so a missing name fails here;
        // SkillSwitch checks for the name before calling.
        _splineMove.SetPath(SWS.WaypointManager.Paths[data]);
        _splineMove.speed = _BossAttribute._MoveSpeed;
        _splineMove.StartMove();
        UnityEngine.Events.UnityEvent enemyMoverEndListener;

        // Only the last waypoint's event is hooked. Script-added listeners are cleared first so a
        // handler left by an earlier skill's route does not also fire.
        enemyMoverEndListener = _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1];
        enemyMoverEndListener.RemoveAllListeners();

        enemyMoverEndListener.AddListener(delegate () {
            EnemyBossMoverEnd();
        });
        return;
    }

   
    
    /// <summary>
    /// Receives a wave ID as tag. For Call, a match with the first listed wave moves on to the next
    /// skill after 2 s. For LoopCall, any listed ID counts one kill, even if it appears more than
    /// once in the list, and the count is checked 0.1 s later.
    /// </summary>
    public void SetKillCall( int tag)
    {
        if (_SkillData._SkillType == BossSkillType.Call)
        {
            if(tag== _SkillData._CallData._WaveIDList[0])
            {
                Invoke("SetSkill", 2f);
            }
        }
        else if (_SkillData._SkillType == BossSkillType.LoopCall)
        {
            for(int t=0;t!= _SkillData._CallData._WaveIDList.Count;t++)
            {
                if (_SkillData._CallData._WaveIDList[t] == tag)
                {
                    LoopCallRecord++;
                    Invoke("KillCallCallback", 0.1f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Moves on 2 s later once the kill count has reached the number of listed waves, for example
    /// after the third matching kill with three wave IDs.
    /// </summary>
    public void KillCallCallback()
    {
        if (_SkillData._CallData._WaveIDList.Count <= LoopCallRecord)
        {
            Invoke("SetSkill", 2f);
        }
    }

    int LoopCallRecord;


    /// <summary>
    /// Starts the teleport sequence at the first path entry; TeleportingCallBack then walks the
    /// list.
    /// </summary>
    public void NewTeleporting()
    {
        _SkillData._Teleporting._PathTag = 0;
        TeleportingCallBack();
    }
    public void LoopTeleporting()
    {
        // Replays only the last path entry. The index then reaches the list count after one step,
        // so no further entries are scheduled.
        _SkillData._Teleporting._PathTag = _SkillData._Teleporting._PathList.Count - 1;
        TeleportingCallBack();
    }

    public void NewMove()
    {
        if (_SkillData._Move._Start != null)
        {
            SetAnimation(_SkillData._Move._Start.name);
        }
        // The path is set and then stopped at once so the boss stands facing the player for
        // _StartTime before SkillMoveStart plays the run clip and starts it.
        SetPath(_SkillData._Move._Path, false, _SkillData._Move._Speed, SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.speed,  DG.Tweening.AxisConstraint.X);
        _splineMove.Stop();
        SetLookPlayer();
        Invoke("SkillMoveStart", _SkillData._Move._StartTime);
        UnityEngine.Events.UnityEvent enemyMoverEndListener;

        // Reaching the move path's last waypoint runs MovePathCallback instead of whatever handler
        // an earlier route left there.
        enemyMoverEndListener = _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1];
        enemyMoverEndListener.RemoveAllListeners();
        enemyMoverEndListener.AddListener(delegate () {
    
            MovePathCallback();
        });
    }

    void SkillMoveStart()
    {
        SetAnimation(_SkillData._Move._Run.name);
        _splineMove.StartMove();
    }

    void SkillMoveEnd()
    {
        SetSkill();
    }

    /// <summary>
    /// Faces the player at the end of the move and schedules the next skill after _EndTime.
    /// </summary>
    void MovePathCallback()
    {
        if (_SkillData._Move._End != null)
        {
            SetAnimation(_SkillData._Move._End.name);
        }
        // This overrides the end clip set just above with the idle clip.
        SetAnimation(_AniName[(int)EnemyAnimationName.IDLE]);
        SetLookPlayer();
        Invoke("SkillMoveEnd", _SkillData._Move._EndTime);
        UnityEngine.Events.UnityEvent enemyMoverEndListener;

        enemyMoverEndListener = _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1];
        enemyMoverEndListener.RemoveAllListeners();
        // The end handler is replaced with an empty one, so arriving at this waypoint again starts
        // no second countdown.
        enemyMoverEndListener.AddListener(delegate () { });
    }

    /// <summary>
    /// Handles one path entry, then schedules the next after _Interval until the list ends. The
    /// fifth '_'-separated field of the path name selects the action: R or L strafes at speed 15
    /// with the side clip. U starts the timed landing strike and leaves the tween paused so
    /// RecordUpdata can scrub it. Names with fewer fields or other letters only pause the mover.
    /// </summary>
    void TeleportingCallBack()
    {
        string[] data = _SkillData._Teleporting._PathList[_SkillData._Teleporting._PathTag].Split('_');
        _splineMove.Pause(0f);

     
            if (data.Length > 4)
            {
                switch (data[4])
                {
                    case "R":

                        SetAnimation(_SkillData._Teleporting._Right.name);
                        SetPath(_SkillData._Teleporting._PathList[_SkillData._Teleporting._PathTag], false, 15f, 
                         SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.speed, 
                         DG.Tweening.AxisConstraint.X);
                        break;

                    case "L":
                        SetAnimation(_SkillData._Teleporting._Left.name);
                        SetPath(_SkillData._Teleporting._PathList[_SkillData._Teleporting._PathTag], false, 15f, 
                            SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.speed, 
                            DG.Tweening.AxisConstraint.X);
                        break;

                    case "U":

                        SetAction(_SkillData._Teleporting._StartTime, _SkillData._Teleporting._EndTime, 
                            _SkillData._Teleporting._TimeLong, _SkillData._Teleporting._Landing.name);

                        SetPath(_SkillData._Teleporting._PathList[_SkillData._Teleporting._PathTag], false, 1f, 
                            SWS.splineMove.LoopType.none, SWS.splineMove.TimeValue.speed,
                            DG.Tweening.AxisConstraint.X);
                        LandingCutCallback();
                        _splineMove.Pause(0f);
                        break;
                }
            }
        

        _SkillData._Teleporting._PathTag++;
        if (_SkillData._Teleporting._PathTag >= _SkillData._Teleporting._PathList.Count)
        {
            return;
        }
        Invoke("TeleportingCallBack", _SkillData._Teleporting._Interval);
    }

    float _MoveLength;
    float _MoveLengthTime;

    float _LandingStart;
    float _LandingMiddle;
    float _LandingEnd;
    float _LandingMiddleTime;
    float _LandingSpeed;
    bool _LandingState;

    float _LandingRecordLength;
    RecordState _LandingRecordState;

    /// <summary>
    /// Computes the landing scrub in tween time. For example, a 2 s tween, PathStartTime 0 and
    /// PathEndTime 4 give _LandingSpeed 0.5. StartTime 1, EndTime 2 and TimeLong 4 then give
    /// _LandingStart 0.5, _LandingEnd 1.0 and _LandingMiddle 0.5 * 1 / 4 = 0.125. The slow middle
    /// phase therefore lasts TimeLong seconds.
    /// </summary>
    void LandingCutCallback()
    {
        _LandingRecordLength = 0f;
        _LandingRecordState = RecordState.START;
        _MoveLengthTime = _SkillData._Teleporting._PathEndTime - _SkillData._Teleporting._PathStartTime;
        _MoveLength = _splineMove.tween.Duration(true);
        float _speed = _MoveLength / _MoveLengthTime;
        _LandingMiddleTime = _SkillData._Teleporting._EndTime - _SkillData._Teleporting._StartTime;
        _LandingSpeed = _speed;
        _LandingStart = _LandingSpeed * _SkillData._Teleporting._StartTime;
        _LandingEnd = _LandingSpeed * _SkillData._Teleporting._EndTime;
        _LandingMiddle = _speed * _LandingMiddleTime / _SkillData._Teleporting._TimeLong;
        _LandingState = true;

    }


    /// <summary>
    /// Moves the boss back and forth along the flight path at _Spedd; the skill is not ended from
    /// this method.
    /// </summary>
    public void NewFlight()
    {
        SetPathAnimation(_SkillData._Flight._Path);
        _splineMove.moveToPath = false;
        _splineMove.SetPath(SWS.WaypointManager.Paths[_SkillData._Flight._Path]);
        _splineMove.speed = _SkillData._Flight._Spedd;
        _splineMove.loopType = SWS.splineMove.LoopType.pingPong;
        _splineMove.StartMove();

    }

    //创建鬼脸
    int _GhostType;

    public List<GameObject> _GhostHead = new List<GameObject>();

    /// <summary>
    /// Spawns one ghost head per call, every 0.2 s, on a half circle of random radius 3 to 5 in
    /// front of the boss. The angle step is about pi / N. With N = 4, head 0 sits at angle -1.57 (x
    /// = -r, y = 0) and head 2 at angle 0 (x = 0, y = r), so the heads fan from the left side
    /// upward.
    /// </summary>
    public void NewGhost()
    {
        transform.LookAt(FPSPlayer.GetInstance().transform.position);
        // Keeps only the yaw after LookAt so the boss does not tilt toward the player's height.
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
        float _XAngle = 3.14f / _SkillData._GhostData._GhostDataNumber;
        EnemyGhostHead _GhostObj= NewGhostNode();
        float _RandomDis = UnityEngine.Random.Range(3f, 5f);
        float _x = Mathf.Sin(_XAngle * _GhostType- 1.57f) * _RandomDis;
        float _y = Mathf.Cos(_XAngle * _GhostType- 1.57f) * _RandomDis;
        _GhostObj.NewData(new Vector3(_x, _y, 0f),this,_GhostType);
        _GhostHead.Add( _GhostObj.gameObject);

        _GhostType++;
        if (_GhostType < _SkillData._GhostData._GhostDataNumber)
        {
            Invoke("NewGhost", 0.2f);
        }
    }

    /// <summary>
    /// Creates a ghost head as a child of the boss at local offset (0, 1, -2) and returns its
    /// EnemyGhostHead component.
    /// </summary>
    public EnemyGhostHead NewGhostNode()
    {
        GameObject _Obj = GameObject.Instantiate(_SkillData._GhostData._GhostNode);
        _Obj.transform.parent = transform;
        _Obj.transform.localScale = Vector3.one;
        _Obj.transform.localPosition =new Vector3(0f,1f, -2f);
        return _Obj.GetComponent<EnemyGhostHead>();
    }

    /// <summary>
    /// When the last tracked head is removed, the next skill follows 2 s later; the count is
    /// checked before removal.
    /// </summary>
    public void DeleteGhost(GameObject go)
    {
        if (_GhostHead.Count == 1)
        {
            Invoke("SetSkill", 2f);
        }
        _GhostHead.Remove(go);
    }

    /// <summary>
    /// Turns the boss toward the player with the x rotation zeroed, so it turns without pitching up
    /// or down.
    /// </summary>
    public void SetLookPlayer()
    {
        _Transform.LookAt(FPSPlayer.GetInstance().transform.position);
        _Transform.eulerAngles = new Vector3(0f, _Transform.eulerAngles.y, _Transform.eulerAngles.z);
    }

}

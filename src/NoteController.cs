/*
 * Moves one pooled note along a piecewise ballistic path timed by the music clock, and switches it
 * to an exit trajectory when it is punched or missed. PopulateInitialValues sets up the first arc
 * from NoteEachStagePos and Update advances it every frame. At each stage boundary the note snaps
 * to the next stage point and gets a newly solved arc. FlyState selects the motion: 1 for the
 * thrown path, 2 for an accurate punch, 3 for a non-accurate punch, 4 for a miss and 0 for idle.
 * Destroyself hands the note back to PoolMgr, and PopulateInitialValues resets the flight state
 * for its next use.
 */
using System;
using UnityEngine;

public class NoteController : NoteControllerBase
{
    public Transform RealBody;

    private void Awake()
    {
        // Every timing read below goes through this GameController, found by its tag.
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
    }

    #region 初始球抛出位置计算
    /// <summary>
    /// Start point of the current arc; it is replaced by the next stage point at each stage change.
    /// </summary>
    private Vector3 ThrowPosition;
    /// <summary>
    /// Gravity for the accurate-punch exit arc; ChangeToAccuratePunch writes it into GravityY.
    /// </summary>
    private const float DEFAULT_GRAVITY = 2000.0f;
    /// <summary>
    /// Both wind values are zero, so every wind term in the arc formulas drops out and horizontal
    /// motion is linear in time.
    /// </summary>
    private const float WindVelocityX = 0.0f;
    private const float WindVelocityZ = 0.0f;

    /// <summary>
    /// Target of the current arc; the throw and punch methods overwrite it before solving the
    /// initial speeds.
    /// </summary>
    public float PunchPosX, PunchPosY, PunchPosZ;
    const float RotateSpeedAfterPunch = 1200.0f;

    const float accuratePunchSpeedX = 150f, accuratePunchSpeedY = 200f, accuratePunchSpeedZ = 100f, noneAccuratePunchSpeedX = 80f, noneAccuratePunchSpeedY = 60f, noneAccuratePunchSpeedZ = 0f;

    public float TargetAccuratePunchSpeedX;
    private float XInitSpeed, YInitSpeed, ZInitSpeed;
    private float throwFlyTime;
    private float TotalThrowFlyTime;
    private float lastMusicTime; //上一次的时间,用于抵消移动平台的时间差
    private float RotateSpeed = 180;
    
    /// <summary>
    /// Index of the NoteEachStagePos entry the current arc aims at, so stage 1 flies from entry 0
    /// to entry 1.
    /// </summary>
    int FlyingStage = 1;
    int FlyState;
    /// <summary>
    /// Set to 3 when a non-accurate punch comes too early, so that Update retries it;
    /// PopulateInitialValues and Destroyself clear it.
    /// </summary>
    int TemState;
    private Vector3 RealHitPosition;
    /// <summary>
    /// Gravity for the thrown arc only. It is copied from GravityY at the start and rescaled per
    /// stage for four-stage notes, while the exit states use GravityY directly.
    /// </summary>
    private float TargetGravityY;
    private float _maxframe = 0.02f;//正常情况下物体造成攻击的最大时间
    private float TotalDeltaTime = 0;//应该追上的总时长
    private float OffsetTime = 0;//当前逻辑降落了，但是表现层没有降落的时间

    /// <summary>
    /// Places the note at stage point 0 and turns right-thrown bodies 180 degrees about Y. It then
    /// solves the initial speeds so the first arc lands on PunchPos after _flyTime. When
    /// defaultPunchPosition is false, PunchPosX, PunchPosY and PunchPosZ set by the caller are kept
    /// as the target.
    /// </summary>
    public override void PopulateInitialValues(bool defaultPunchPosition = true)
    {
        if (RealBody != null)
        {
            RealBody.rotation = Quaternion.identity;
        }
       
        if (ThrowDirection == "RIGHT" && RealBody != null)
        {
            RealBody.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }

        TargetGravityY = GravityY;
        ThrowPosition = new Vector3(NoteEachStagePos[0].x, NoteEachStagePos[0].y, NoteEachStagePos[0].z);
        this.transform.position = ThrowPosition;

        // Four-stage notes spend their first arc over one beat; all other notes use
        // StageFlyingTime.
        float _flyTime = TotalFlyCount == 4 ? oneBeatTime : StageFlyingTime;

        if (defaultPunchPosition)
        {
            PunchPosX = NoteEachStagePos[1].x;
            PunchPosY = NoteEachStagePos[1].y;
            PunchPosZ = 0;
        }
       
        float Xtarget = PunchPosX - NoteEachStagePos[0].x;
        float ztarget = PunchPosZ - NoteEachStagePos[0].z;

        float Ztarget_back;
        // Solves y0 + vy*T - g*T*T/2 = PunchPosY for vy, stored as Ytarget*g. Example with g =
        // 2000, T = 0.5, y0 = 427 and target 154: Ytarget = 0.25 - 273/1000 = -0.023, so vy = -46,
        // and 427 - 23 - 250 = 154.
        float Ytarget = _flyTime / 2 - (NoteEachStagePos[0].y - PunchPosY) / (GravityY * _flyTime);

        // With zero wind this is plain distance divided by time.
        XInitSpeed = (Xtarget - WindVelocityX * _flyTime * _flyTime / 2) / _flyTime;
        YInitSpeed = Ytarget * GravityY;
        //实现效果设计，变向以后所处的时间段只影响x轴的速度，对于z轴的速度应当是无关的
        if (TotalFlyCount == 4)
        {
            // Z does not move during the first beat of a four-stage note, so the Z travel is
            // spread over the remaining flight time only.
            Ztarget_back = TotalflyingTime - oneBeatTime;
        }
        else
        {
            Ztarget_back = TotalflyingTime;
        }

        // The divisor must be nonzero; if the two times were equal, the speed would become
        // infinite or NaN.
        ZInitSpeed = (ztarget - WindVelocityZ * Ztarget_back * Ztarget_back / 2) / Ztarget_back;

        TargetAccuratePunchSpeedX = ThrowDirection == "RIGHT" ? accuratePunchSpeedX : -accuratePunchSpeedX;

        // Stamps the music clock so the first Update measures its delta from this throw, not from
        // an earlier use of the pooled note.
        lastMusicTime = gameController.getCurrentPlayTime();
        throwFlyTime = 0;

        TotalThrowFlyTime = 0;
        FlyState = 1;
        FlyingStage = 1;
        TemState = 0;
    }

    #endregion
    /// <summary>
    /// Logs whether the hit was early, late or centred, using half of minAccurateBeatTime on either
    /// side. It then aims a 0.5 s arc from the current position to SwipeHidePosition under
    /// DEFAULT_GRAVITY and enters state 2.
    /// </summary>
    public override void ChangeToAccuratePunch()
    {
        float timeDelta = accurateBeatTime - gameController.getCurrentPlayTime();

        if (timeDelta > minAccurateBeatTime / 2)
        {
            Debug.Log("准确击中 偏前");
        }
        else if (timeDelta < -minAccurateBeatTime / 2)
        {
            Debug.Log("准确击中偏后");
        }
        else
        {
            Debug.Log("准确击中");
        }

        throwFlyTime = 0;
        RealHitPosition = this.transform.position;

        PunchPosX = SwipeHidePosition.x;
        PunchPosY = SwipeHidePosition.y;
        PunchPosZ = SwipeHidePosition.z;

        const float _flyTime = 0.5f;
        GravityY = DEFAULT_GRAVITY;

        float Xtarget = PunchPosX - RealHitPosition.x;
        float ztarget = PunchPosZ - RealHitPosition.z;

        // Same solve as the throw. For a note at y = 154 heading to a hide point at y = -60:
        // Ytarget = 0.25 - 214/1000 = 0.036, so vy = 72, and 154 + 36 - 250 = -60.
        float Ytarget = _flyTime / 2 - (RealHitPosition.y - PunchPosY) / (GravityY * _flyTime);


        XInitSpeed = (Xtarget - WindVelocityX * _flyTime * _flyTime / 2) / _flyTime;
        YInitSpeed = Ytarget * GravityY;
        ZInitSpeed = (ztarget - WindVelocityZ * _flyTime * _flyTime / 2) / _flyTime;

        FlyState = 2;
    }

    /// <summary>
    /// The current speeds are kept and throwFlyTime restarts, so the note continues from where it
    /// is in state 2.
    /// </summary>
    public override void ChangeAccuratePunchNotOffset()
    {
        Debug.Log("准确击中");
        throwFlyTime = 0;
        // RealHitPosition becomes the new origin, so the state 2 formulas restart from the current
        // spot without a jump.
        RealHitPosition = this.transform.position;
        FlyState = 2;
    }

    /// <summary>
    /// Handles a punch outside the accurate window. Once the clock is 15 ms past the early edge,
    /// the note falls to MissFallPos on a 0.5 s arc and enters state 3. Example: with
    /// accurateBeatTime 10 and minAccurateBeatTime 0.1, punches from 9.915 onward take effect at
    /// once.
    /// </summary>
    public override void ChangeToNoneAccuratePunch()
    {
        //如果敲击时间小于最早可敲时间
        if (gameController.getCurrentPlayTime() >= accurateBeatTime - minAccurateBeatTime + 0.015f)
        {
            throwFlyTime = 0;
            RealHitPosition = this.transform.position;

            PunchPosX = MissFallPos.x;
            PunchPosY = MissFallPos.y;
            PunchPosZ = MissFallPos.z;

            const float _flyTime = 0.5f;

            float Xtarget = PunchPosX - RealHitPosition.x;
            float ztarget = PunchPosZ - RealHitPosition.z;
            // Writes the shared GravityY field, which state 3 then reads every frame.
            GravityY = 700;
            float Ytarget = _flyTime / 2 - (RealHitPosition.y - PunchPosY) / (GravityY * _flyTime);

            XInitSpeed = (Xtarget - WindVelocityX * _flyTime * _flyTime / 2) / _flyTime;
            YInitSpeed = Ytarget * GravityY;
            ZInitSpeed = (ztarget - WindVelocityZ * _flyTime * _flyTime / 2) / _flyTime;

            FlyState = 3;
        }
        else
        {
            // A punch earlier than minAccurateBeatTime - 0.015 s before the accurate beat is
            // deferred. Update retries it each frame while the note is still in state 1.
            TemState = 3;
        }
    }
    
    /// <summary>
    /// Same fall arc as a non-accurate punch, but entered without any timing check and tagged state
    /// 4; Update calls it once the music passes deadlineTime while the note is still in state 1.
    /// </summary>
    public void ChangeToMiss()
    {
        throwFlyTime = 0;
        RealHitPosition = this.transform.position;

        PunchPosX = MissFallPos.x;
        PunchPosY = MissFallPos.y;
        PunchPosZ = MissFallPos.z;

        const float _flyTime = 0.5f;

        float Xtarget = PunchPosX - RealHitPosition.x;
        float ztarget = PunchPosZ - RealHitPosition.z;
        GravityY = 700;
        float Ytarget = _flyTime / 2 - (RealHitPosition.y - PunchPosY) / (GravityY * _flyTime);

        XInitSpeed = (Xtarget - WindVelocityX * _flyTime * _flyTime / 2) / _flyTime;
        YInitSpeed = Ytarget * GravityY;
        ZInitSpeed = (ztarget - WindVelocityZ * _flyTime * _flyTime / 2) / _flyTime;

        FlyState = 4;
    }
    #region 每帧更新  

    /// <summary>
    /// Moves the note first and only then checks whether it has outlived deadlineTime + 2 s.
    /// </summary>
    void Update()
    {
        UpdateNotePosition();
        CheckIfDestroy();
    }
    private void UpdateNotePosition()
    {
        //暂停的时候不更新物体位置
        if (gameController.isTakePause)
            return;

        // Motion is stepped by the music clock rather than frame time, so notes stay in step with
        // the audio.
        float oneFrameTime = gameController.GetOneFrameTime();
        float curMusicTime = gameController.getCurrentPlayTime();
        float curDeltaTime = curMusicTime - lastMusicTime;
        // The music clock did not advance, so the note still moves one nominal frame and that
        // frame is charged to OffsetTime. Any amount beyond the banked OffsetTime goes into
        // TotalDeltaTime as time the notes ran ahead. Example: OffsetTime 0 and frame 0.016 give
        // OffsetTime -0.016, so TotalDeltaTime becomes 0.016 and OffsetTime 0.
        if (curDeltaTime <= 0)
        {
            //当经过了可补偿时间的时候，标记出应该追逻辑的时间
            curDeltaTime = oneFrameTime;
            OffsetTime -= curDeltaTime;
            if (OffsetTime < 0)
            {
                TotalDeltaTime += Math.Abs(OffsetTime);
                OffsetTime = 0;
            }
        }
        else
        {
            // Once the music moves again, the time the notes ran ahead is subtracted from this
            // frame's delta before that delta is used.
            if (TotalDeltaTime > 0)
            {
                curDeltaTime -= TotalDeltaTime;
                TotalDeltaTime = 0;
                // A large remainder is capped at _maxframe and the excess is banked in OffsetTime.
                // Example: the music jumps 0.05 with 0.016 owed, leaving 0.034, which is capped to
                // 0.02 while OffsetTime gains 0.014.
                if (curDeltaTime >= _maxframe)
                {
                    OffsetTime += curDeltaTime - _maxframe;
                    curDeltaTime = _maxframe;

                }
                else if (curDeltaTime <= 0.01)
                {
                    // A small or negative remainder is padded up to one nominal frame. The padding
                    // is paid from OffsetTime when enough is banked; otherwise the unpaid part
                    // goes back into TotalDeltaTime.
                    float missingTime = oneFrameTime - curDeltaTime;
                    if (OffsetTime >= missingTime)
                    {
                        curDeltaTime = oneFrameTime;
                        OffsetTime -= missingTime;
                    }
                    else
                    {
                        float temp = OffsetTime + curDeltaTime;
                        if (temp < oneFrameTime)
                        {
                            TotalDeltaTime += oneFrameTime - temp;
                        }

                        curDeltaTime = oneFrameTime;
                        OffsetTime = 0;
                    }
                }
            }
        }
       
        // Updated even when a fallback delta was used, so the next frame's delta is measured from
        // this reading.
        lastMusicTime = curMusicTime;

        // Retries a deferred non-accurate punch, which only takes effect once the clock reaches
        // the allowed window.
        if (TemState == 3 && FlyState == 1)
        {
            ChangeToNoneAccuratePunch();
        }
        
        // A note still on its thrown path after deadlineTime was never punched, so it switches to
        // the miss fall.
        if (gameController.getCurrentPlayTime() > deadlineTime && FlyState == 1)
        {
            ChangeToMiss();
        }

        //特殊处理，如果音乐竟然没播放，那么直接用deltatime进行计算，避免出现莫名其妙的错误
        if (!gameController.GetMusicPlaying())
        {
            // Overrides all of the compensation above whenever the music is not playing.
            curDeltaTime = Time.deltaTime;
        }

        // Idle: the timers are held at zero and the note does not move.
        if (FlyState == 0)
        {
            throwFlyTime = 0;
            TotalThrowFlyTime = 0;
            return;
        }
        else if (FlyState == 1)
        {
            // X and Y follow the current arc from ThrowPosition using only this arc's elapsed
            // time.
            throwFlyTime += curDeltaTime;
            float curX = ThrowPosition.x + XInitSpeed * throwFlyTime + WindVelocityX * throwFlyTime * throwFlyTime / 2;
            float curY = ThrowPosition.y + YInitSpeed * throwFlyTime - TargetGravityY * throwFlyTime * throwFlyTime / 2;
            float curZ;

            if (TotalFlyCount == 4 && FlyingStage == 1)
            {//第一段时间必须匀速差
                curZ = NoteEachStagePos[0].z;
            }
            else
            {
                // TotalThrowFlyTime is not reset at stage changes, so Z keeps moving smoothly
                // across arcs.
                TotalThrowFlyTime += curDeltaTime;
                curZ = ThrowPosition.z + ZInitSpeed * TotalThrowFlyTime + WindVelocityZ * TotalThrowFlyTime * TotalThrowFlyTime / 2;
            }
            
            if (RealBody != null)
            {
                // The spin uses frame time rather than music time, so it is purely visual.
                RealBody.Rotate(0, 0, RotateSpeed * Time.deltaTime);
            }

            // Stage 1 lasts oneBeatTime and later stages last StageFlyingTime; a new arc starts
            // when that time is used up and a further stage point exists.
            float _flyTime = FlyingStage == 1 ? oneBeatTime : StageFlyingTime;
            //检查是否经过了一个节拍，应该重置位置
            if (throwFlyTime >= _flyTime && FlyingStage < NoteEachStagePos.Length - 1)
            {
                //播放音效,爆炸音效可预加载
                if (GOType == (int)BigObjectData.GOTypeEnum.DIAMOND_Gem)
                {
                    gameController.PlayAudio("GemSoundClip");
                }
                else if (GOType == (int)BigObjectData.GOTypeEnum.Grenade)
                {
                    gameController.PlayAudio("GrenadeSoundClip");
                }
                else if (GOType == (int)BigObjectData.GOTypeEnum.RedBlood)
                {
                    gameController.PlayAudio("BloodSoundClip");
                }
                else
                {
                    gameController.PlayAudio("BigObjectSoundClip");
                }
                
                // The next arc starts at the stage point just reached. Z is put back to stage 0's
                // Z because Z is computed as ThrowPosition.z plus the running Z offset.
                ThrowPosition = NoteEachStagePos[FlyingStage];
                //变向的那一瞬间重置z为看台上的位置
                ThrowPosition.z = NoteEachStagePos[0].z;

                if (FlyingStage == 1)
                {
                    // Keeps the overshoot past the boundary so a long frame loses no time.
                    // Example: 0.52 s elapsed on a 0.5 s beat starts the next arc at 0.02 s.
                    throwFlyTime = throwFlyTime - oneBeatTime;
                }
                else
                {
                    throwFlyTime = throwFlyTime - StageFlyingTime;
                }
                
                FlyingStage++;
                
                PunchPosX = NoteEachStagePos[FlyingStage].x;
                PunchPosY = NoteEachStagePos[FlyingStage].y;

                //处理需要变向的物体
                if (TotalFlyCount == 4 && FlyingStage > 1)
                {
                    // Four-stage notes get a per-stage gravity. For one-beat stages it is scaled
                    // by 1.2, 1.2, then 0.65; otherwise by 1.05, 1.2, then 0.75. The speed solve
                    // below uses this value, so each arc still lands on its stage point.
                    if (StageFlyingBeat == 1)
                    {
                        if (FlyingStage == 2)
                        {
                            TargetGravityY = GravityY * 1.2f;
                        }
                        else if (FlyingStage == 3)
                        {
                            TargetGravityY = GravityY * 1.2f;
                        }
                        else
                        {
                            TargetGravityY = GravityY * 0.65f;
                        }
                    
                    }
                    else
                    {
                        //半拍
                        if (FlyingStage == 2)
                        {
                            TargetGravityY = GravityY * 1.05f;
                        }
                        else if (FlyingStage == 3)
                        {
                            TargetGravityY = GravityY * 1.2f;
                        }
                        else
                        {
                            TargetGravityY = GravityY * 0.75f;
                        }
                    }
                }

                // On the boundary frame the note is placed exactly on the stage point instead of
                // its overshoot position.
                curX = NoteEachStagePos[FlyingStage - 1].x;
                curY = NoteEachStagePos[FlyingStage - 1].y;
                curZ = NoteEachStagePos[FlyingStage - 1].z;
                
                float Xtarget = PunchPosX - NoteEachStagePos[FlyingStage - 1].x;
                // Same vertical solve as the first arc, using StageFlyingTime and the per-stage
                // gravity.
                float Ytarget = StageFlyingTime / 2 - (NoteEachStagePos[FlyingStage - 1].y - PunchPosY) / (TargetGravityY * StageFlyingTime);

                XInitSpeed = (Xtarget - WindVelocityX * StageFlyingTime * StageFlyingTime / 2) / StageFlyingTime;
                YInitSpeed = Ytarget * TargetGravityY;

                // The collide effect is spawned at the note and then moved to the preset point for
                // this boundary.
                GameObject go = GameObject.Instantiate(gameController.CollideEffect, this.transform.position, Quaternion.identity, gameController.Creat_EffectsParent);
                go.transform.localScale = new Vector3(3, 3, 3);

                Vector3 effectPos;
                if (ThrowDirection == "LEFT")
                {
                    // FlyingStage has already been incremented, so the first boundary uses entry 0
                    // and the three entries cover boundaries into stages 2 to 4.
                    effectPos = NotePositionConfig.CollideEffectPosLeft[FlyingStage - 2];
                }
                else
                {
                    effectPos = NotePositionConfig.CollideEffectPosRight[FlyingStage - 2];
                }

                go.transform.position = effectPos;
            }

            this.transform.position = new Vector3(curX, curY, curZ);
        }
        else if (FlyState == 2)
        {
            //倒着麻，这个指的是z轴有一个相反的速度
            throwFlyTime += curDeltaTime;
            // From RealHitPosition, X and Z move in straight lines with no wind term, and gravity
            // acts on Y only.
            float curX = RealHitPosition.x + XInitSpeed * throwFlyTime;
            float curY = RealHitPosition.y + YInitSpeed * throwFlyTime - GravityY * throwFlyTime * throwFlyTime / 2;
            float curZ = RealHitPosition.z + ZInitSpeed * throwFlyTime;

            this.transform.position = new Vector3(curX, curY, curZ);

            if (RealBody != null)
            {
                RealBody.Rotate(0, 0, RotateSpeed * Time.deltaTime);
            }

            //从A->0.5s回到Perfect HIT场景侧的画面之外为止
            if (throwFlyTime >= 0.5f)
            {
                // The exit arc lasts 0.5 s, the same _flyTime the accurate punch solves for, so
                // the note is returned as it reaches the hide point.
                Destroyself();
            }
        }
        else if (FlyState == 3)
        {
            // States 3 and 4 have no end time of their own; CheckIfDestroy returns the note once
            // deadlineTime + 2 s has passed.
            throwFlyTime += curDeltaTime;
            TotalThrowFlyTime += curDeltaTime;
            float curX = RealHitPosition.x + XInitSpeed * throwFlyTime + WindVelocityX * throwFlyTime * throwFlyTime / 2;
            float curY = RealHitPosition.y + YInitSpeed * throwFlyTime - GravityY * throwFlyTime * throwFlyTime / 2;
            float curZ = RealHitPosition.z + ZInitSpeed * throwFlyTime + WindVelocityZ * TotalThrowFlyTime * TotalThrowFlyTime / 2;

            this.transform.position = new Vector3(curX, curY, curZ);

            if (RealBody != null)
            {
                RealBody.Rotate(0, 0, RotateSpeed * Time.deltaTime);
            }
        }
        else if (FlyState == 4)
        {
            throwFlyTime += curDeltaTime;
            TotalThrowFlyTime += curDeltaTime;
            float curX = RealHitPosition.x + XInitSpeed * throwFlyTime + WindVelocityX * throwFlyTime * throwFlyTime / 2;
            float curY = RealHitPosition.y + YInitSpeed * throwFlyTime - GravityY * throwFlyTime * throwFlyTime / 2;
            float curZ = RealHitPosition.z + ZInitSpeed * throwFlyTime;

            this.transform.position = new Vector3(curX, curY, curZ);
            if (RealBody != null)
            {
                RealBody.Rotate(0, 0, RotateSpeed * Time.deltaTime);
            }
        }
    }
    /// <summary>
    /// Returns any note that is not idle 2 s after its deadline, setting it idle first.
    /// </summary>
    private void CheckIfDestroy()
    {
        if (FlyState == 0)
            return;

        if (gameController.getCurrentPlayTime() > deadlineTime + 2)
        {
            FlyState = 0;
            Destroyself();
        }
    }

    #endregion

    #region NOTE 的移除
    public override void Destroyself()
    {
        // The frame-compensation debt and the deferred punch are cleared below so they do not
        // carry into the next use; FlyState is left as it is.
        PoolMgr.Instance().ReturnNoteToPool(this);

        gameObject.SetActive(false);
        TotalDeltaTime = 0;
        OffsetTime = 0;
        TemState = 0;

        isHit = false;
    }
    #endregion

    #region Material 特效实现
    /// <summary>
    /// Colours the Ball child red within minAccurateBeatTime of the accurate beat, green within
    /// minDeviationBeatTime on either side, and white otherwise. It needs a child named Ball with a
    /// MeshRenderer whose material has an _Illum colour.
    /// </summary>
    private void UpdateNotePromptColor()
    {
        //需要与 点击间隔做对应
        float DeltaTime = accurateBeatTime - gameController.getCurrentPlayTime();

        float AbsDeltaTime = Math.Abs(DeltaTime);

        if (AbsDeltaTime <= minAccurateBeatTime)
        {
            transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.red);
        }
        else if (AbsDeltaTime <= minDeviationBeatTime)
        {
            if (DeltaTime > 0)
            {
                transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.green);
            }
            else
            {
                transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.green);
            }
            
        }
        else
        {
            transform.Find("Ball").GetComponent<MeshRenderer>().material.SetColor("_Illum", Color.white);
        }
    }
    #endregion


}

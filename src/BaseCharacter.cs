/*
 * Base fighter for a one-on-one battle, built as a MonoBehaviour that runs a state machine of
 * Character*State objects. InitFighter must run first: it finds child parts, stores the per-level
 * CharacterInfo array, and builds the states and the first power level through MakeFSM. Each
 * frame, Update reads input, runs the subclass hook and executes the current state, then lets it
 * pick the next. Hits flow from the attack collider through SetHitDataIndex and hitOpponent to the
 * opponent's OnGetHit, which applies block, counter or damage. HP and KI setters push values to
 * BattleMenu, and PowerUpLevel swaps stats and the animated model in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AFramework;
using AFramework.ExtensionMethods;

public class BaseCharacter : MonoBehaviour
{
    [HideInInspector]
    public BaseCharacter _opponent;
    /// <summary>
    /// Layer mask of the opponent; OnGetHit compares it with the player layer bit to tell
    /// BattleMenu which side was hit.
    /// </summary>
    public LayerMask opMask;

    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public FighterEffectSpam effectSpam;
    [HideInInspector]
    public AudioHandle audioHandle;
    [HideInInspector]
    public FighterPhysicController physicHandler;

    /// <summary>
    /// One entry per power level, indexed by currentPowerLevel starting at 0.
    /// </summary>
    protected CharacterInfo[] levelPowerInfo;
    protected int currentPowerLevel;

    protected Transform bodyTrans;//trans of body game
    /// <summary>
    /// Child of bodyTrans, so it inherits the body's mirrored scale when the fighter faces left.
    /// </summary>
    protected Transform tmpTrans;//tmp trans used for calculate position only
    [HideInInspector]
    public bool isFacingRight;
    [HideInInspector]
    public bool canBeTeleportAtk;
    [HideInInspector]
    public bool canCounterAtk;
    [HideInInspector]
    public bool canBeAtkCombo = true;

    protected bool _isDead;

    public BasicState currentState;

    protected bool _isPause;

    protected int maxHP;
    /// <summary>
    /// Written only through HP so the death check and HP bar stay in sync.
    /// </summary>
    private int _hp;

    protected float maxKI;
    private float _ki;

    protected int def;

    protected BoxCollider2D mHitCollider;
    protected CheckAtkCollider mHitColliderCheckScript;
    protected Transform mHipTransform;
    /// <summary>
    /// Colliders on model parts named in GlobalInfo.CharacterHitList, rebuilt each time the model
    /// changes and read by SetHitDataIndex to size the attack box.
    /// </summary>
    protected List<Collider2D> mHitObjectList = new List<Collider2D>();

    /*
     * BEGIN: special states for each fighter
     */
    /// <summary>
    /// This property indicates the info of the current character's power level based on hits on him.
    /// </summary>
    public CharacterInfo currentPowerData { get { return levelPowerInfo[currentPowerLevel]; } }
    /// <summary>
    /// Valid only when currentPowerLevel is at least 1; PowerUpLevel reads it right after
    /// incrementing.
    /// </summary>
    public CharacterInfo previousPowerData { get { return levelPowerInfo[currentPowerLevel - 1]; } }
    public bool isMaxPowerLevel { get { return currentPowerLevel == levelPowerInfo.Length - 1; } }
    public bool showPowerAura { get { return currentPowerLevel > 0; } }

    /// <summary>
    /// Gravity scale for the current state: 0 while in normal hit or ultimate skill, 0.3 in hard
    /// hit, and 1 otherwise.
    /// </summary>
    public float GravityEfforts
    {
        get
        {
            if (stateID == StateID.HitNormalStateID || stateID == StateID.UltimateSkillStateID)
            {
                return 0;
            }
            if (stateID == StateID.HitHardStateID)
            {
                return .3f;
            }
            return 1;
        }
    }
    public Controller inputCtr;

    public CharacterIdleState idleState;
    public CharacterMoveState moveState;
    public CharacterAtkComboState[] atkComboState;
    public CharacterTeleportState teleportState;
    public CharacterDashState dashState;
    public CharacterBlockState blockState;
    public CharacterCounterState counterState;
    public CharacterChargeEnergyState chargeEnergyState;
    public CharacterNormalSkillState normalSkillState;
    public CharacterUltimateSkillState ultimateSkillState;
    public CharacterSuperSkillState superSkillState;
    public CharacterHitNormalState hitNormalState;
    public CharacterHitHardState hitHardState;
    public CharacterDeadState deadState;
    public CharacterWinState winState;

    protected HitDataIndexName currentHitDataIndex;

    /// <summary>
    /// BEGIN: DECLARES PROPERTIES
    /// </summary>
    public bool isDead { get { return _isDead; } }

    public StateID stateID { get { return currentState.ID; } }
    public bool isTraining { get { return GameData.I.CurrentGameMode == GameMode.TRAINING; } }
    ///<summary>
    /// Check current fighter's HP
    /// </summary>
    public int HP
    {
        get { return _hp; }
        // A value of 0 or less calls OnDead and leaves the HP bar unchanged; otherwise the bar
        // gets the ratio, e.g. 250 of 1000 sends 0.25. PlayerControl instances drive the P1 bar
        // and all others drive P2.
        set
        {
            _hp = value;
            if (_hp <= 0)
            {
                OnDead();
            }
            else
            {
                if (this is PlayerControl)
                {
                    BattleMenu.instance.SetHPP1((float)_hp / maxHP);
                }
                else
                {
                    BattleMenu.instance.SetHPP2((float)_hp / maxHP);
                }
            }
        }
    }
    /// <summary>
    /// Restores half of max HP with integer division, so maxHP 1001 gives 500, and then clears the
    /// dead flag.
    /// </summary>
    public virtual void Reborn()
    {
        HP = maxHP / 2;
        _isDead = false;
    }
    ///<summary>
    /// Check current fighter's Ki
    /// </summary>
    public float KI
    {
        get { return _ki; }
        set
        {
            // No clamp is applied here, so callers such as RecoveryKI can push KI past maxKI.
            _ki = value;
            if (this is PlayerControl)
            {
                BattleMenu.instance.SetKIP1(_ki);
            }
            else
            {
                BattleMenu.instance.SetKIP2(_ki);
            }
        }
    }
    /// <summary>
    /// Check current Ki of the fighter settle at maximum limit.
    /// </summary>
    /// <returns></returns>
    public bool IsMaxKi()
    {
        // Exact float comparison, so it is true only when KI was set to exactly maxKI.
        return KI == maxKI;
    }
    /// <summary>
    /// Init characters.
    /// </summary>
    /// <param name="_lvPowerInfo"></param>
    public virtual void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        // Finds the attack collider by the child name ATK_COLLIDER, including inactive children,
        // because that object stays disabled between attacks.
        var components = GetComponentsInChildren<Transform>(true);//true: also find those children that aren't active
        foreach (var item in components)
        {
            if (item.name == "ATK_COLLIDER")
            {
                mHitCollider = item.GetComponent<BoxCollider2D>();
                mHitColliderCheckScript = item.GetComponent<CheckAtkCollider>();
            }
        }
        // Must be set before any currentPowerData access below, since that property indexes this
        // array.
        levelPowerInfo = _lvPowerInfo;
        // bodyTrans must exist before tmpTrans is parented to it and before MakeFSM builds the
        // model under it.
        bodyTrans = transform.Find("BODY");
        GameObject tmpObj = new GameObject();
        tmpObj.transform.SetParent(bodyTrans);
        tmpObj.transform.localPosition = Vector3.zero;
        tmpObj.transform.localScale = Vector3.one;
        tmpTrans = tmpObj.transform;

        physicHandler = GetComponent<FighterPhysicController>();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        // Runs last because LoadLevelPower uses effectSpam and bodyTrans, and the HP and KI
        // setters call BattleMenu.
        MakeFSM();
    }
    /// <summary>
    /// Start the fight by excute `idle` animation
    /// </summary>
    public virtual void StartFight()
    {
        // Leaves the NullState set by MakeFSM; calling this before InitFighter fails because
        // currentState is still null.
        ChangeState(idleState);
    }
    public virtual void PlayAnimation(int animHash)
    {
        animator.Play(animHash);
    }
    /// <summary>
    /// Dispatches on hit type. Any hit with a direction also shakes the camera. Every hit is
    /// reported to BattleMenu's hit counter, even one that was blocked.
    /// </summary>
    public virtual void OnGetHit(HitData hit, Vector3 position)
    {
        switch (hit.hitType)
        {
            case HitType.Normal:
                OnGetNormalHit(hit, position);
                break;
            case HitType.Hard:
                OnGetHardHit(hit, position);
                break;
            case HitType.Broken:
                OnGetBrokenHit(hit, position);
                break;
        }
        if (hit.hitDirection != HitDirection.None)
        {
            BattleCamera.I.Shake(0.7f, 0.3f);
        }
        BattleMenu.I.OnHitCount((int)opMask == (1 << GlobalInfo.PlayerMask));
    }
    /// <summary>
    /// A blocking fighter takes no damage and only restarts the block state. A fighter in counter
    /// state that may counter a counterable hit sends its own COUNTER hit data back to the
    /// opponent, which runs that opponent's OnGetHit. A fighter already in normal hit restarts that
    /// state rather than re-entering it. Any other state switches to the normal hit state.
    /// </summary>
    private void OnGetNormalHit(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState();
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            var counterData = GetHitData(HitDataIndexName.COUNTER);
            _opponent.OnGetHit(counterData, Vector3.zero);
            currentState.ReloadState();
            if (counterData.hitFx != null)
            {
                var fxTrans = effectSpam.SpawnPrefab(counterData.hitFx);
                // The counter effect is placed one unit from the hit point horizontally toward the
                // opponent, since GetOpDirection is a flattened unit vector.
                fxTrans.position = position + new Vector3(GetOpDirection().x, GetOpDirection().y);
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState();
        }
        else
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }
    /// <summary>
    /// Same priority as OnGetNormalHit but for the hard-hit state, and a successful counter spawns
    /// no effect here.
    /// </summary>
    private void OnGetHardHit(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState();
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            var counterData = GetHitData(HitDataIndexName.COUNTER);
            _opponent.OnGetHit(counterData, Vector3.zero);
            currentState.ReloadState();
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState();
        }
        else
        {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }
    /// <summary>
    /// Broken hits skip the block and counter checks, so they always deal damage and put the
    /// fighter in the normal hit state.
    /// </summary>
    private void OnGetBrokenHit(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState();
        }
        else
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }
    /// <summary>
    /// Training mode ignores damage, so HP never changes and OnDead is never reached from hits.
    /// </summary>
    private void OnGetDame(int dame)
    {
        if (isTraining)
        {
            return;
        }
        HP -= dame;
    }
    /// <summary>
    /// Called by CheckAtkCollider with the contact point. It uses the hit data chosen by
    /// SetHitDataIndex, plays local feedback and restarts the attacking state as needed, then
    /// delivers the hit to the opponent. The opponent's own state decides whether the hit is
    /// blocked, countered or damaging.
    /// </summary>
    public virtual void hitOpponent(Vector3 position)
    {
        // A super skill that lands while the opponent is mid-combo does nothing at all, not even
        // the opponent's hit reaction.
        if (stateID == StateID.SuperSkillStateID && _opponent.stateID == StateID.AtkComboStateID)
        {
            return;
        }
        var hitData = GetHitData(currentHitDataIndex);
        if (_opponent.canCounterAtk && _opponent.stateID == StateID.CounterStateID && hitData.canCounter)
        {//doi phuong counter
        }
        else if (_opponent.stateID == StateID.BlockStateID && !hitData.canBreakBlock)
        {
            // Against a block that this hit cannot break, the attacking state is restarted with
            // the block-case parameter. The block spark and sound play only for combo attacks.
            AtkReloadParam param = new AtkReloadParam(false, true);
            currentState.ReloadState(param);
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            // A landed hit plays its own effect and sound; combo states restart with the hit-case
            // parameter.
            if (hitData.hitFx != null)
            {
                var fxTrans = effectSpam.SpawnPrefab(hitData.hitFx);
                fxTrans.position = position;
            }
            audioHandle.PlaySound(hitData.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam param = new AtkReloadParam(true, false);
                currentState.ReloadState(param);
            }
        }

        // SUPER_ATK_PUSH restarts the current state after any combo reload above.
        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState();//reset hit state
        }
        // Runs for every path that did not return early, including the counter case, where the
        // opponent's OnGetHit then sends the counter back.
        _opponent.OnGetHit(hitData, position);
    }
    /// <summary>
    /// Only sets the flag; from then on ChangeState ignores every call.
    /// </summary>
    public virtual void OnDead()
    {
        _isDead = true;
    }
    public virtual void OnWin()
    {
    }
    /// <summary>
    /// Pausing stops Update and also pauses the looping KI charge sound so it does not keep
    /// playing.
    /// </summary>
    public virtual void OnPause()
    {
        _isPause = true;
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }
    public virtual void OnResume()
    {
        _isPause = false;
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }
    public virtual void OnUpdate()
    {
    }
    /// <summary>
    /// Order matters: input is read before the subclass hook and the state, and the state acts
    /// before CheckNextState may switch it, so a new state first runs on the next frame.
    /// </summary>
    private void Update()
    {
        if (_isPause)
        {
            return;
        }
        inputCtr.UpdateInput();
        OnUpdate();
        currentState.ExcuseState();
        currentState.CheckNextState();
    }
    /// <summary>
    /// Creates every state object before LoadLevelPower, because LoadStateData calls LoadData on
    /// them. The combo array has six slots, and only indexes 0 to 3 are filled here and in
    /// LoadStateData. currentState starts as NullState so the first ChangeState has a state to
    /// exit.
    /// </summary>
    protected virtual void MakeFSM()
    {
        idleState = new CharacterIdleState(this);
        moveState = new CharacterMoveState(this);
        atkComboState = new CharacterAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new CharacterAtkComboState(this, i);
        }
        teleportState = new CharacterTeleportState(this);
        dashState = new CharacterDashState(this);
        blockState = new CharacterBlockState(this);
        counterState = new CharacterCounterState(this);
        chargeEnergyState = new CharacterChargeEnergyState(this);
        normalSkillState = new CharacterNormalSkillState(this);
        ultimateSkillState = new CharacterUltimateSkillState(this);
        superSkillState = new CharacterSuperSkillState(this);
        hitNormalState = new CharacterHitNormalState(this);
        hitHardState = new CharacterHitHardState(this);
        deadState = new CharacterDeadState(this);
        winState = new CharacterWinState(this);
        LoadLevelPower();
        currentState = new NullState();
    }
    /// <summary>
    /// Applies level data for the current power level: model, stats, then state data. KI starts at
    /// half of maxKI and HP at full.
    /// </summary>
    protected void LoadLevelPower()
    {
        ChangeAnimationController(currentPowerData.animatorController);
        maxKI = currentPowerData.maxKI;
        KI = maxKI / 2;
        maxHP = currentPowerData.maxHP;
        HP = maxHP;
        def = currentPowerData.def;
        LoadStateData();
    }
    /// <summary>
    /// Converts an offset in body space to world space; with the body mirrored to face left, an
    /// offset of (2,0,0) lands on the left side of the body.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        tmpTrans.localPosition = offset;
        return tmpTrans.position;
    }
    /// <summary>
    /// cahnge player from `currentState` to `nextState`, also make another character `alert` for state switching
    /// </summary>
    /// <param name="nextState"></param>
    public void ChangeState(BasicState nextState)
    {
        // Dead fighters stay in their current state. Otherwise the old state exits before the new
        // one enters, and the opponent is told the new state ID, so _opponent must be assigned
        // before any state change.
        if (isDead)
        {
            return;
        }
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        _opponent.AlertAI(currentState.ID);
    }
    /// <summary>
    /// Get the _attack direction_ of the fighter according to the camera.
    /// </summary>
    /// <returns></returns>
    public virtual Vector2 GetAtkDirection()
    {//lấy hướng tác động tới actor khi bị tấn công
        // Unit vector along the root's right axis, negated when facing left.
        if (isFacingRight)
        {
            return transform.right;
        }
        else
        {
            return -transform.right;
        }
    }
    /// <summary>
    /// This method rotates the fighter's body to face his opponent.
    /// </summary>
    public virtual void UpdateFacingEnemy()
    {
        // Facing only changes on the ground, so a fighter keeps its direction while airborne. The
        // left/right choice is made by flipping the body's x scale; bodyTrans.right is reset to
        // world right in both cases.
        if (!physicHandler.IsGrounded)
        {
            return;
        }
        Vector3 scale;
        if (_opponent.transform.position.x > transform.position.x)
        {
            isFacingRight = true;
            bodyTrans.localScale = new Vector3(1, 1, 1);
            scale = Vector3.right;
        }
        else
        {
            isFacingRight = false;
            bodyTrans.localScale = new Vector3(-1, 1, 1);
            scale = Vector3.right;
        }

        bodyTrans.right = scale;
    }
    /// <summary>
    /// Unlike UpdateFacingEnemy, this runs in the air and does not update isFacingRight. The body
    /// is aimed along the horizontal line to the opponent; the vector is reversed when facing left
    /// to pair with the mirrored scale.
    /// </summary>
    public virtual void ForceFacingEnemy()
    {
        Vector3 vecToOp;
        if (_opponent.transform.position.x > transform.position.x)
        {
            bodyTrans.localScale = new Vector3(1, 1, 1);
            vecToOp = _opponent.transform.position - transform.position;
        }
        else
        {
            bodyTrans.localScale = new Vector3(-1, 1, 1);
            vecToOp = transform.position - _opponent.transform.position;
        }
        vecToOp.y = 0;
        vecToOp.Normalize();
        bodyTrans.right = vecToOp;
    }
    public virtual void StopFacingEnemy()
    {
        bodyTrans.right = Vector3.right;
    }
    /// <summary>
    /// Adds a fixed 5 KI per call with no upper bound check.
    /// </summary>
    public virtual void RecoveryKI()
    {
        KI += 5;
    }
    /// <summary>
    /// Horizontal unit vector toward the opponent; with self at x=2 and opponent at x=5 it is
    /// (1,0).
    /// </summary>
    public virtual Vector2 GetOpDirection()
    {
        Vector2 direction = _opponent.transform.position - transform.position;
        direction.y = 0;
        return direction.normalized;
    }
    /// <summary>
    /// Advances one power level. The model is rebuilt only when the controller path changes. HP
    /// rises by the gain in max HP, so moving from 1000 to 1500 max with 600 HP leaves 1100. KI is
    /// not rescaled. At the last level the counter is clamped back and nothing changes.
    /// </summary>
    public virtual void PowerUpLevel()
    {
        currentPowerLevel++;
        if (currentPowerLevel < levelPowerInfo.Length)
        {
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeAnimationController(currentPowerData.animatorController);
            }
            maxKI = currentPowerData.maxKI;
            maxHP = currentPowerData.maxHP;
            HP += (maxHP - previousPowerData.maxHP);
            def = currentPowerData.def;
            LoadStateData();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            currentPowerLevel = levelPowerInfo.Length - 1;
        }
    }
    private void ChangeAnimationController(string animatorController)
    {
        // Destroy takes effect at the end of the frame, so the old holder can still exist
        // alongside the new one until then.
        var oldHolder = bodyTrans.Find("AnimatorHolder");
        if (oldHolder != null)
        {
            Destroy(oldHolder.gameObject);
        }
        var animHolder = new GameObject("AnimatorHolder");
        animHolder.transform.SetParent(bodyTrans);
        animHolder.transform.localScale = Vector3.one;
        animHolder.transform.localPosition = GlobalInfo.CharacterOffset;
        animHolder.transform.localEulerAngles = Vector3.zero;
        // Loads the model prefab from Resources by the path in the level data, then scales it by
        // 20 under the holder.
        var model = Instantiate(Resources.Load<GameObject>(animatorController),animHolder.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = new Vector3(20,20,20);
        animator = model.GetComponentInChildren<Animator>();
        // The component on the animator's object forwards hit-data indexes to SetHitDataIndex,
        // which arms the attack collider.
        animator.gameObject.AddComponent<RedirectHitDataIndex>().Init(SetHitDataIndex);

        /* 
        * BEGIN: Set up animation event.
        */

        var animClips = GameManager.instance.AnimationEventData;
        // Copies animation events from GameManager's clips onto clips of the same name in this
        // controller; clips with no match are skipped.
        var currentAnimClips = new List<AnimationClip>(animator.runtimeAnimatorController.animationClips);
        for (int i = 0; i < animClips.Length; i++)
        {
            string animName = animClips[i].name;
            var findClip = currentAnimClips.Find((x) => { return x.name == animName; });
            if (findClip == null)
            {
                continue;
            }
            findClip.events = animClips[i].events;
        }

        // Searches inactive children as well, so parts that are switched off still provide the hip
        // bone and hit colliders.
        var transList = new List<Transform>(animHolder.GetComponentsInChildren<Transform>(true));//true: also find those children that aren't active
        var result = transList.Find((x) => { return x.name == "hip bone"; });
        if (result != null)
        {
            mHipTransform = result;
        }
        // Cleared before refilling so colliders of a destroyed model do not stay in the list.
        mHitObjectList.Clear();
        for (int i = 0; i < GlobalInfo.CharacterHitList.Length; i++)
        {
            string findName = GlobalInfo.CharacterHitList[i];
            result = transList.Find((x) => { return x.name == findName; });
            if (result != null)
            {
                mHitObjectList.Add(result.GetComponent<Collider2D>());
            }            
        }

        // Hierarchy scaling makes particle systems follow the 20x model scale.
        var psList = model.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var item in psList)
        {
            var psMain = item.main;
            psMain.scalingMode = ParticleSystemScalingMode.Hierarchy;
        }

        // The model is moved to the ignore-raycast layer, presumably so the attack box cast, which
        // filters by opMask, does not hit the fighter's own parts.
        animHolder.SetLayerRecursively(GlobalInfo.IgnoreRaycastMask);
    }
    /// <summary>
    /// Reloads per-level data into the states. Block, charge, hit, dead and win states are not
    /// reloaded here. Each hit effect of the level is registered with the effect pool.
    /// </summary>
    private void LoadStateData()
    {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i].LoadData();
        }
        teleportState.LoadData();
        dashState.LoadData();
        superSkillState.LoadData();
        counterState.LoadData();
        normalSkillState.LoadData();
        ultimateSkillState.LoadData();
        var fxList = currentPowerData.hitDataList;
        for (int i = 0, length = fxList.Length; i < length; i++)
        {
            if (fxList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(fxList[i].hitFx, 1, 10);
            }
        }
    }
    /// <summary>
    /// Records which hit data the next hit uses and resizes the attack box to reach from the hip to
    /// the edge of the part farthest from the root horizontally. The box is then made at least 18
    /// units wide; a width of 10 gets 8 more with its offset moved by 4. DASH_ATK widens it by
    /// another 40%, so 18 becomes 25.2 with the offset moved by 3.6. Activating the collider starts
    /// CheckAtkCollider's single check.
    /// </summary>
    public void SetHitDataIndex(HitDataIndexName index)
    {        
        currentHitDataIndex = index;

        Collider2D outerCollider = null;
        // Starts at -1 so the first collider, even at distance 0, becomes the candidate.
        float hitVal = -1;
        for(int i = 0, count = mHitObjectList.Count; i < count; i++)
        {
            Collider2D col = mHitObjectList[i];
            float tmpVal = Mathf.Abs(col.transform.position.x - transform.position.x);
            if (tmpVal > hitVal)
            {
                hitVal = tmpVal;
                outerCollider = col;
            }
        }

        // The box spans from the hip x to the outer edge on whichever side the part lies. Its
        // offset is the span's midpoint relative to the root.
        if (outerCollider.transform.position.x > mHipTransform.position.x)
        {
            mHitCollider.size = new Vector2(Mathf.Abs(outerCollider.bounds.max.x - mHipTransform.position.x), mHitCollider.size.y);
            mHitCollider.offset = new Vector2((mHipTransform.position.x + outerCollider.bounds.max.x)/2 - transform.position.x, mHitCollider.offset.y);
        }
        else
        {
            mHitCollider.size = new Vector2(Mathf.Abs(outerCollider.bounds.min.x - mHipTransform.position.x), mHitCollider.size.y);
            mHitCollider.offset = new Vector2(transform.position.x - (mHipTransform.position.x + outerCollider.bounds.min.x)/2, mHitCollider.offset.y);
        }

        if (mHitCollider.size.x < 18)
        {
            Vector2 offset = new Vector2(18 - mHitCollider.size.x, 0f);
            mHitCollider.offset += offset/2;
            mHitCollider.size += offset;
        }

        if (index == HitDataIndexName.DASH_ATK)
        {
            Vector2 offset = new Vector2(mHitCollider.size.x*0.4f,0f);
            mHitCollider.offset += offset/2;
            mHitCollider.size += offset;
        }

        mHitCollider.gameObject.SetActive(true);
    }
    /// <summary>
    /// Linear scan of the current level's hit list that returns the first entry with the index, or
    /// null when the level has none.
    /// </summary>
    public HitData GetHitData(HitDataIndexName index)
    {
        var levelData = currentPowerData;
        for (int i = 0, length = levelData.hitDataList.Length; i < length; i++)
        {
            if (levelData.hitDataList[i].index == index)
            {
                return levelData.hitDataList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Used to alert specific fighters about current moves.
    /// Using for UI updating, V.V.
    /// </summary>
    /// <param name="stateID"></param>
    public virtual void AlertAI(StateID stateID)
    {

    }
    /// <summary>
    /// Called by the script of the ulti animations
    /// </summary>
    public virtual void AlertUltimateSkill()
    {

    }
}

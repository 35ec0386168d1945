/*
 * Drives a character's legacy Unity Animation component. A static table maps each AnimationType to
 * its clip name, and each instance configures and then plays clips on the model GameObject it is
 * given. InitAnmation must run after InitAnimationName has filled that table; it adds reversed
 * copies of clips and sets mixing transforms, wrap modes, layers and event listeners, each chosen
 * by ModelBonesType. PlayAnimation calls then cross-fade a clip and record it as the current clip
 * of one of two tracks: states on MoveLayer, and all other states. Update raises the weight of a
 * newly faded-in clip while earlier clips on the second track still play, and the remaining
 * helpers query, stop or adjust the tracked states.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimationCtrl : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and filled by InitAnimationName; every lookup in this class indexes
    /// it, so a lookup made before it is filled throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<AnimationType, string> AnimationNames = new Dictionary<AnimationType, string>();
    // 获得播放时间
    public static float PullInPistol_01_time = 0.25f;
    public static float PullOutPistol_01_time = 0.16666667f;

    public static float PullInPistol_02_time = 0.32142857f;
    public static float PullOutPistol_02_time = 0.17857143f;

    public static float bothHandsPullIn_01_time = 0.20833333f;
    public static float bothHandsPullOut_01_time = 0.20833333f;

    public static float bothHandsPullIn_02_time = 0.29166666f;
    public static float bothHandsPullOut_02_time = 0.20833333f;

    public static float rifePullgun_02_time = 0.13157895f;
    public static float rifePullIngun_02_time = 0.18421052f;

    public static float rifePullgun_01_time = 0.14285715f;
    public static float rifePullIngun_01_time = 0.17142858f;

    public static float rShootTime = 0;
    public static float mShootTimeS = 0;
    public static float mShootTimeR = 0;

    public static float dShootTime1 = 0;
    public static float dShootTime2 = 0.46153846f;

    public static float KnifeHitTime1 = 0.1369863f;
    public static float KnifeHitTime2 = 0.47945204f;

    public static float rightHandReloadTime = 1.6666666f;
    public static float bothHandReloadTime = 2.6666667f;
    public static float longGunReloadTime = 1.8666667f;

    public static float QuickDrawPullOutTime = 0.04054054f;
    public static float QuickDrawShootTime = 0.2027027f;
    public static float QuickDrawPullInTime = 0.9459459f;

    public static float zombiesAttackHit1 = 0.27272728f;
    public static float zombiesAttackHit2 = 0.45454547f;
    public static float zombiesCrawlAttackHit = 0.6f;

    public static float OgreAttackHit = 0.39583334f;
    public static float OgreBossAttackHit = 0.39583334f;
    public static float cheetahAttackHit = 0.4f;
    public static float wolfAttackHit = 0.26f;
    public static float bearAttackHit = 0.475f;

    /// <summary>
    /// Adds one entry per AnimationType value, using the enum member's own name as the clip name,
    /// so each clip in a model must be named exactly like its enum member. Dictionary.Add throws
    /// ArgumentException on a duplicate key, so a second call without clearing AnimationNames
    /// fails.
    /// </summary>
    public static void InitAnimationName()
    {
        // AnimationType.GetValues resolves to Enum.GetValues, so the Null member gets an entry as
        // well.
        foreach (AnimationType type in AnimationType.GetValues(typeof(AnimationType)))
        {
            AnimationNames.Add(type, type.ToString());
        }


    }
    /// <summary>
    /// Set by InitAnmation; its UpHalfBody and HorseHeadTransform serve as mixing roots, and it is
    /// handed on to each AnimationEventsListener added here.
    /// </summary>
    [HideInInspector]
    public Player player;
    /// <summary>
    /// The model whose Animation component every method here reads and writes; nothing checks it
    /// for null, so InitAnmation must run before any other instance method.
    /// </summary>
    [HideInInspector]
    public GameObject charactorHolder;

    /// <summary>
    /// Last clip started through PlayAnimationFinal whose state sits on MoveLayer;
    /// AnimationType.Null means none is tracked. StopAnimationLayer0 resets it.
    /// </summary>
    private AnimationType currentAnimationType = AnimationType.Null;
    /// <summary>
    /// Last clip started through PlayAnimationFinal whose state is on any layer other than
    /// MoveLayer, such as the upper-body draws, shots and reloads; Null when none is tracked.
    /// </summary>
    private AnimationType currentAnimationTypeLayer1 = AnimationType.Null;

    /// <summary>
    /// PlayAnimationFinal forces a negative speed and a start at the clip's end for each member;
    /// AddAnimationClip fills it and InitAnmation empties it.
    /// </summary>
    private List<AnimationType> aniPlayBackList = new List<AnimationType>(); //需要播放时间为负的动画,如枪的收起动画和缩短的动画等。

    private bool enableWeightRectify = false;//对动画的权重进行修正
    /// <summary>
    /// True while Update must keep lifting curAniState's weight; set by PlayAnimationFinal and
    /// cleared by Update once that weight reaches 1.
    /// </summary>
    private bool weightRectify = false;

    /// <summary>
    /// State of the clip that was being faded in when weight rectification began; Update adjusts
    /// its weight.
    /// </summary>
    private AnimationState curAniState;
    /// <summary>
    /// Non-MoveLayer clips that were still playing when a new one replaced them; Update sums their
    /// weights and drops those that have stopped.
    /// </summary>
    private List<AnimationType> playingPreAnimation = new List<AnimationType>();

    /// <summary>
    /// Layer given to locomotion and riding states. Unity distributes weight to higher layers
    /// first, so states left on the default layer 0, such as the upper-body actions, take
    /// precedence over these.
    /// </summary>
    private int MoveLayer = -1;

    /// <summary>
    /// Snapshot flags written by StoreAnimationState and read by RecoverAnimation.
    /// </summary>
    private bool IsPlayingLayer0 = false;
    private bool IsPlayingLayer1 = false;

    /// <summary>
    /// Binds this controller to a player and model and configures the model's Animation component
    /// for the given bone type; animalType matters only for NPC events. The step order matters:
    /// AddAnimationClip must run first because the later steps look up the state names it creates,
    /// for example rightHandsPullIn_01 and walk_back.
    /// </summary>
    public void InitAnmation( Player _player, GameObject model, ModelBonesType type, AnimalType animalType)
    {
        player = _player;
        charactorHolder = model;
        // Keeps the model still until PlayAnimation starts a clip.
        model.animation.playAutomatically = false;
        // Clearing keeps a repeated call from carrying over entries from an earlier model.
        aniPlayBackList.Clear();
        // Only these two humanoid types switch on the weight correction performed in Update.
        if (type == ModelBonesType.NPC || type == ModelBonesType.Cowboy)
            enableWeightRectify = true;


        AddAnimationClip(type);
        SetMixAnimation(type);
        SetAnimationWrapMode(type);
        SetAnimationLayer(type);
        AddAnimationEvent(type, animalType);
    }

    /// <summary>
    /// Creates extra named states by registering an existing clip under a new name, so one imported
    /// clip can be played two ways. For humanoids each pull-in state reuses its pull-out clip at
    /// speed -1, and walk_back reuses walk; each such name joins aniPlayBackList. For the horse,
    /// the turn and transition clips get copies limited to the head bones.
    /// </summary>
    private void AddAnimationClip(ModelBonesType type)
    {
        AnimationState state;
        string aniName = string.Empty;
        switch (type)
        {
            case ModelBonesType.NPC:
            case ModelBonesType.Cowboy:
                {
                    // rightHandsPullIn_01 is registered with rightHandsPullOut_01's clip, so at
                    // speed -1 it runs the draw motion from its last frame back to its first.
                    aniName = AnimationNames[AnimationType.rightHandsPullIn_01];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_01]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rightHandsPullIn_01);

                    aniName = AnimationNames[AnimationType.bothHandsPullIn_01];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_01]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.bothHandsPullIn_01);


                    aniName = AnimationNames[AnimationType.rifePullIngun_01];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_01]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rifePullIngun_01);


                    // Walking backwards is the forward walk played reversed and looped; unlike the
                    // pull-ins it gets no explicit weight.
                    aniName = AnimationNames[AnimationType.walk_back];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.walk]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.speed = -1.0f;
                    aniPlayBackList.Add(AnimationType.walk_back);
                }
                break;
            case ModelBonesType.Horse:
                {
                    // Head-only copies let a turn or transition play on the horse's head while the
                    // body keeps its own clip, because AddMixingTransform restricts the state to
                    // that transform and, by default, its children.
                    aniName = AnimationNames[AnimationType.horseTurnLeftHead_horse];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.horseTurnLeft_horse]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.speed = 1;
                    state.weight = 1;
                    state.AddMixingTransform(player.HorseHeadTransform);

                    aniName = AnimationNames[AnimationType.horseTurnRightHead_horse];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.horseTurnRight_horse]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.speed = 1;
                    state.weight = 1;
                    state.AddMixingTransform(player.HorseHeadTransform);

                    aniName = AnimationNames[AnimationType.IdleForTransitionHead_horse];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.IdleForTransition_horse]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.speed = 1;
                    state.weight = 1;
                    state.AddMixingTransform(player.HorseHeadTransform);


                }
                break;
        }


        //本地玩家
        switch (type)
        {
            case ModelBonesType.Cowboy:
                {
                    // Only the Cowboy gets the _02 and _02_r pull-in copies, built the same
                    // reversed way as the _01 ones above.
                    aniName = AnimationNames[AnimationType.bothHandsPullIn_02_r];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_02_r]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.bothHandsPullIn_02_r);

                    aniName = AnimationNames[AnimationType.rightHandsPullIn_02_r];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_02_r]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rightHandsPullIn_02_r);

                    aniName = AnimationNames[AnimationType.rifePullIngun_02_r];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_02_r]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rifePullIngun_02_r);

                    aniName = AnimationNames[AnimationType.rightHandsPullIn_02];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_02]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rightHandsPullIn_02);

                    aniName = AnimationNames[AnimationType.bothHandsPullIn_02];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_02]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.bothHandsPullIn_02);

                    aniName = AnimationNames[AnimationType.rifePullIngun_02];
                    charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_02]].clip, aniName);
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = -1.0f;
                    state.weight = 1;
                    aniPlayBackList.Add(AnimationType.rifePullIngun_02);
                }
                break;
            case ModelBonesType.NPC:
                break;
            case ModelBonesType.Horse:
                break;
        }
    }

    /// <summary>
    /// Gives upper-body actions a mixing transform on player.UpHalfBody so they animate only that
    /// part of the skeleton while leg clips keep running, and sets their wrap modes and full
    /// weight. The _01 draws use ClampForever, so the weapon stays out on the last frame, while the
    /// holsters use Once and stop by themselves.
    /// </summary>
    private void SetMixAnimation(ModelBonesType type)
    {
        // Every mixing transform below comes from player, so without one none of these settings
        // are applied.
        if (player == null)
            return;

        string aniName;
        AnimationState state;

        // Outher players
        switch (type)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                {
                    // Publics

                    aniName = AnimationNames[AnimationType.beHit];
                    // The hit reaction plays once and moves only the upper body.
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.rightHandsPullOut_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rightHandsPullIn_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.bothHandsPullOut_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.bothHandsPullIn_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullgun_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullIngun_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    // Weapon idle poses loop on the upper body, so the arms hold the weapon while
                    // any MoveLayer clip drives the legs.
                    aniName = AnimationNames[AnimationType.rightHandIdle_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;


                    aniName = AnimationNames[AnimationType.bothHandsIdle_01_ForTransition];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.bothHandsIdle_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.rifeIdle_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.rifeIdle_01];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    // Shots clamp on their last frame and the state stays playing, so
                    // IsAnimationFinish answers from normalizedTime rather than from IsPlaying.
                    aniName = AnimationNames[AnimationType.rightHandShoot];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.bothHandsShootFront];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.rifeShootFront_R];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.rifeShootFront_S];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    //horse
                    aniName = AnimationNames[AnimationType.horseSpeedDown];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;


                    aniName = AnimationNames[AnimationType.horseTurnLeft];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.horseTurnRight];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;

                    // These two turn-idle states get no mixing transform, so they drive the whole
                    // body.
                    aniName = AnimationNames[AnimationType.horseTurnLeft_idle];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.horseTurnRight_idle];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.horseIdleForTransition];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.weight = 1.0f;
                    state.AddMixingTransform(player.UpHalfBody);


                    aniName = AnimationNames[AnimationType.bothHandsReload];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.weight = 1.0f;
                    state.AddMixingTransform(player.UpHalfBody);

                    aniName = AnimationNames[AnimationType.rightHandReload];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.weight = 1.0f;
                    state.AddMixingTransform(player.UpHalfBody);


                    aniName = AnimationNames[AnimationType.rifeReload_R];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.weight = 1.0f;
                    state.AddMixingTransform(player.UpHalfBody);


                    // Knife states also get no mixing transform, unlike the gun states above.
                    aniName = AnimationNames[AnimationType.knifeTakeIdle];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.knifeAttack];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.weight = 1.0f;


                    // These run variants loop over the whole body.
                    aniName = AnimationNames[AnimationType.run_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.weight = 1.0f;

                    aniName = AnimationNames[AnimationType.run_h];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.weight = 1.0f;

                }
                break;
            case ModelBonesType.Horse:
                {
                    // On the horse model only the slow-down clip is limited to the head bones; the
                    // remaining horse states below play on the whole body.
                    aniName = AnimationNames[AnimationType.horseSpeedDown_horse];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Default;
                    state.speed = 1.0f;
                    state.weight = 1.0f;
                    state.AddMixingTransform(player.HorseHeadTransform);



                    aniName = AnimationNames[AnimationType.horseTurnLeft_horse_idle];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.speed = 1.0f;
                    state.weight = 1.0f;


                    aniName = AnimationNames[AnimationType.horseTurnRight_horse_idle];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.speed = 1.0f;
                    state.weight = 1.0f;


                    aniName = AnimationNames[AnimationType.IdleForTransition_horse];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.speed = 1.0f;
                    state.weight = 1.0f;

                    // Falling off holds its last pose until another clip replaces it.
                    aniName = AnimationNames[AnimationType.horseFallOff_horse];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.speed = 1.0f;
                    state.weight = 1.0f;
                }
                break;
        }

        //本地玩家
        switch (type)
        {
            case ModelBonesType.Cowboy:
                {
                    // Privates
                    aniName = AnimationNames[AnimationType.bothHandsPullIn_02_r];
                    // Cowboy only: both the _02 and _02_r draws and holsters use Once here, unlike
                    // the _01 draws above, which clamp.
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rightHandsPullIn_02_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullIngun_02_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.bothHandsPullOut_02_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rightHandsPullOut_02_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullgun_02_r];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rightHandsPullOut_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rightHandsPullIn_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.bothHandsPullOut_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.bothHandsPullIn_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullgun_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;

                    aniName = AnimationNames[AnimationType.rifePullIngun_02];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1;



                    aniName = AnimationNames[AnimationType.rightHandIdle_02_game];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Loop;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;



                    aniName = AnimationNames[AnimationType.rightHandShoot_game];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.ClampForever;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;
                }
                break;
            case ModelBonesType.NPC:
                {
                    // NPCs talk with the upper body only, so any leg clip can keep running.
                    aniName = AnimationNames[AnimationType.talk];
                    state = charactorHolder.animation[aniName];
                    state.wrapMode = WrapMode.Once;
                    state.AddMixingTransform(player.UpHalfBody);
                    state.weight = 1.0f;
                }
                break;
            case ModelBonesType.Horse:
                break;
        }
    }

    /// <summary>
    /// Moves locomotion and riding states onto MoveLayer, beneath the default-layer actions;
    /// PlayAnimationFinal reads each state's layer to decide which of the two tracked current clips
    /// it updates. Types with no assignments here keep their states' existing layers.
    /// </summary>
    private void SetAnimationLayer(ModelBonesType type)
    {
        switch (type)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.horseRideIdle01]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRun]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseWalk]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRush]].layer = MoveLayer;

                    charactorHolder.animation[AnimationNames[AnimationType.Idle_01]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.walk]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.run]].layer = MoveLayer;
                    // walk_back exists only after AddAnimationClip has added it, which is why that
                    // step runs first.
                    charactorHolder.animation[AnimationNames[AnimationType.walk_back]].layer = MoveLayer;
                    break;
                }
            case ModelBonesType.Horse:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.horseRideIdle01_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseWalk_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRun_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRush_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_left_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_left_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_right_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_right_horse]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_back_horse]].layer = MoveLayer;


                }
                break;
            case ModelBonesType.Zombies:
                break;
            case ModelBonesType.Lady:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.idle01_bid]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01_pro01]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01_pro02]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.run_bid]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.run_pro01]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.run_pro02]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_bid]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_pro01]].layer = MoveLayer;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_pro02]].layer = MoveLayer;
                    break;
                }
            default:
                break;
        }

        switch (type)
        {
            case ModelBonesType.Cowboy:
                {
                    // run_b is assigned only for the Cowboy, so it sits in this separate switch.
                    charactorHolder.animation[AnimationNames[AnimationType.run_b]].layer = MoveLayer;
                    break;
                }
            case ModelBonesType.NPC:
                {
                    break;
                }
            case ModelBonesType.Horse:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Sets how each state behaves at its end: Loop repeats, ClampForever holds the last frame and
    /// keeps the state playing, and Once stops it. Death, mounting, dismounting and duel-result
    /// clips clamp so the pose persists; locomotion and idles loop. Each name must exist as a state
    /// on the model, or the indexer yields null and the assignment throws.
    /// </summary>
    private void SetAnimationWrapMode(ModelBonesType type)
    {
        switch (type)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.die01]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.die02]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.die03]].wrapMode = WrapMode.ClampForever;

                    // Combat
                    charactorHolder.animation[AnimationNames[AnimationType.Idle_01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRun]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRush]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.horseWalk]].wrapMode = WrapMode.Loop;

                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_left]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_left]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_right]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_right]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_back]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseFallOff]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.horseFallDie]].wrapMode = WrapMode.ClampForever;

                }
                break;
            case ModelBonesType.Horse:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.horseRun_horse]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.horseRush_horse]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.horseWalk_horse]].wrapMode = WrapMode.Loop;


                }
                break;
            case ModelBonesType.Zombies:
                {
                    // Zombies, ogres and the animal types share generic names such as run, walk
                    // and idle01, so each of those models must contain clips with exactly those
                    // names.
                    charactorHolder.animation[AnimationNames[AnimationType.attackIdle]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.die01]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.crawl]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.crawlIdle]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.dieCrawl]].wrapMode = WrapMode.ClampForever;
                }
                break;
            case ModelBonesType.Ogre:
            case ModelBonesType.OgreBoss:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.attackIdle]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.die]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
                }
                break;
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.die]].wrapMode = WrapMode.ClampForever;
                }
                break;
            case ModelBonesType.Eagle:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.fly]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
                }
                break;
            case ModelBonesType.Lady:
                {
                    charactorHolder.animation[AnimationNames[AnimationType.die_bid]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.die_pro01]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.die_pro02]].wrapMode = WrapMode.ClampForever;


                    charactorHolder.animation[AnimationNames[AnimationType.idle01_bid]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01_pro01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.idle01_pro02]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run_bid]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run_pro01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.run_pro02]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_bid]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_pro01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.walk_pro02]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.dance_pro01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.dance_pro02]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.shock_bid]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.shock_pro01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.shock_pro02]].wrapMode = WrapMode.Loop;
                    break;
                }
            default:
                break;
        }


        switch (type)
        {
            case ModelBonesType.Cowboy:
                {
                    // Privates
                    charactorHolder.animation[AnimationNames[AnimationType.duelIdle01]].wrapMode = WrapMode.Loop;
                    // Duel outcomes, the duel shot and the side steps hold their last frame,
                    // leaving the cowboy in the final pose until another clip replaces it.
                    charactorHolder.animation[AnimationNames[AnimationType.duelFailed]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.duelWin]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.duelShoot]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.duelMove_R]].wrapMode = WrapMode.ClampForever;
                    charactorHolder.animation[AnimationNames[AnimationType.duelMove_L]].wrapMode = WrapMode.ClampForever;

                    charactorHolder.animation[AnimationNames[AnimationType.run_b]].wrapMode = WrapMode.Loop;
                    break;
                }
            case ModelBonesType.NPC:
                {
                    // Publics
                    charactorHolder.animation[AnimationNames[AnimationType.look_L]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.look_R]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.shock]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.avoid]].wrapMode = WrapMode.Loop;


                    charactorHolder.animation[AnimationNames[AnimationType.NPC_Blacksmith_show]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.NPC_Shopowner_show]].wrapMode = WrapMode.Loop;


                    charactorHolder.animation[AnimationNames[AnimationType.sittingIdle01]].wrapMode = WrapMode.Loop;
                    charactorHolder.animation[AnimationNames[AnimationType.sittingIdle02]].wrapMode = WrapMode.Loop;
                    // sittingIdle03 is the one sitting idle that clamps instead of looping.
                    charactorHolder.animation[AnimationNames[AnimationType.sittingIdle03]].wrapMode = WrapMode.ClampForever;
                }
                break;
            case ModelBonesType.Horse:
                break;
        }
    }

    /// <summary>
    /// Attaches an AnimationEventsListener to the model and adds two footstep events to each
    /// stepping clip of the cowboy. Each event sits at a fraction of its clip's length, and Unity
    /// calls the named method, GoRightFoot or GoLeftFoot, on components of the animated GameObject
    /// when playback crosses that time. AddAnimationEvent calls this for the Cowboy type.
    /// </summary>
    public void AddPlayerWalkEvent()
    {
        AnimationEventsListener listener = charactorHolder.AddComponent<AnimationEventsListener>();
        listener.player = player;
        // The controlled player is read from GameCtrl once, at this moment, and stored on the
        // listener.
        listener.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
        listener.modelType = ModelBonesType.Cowboy;

        AnimationClip clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.run]);
        AnimationEvent evt = new AnimationEvent();
        // For a run clip 0.8 s long, GoRightFoot fires at 0.008 s and GoLeftFoot at 0.408 s, half
        // a cycle apart.
        evt.time = clip.length * 0.01f;
        evt.functionName = "GoRightFoot";
        AnimationEvent rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.51f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);

        clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.walk]);
        evt = new AnimationEvent();
        evt.time = clip.length * 0.01f;
        evt.functionName = "GoRightFoot";
        rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.51f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);

        // Duel side steps put the events at the middle and near the end, 0.5 and 0.95 of the
        // length.
        clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.duelMove_L]);
        evt = new AnimationEvent();
        evt.time = clip.length * 0.5f;
        evt.functionName = "GoRightFoot";
        rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.95f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);


        clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.duelMove_R]);
        evt = new AnimationEvent();
        evt.time = clip.length * 0.5f;
        evt.functionName = "GoRightFoot";
        rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.95f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);

        // walk back
        clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.walk_back]);
        // The backward clips use 0.49 and 0.99 of the length; walk_back plays at a negative speed,
        // so its playback crosses 0.99 before 0.49.
        evt = new AnimationEvent();
        evt.time = clip.length * 0.49f;
        evt.functionName = "GoRightFoot";
        rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.99f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);

        // run back
        clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.run_b]);
        evt = new AnimationEvent();
        evt.time = clip.length * 0.49f;
        evt.functionName = "GoRightFoot";
        rigthFootEvt = new AnimationEvent();
        rigthFootEvt.time = clip.length * 0.99f;
        rigthFootEvt.functionName = "GoLeftFoot";
        clip.AddEvent(evt);
        clip.AddEvent(rigthFootEvt);
    }
    /// <summary>
    /// Adds the listener component and the clip events each type needs: cowboys get footsteps, the
    /// horse gets a MyHorseTurn event on both turn-idle clips, and a Blacksmith NPC gets an
    /// NpcSmithShow event; every other type gets nothing.
    /// </summary>
    private void AddAnimationEvent(ModelBonesType type, AnimalType animalType)
    {

        switch (type)
        {
            case ModelBonesType.Cowboy:
                {
                    AddPlayerWalkEvent();
                    break;
                }
            case ModelBonesType.Horse:
                {
                    AnimationEventsListener listener = charactorHolder.AddComponent<AnimationEventsListener>();
                    listener.player = player;
                    listener.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
                    listener.modelType = ModelBonesType.Horse;

                    // At 5% of the clip the event fires just after a turn idle begins, and again
                    // on each cycle because the turn-idle states loop.
                    AnimationClip clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.horseTurnLeft_horse_idle]);
                    AnimationEvent evt = new AnimationEvent();
                    evt.time = clip.length * 0.05f;
                    evt.functionName = "MyHorseTurn";
                    clip.AddEvent(evt);

                    clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.horseTurnRight_horse_idle]);
                    evt = new AnimationEvent();
                    evt.time = clip.length * 0.05f;
                    evt.functionName = "MyHorseTurn";
                    clip.AddEvent(evt);

                    break;
                }
            case ModelBonesType.NPC:
                {


                    // Only the Blacksmith gets a listener; other NPC kinds fall through with no
                    // event.
                    switch (animalType)
                    {
                        case AnimalType.Blacksmith:
                            {
                                AnimationEventsListener listener = charactorHolder.AddComponent<AnimationEventsListener>();
                                listener.player = player;
                                listener.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
                                listener.modelType = type;
                                
                                AnimationClip clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.NPC_Blacksmith_show]);
                                AnimationEvent evt = new AnimationEvent();
                                evt.time = clip.length * 0.05f;
                                evt.functionName = "NpcSmithShow";
                                clip.AddEvent(evt);
                                break;
                            }
                    }

                   

                    break;
                }
            case ModelBonesType.Lady:
                {



                    break;
                }
            case ModelBonesType.Zombies:
                break;
            case ModelBonesType.Ogre:
                break;
            case ModelBonesType.OgreBoss:
                break;
            case ModelBonesType.Cheetah:
                break;
            case ModelBonesType.Deer:
                break;
            case ModelBonesType.Bear:
                break;
            case ModelBonesType.Wolf:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stops the tracked non-MoveLayer clip if it is still playing and forgets it, so
    /// IsAnimationFinish for that type then returns true straight away.
    /// </summary>
    public void StopAnimationLayer1()
    {
        if (currentAnimationTypeLayer1 == AnimationType.Null)
            return;

        string aniName = AnimationNames[currentAnimationTypeLayer1]; // 当前的layer1正在执行的动画名字

        if (charactorHolder.animation.IsPlaying(aniName))
            charactorHolder.animation.Stop(aniName);
        currentAnimationTypeLayer1 = AnimationType.Null;
    }
    /// <summary>
    /// Does the same as StopAnimationLayer1 for the tracked MoveLayer clip.
    /// </summary>
    public void StopAnimationLayer0()
    {
        if (currentAnimationType == AnimationType.Null)
            return;


        string aniName = AnimationNames[currentAnimationType];
        if (charactorHolder.animation.IsPlaying(aniName))
            charactorHolder.animation.Stop(aniName);
        currentAnimationType = AnimationType.Null;
    }

    /// <summary>
    /// Runs each frame while weightRectify is set, keeping the newly faded-in clip's weight high
    /// enough that it and the older clips still playing add up to at least 1. With one older clip
    /// at 0.3 and the new clip at 0.5, the total is 0.8, so the new weight becomes 1.01 - 0.3 =
    /// 0.71 and the sum is 1.01. Once the new clip's own weight reaches 1, correction ends and the
    /// list is cleared.
    /// </summary>
    void Update()
    {
        if (weightRectify)
        {
            float totalWeight = 0.0f;
            // Clips that have stopped are removed from playingPreAnimation as they are found; only
            // playing ones add weight.
            for (int i = 0; i < playingPreAnimation.Count; i++)
            {
                if (charactorHolder.animation.IsPlaying(AnimationNames[playingPreAnimation[i]]))
                {
                    totalWeight += charactorHolder.animation[AnimationNames[playingPreAnimation[i]]].weight;
                }
                else
                {
                    playingPreAnimation.RemoveAt(i);
                }
            }
            // With no older clip still playing, no lift is applied, and the check below waits for
            // the cross-fade to bring the new weight to 1.
            if (playingPreAnimation.Count > 0)
            {
                // The extra 0.01 puts the sum just above 1, so the same weights do not trigger
                // this branch again on the next frame.
                if (totalWeight + curAniState.weight < 1.0f)
                    curAniState.weight = 1.01f - totalWeight;
            }

            if (curAniState.weight >= 1.0f)
            {
                weightRectify = false;
                playingPreAnimation.Clear();
            }
        }
    }


    /// <summary>
    /// Convenience overloads: without crossFadeTime the fade lasts 0.2 s, and without weight a
    /// non-MoveLayer state begins its fade from weight 0.
    /// </summary>
    public void PlayAnimation(float speed, AnimationType animationType, bool enableWeight = true)
    {
        PlayAnimationFinal(speed, 0.2f, animationType, 0, enableWeight);
    }

    public void PlayAnimation(float speed, AnimationType animationType, float weight, bool enableWeight = true)
    {
        PlayAnimationFinal(speed, 0.2f, animationType, weight, enableWeight);
    }

    public void PlayAnimation(float speed, float crossFadeTime, AnimationType animationType, bool enableWeight = true)
    {
        PlayAnimationFinal(speed, crossFadeTime, animationType, 0, enableWeight);
    }

    public void PlayAnimation(float speed, float crossFadeTime, AnimationType animationType, float weight, bool enableWeight = true)
    {
        PlayAnimationFinal(speed, crossFadeTime, animationType, weight, enableWeight);
    }

    /// <summary>
    /// Starts a clip by cross-fading to it. The direction comes only from aniPlayBackList, whatever
    /// the sign of speed: speed 1.5 for rightHandsPullIn_01 becomes -1.5 with the state starting at
    /// its clip length, while -1 for run becomes 1. The state's layer decides which current type is
    /// recorded, and for non-MoveLayer clips the weight argument is written before the fade, which
    /// Unity then ramps toward 1.
    /// </summary>
    private void PlayAnimationFinal(float speed, float crossFadeTime, AnimationType animationType, float weight, bool enableWeight = true)
    {
        if (aniPlayBackList.Contains(animationType))
            speed = -Mathf.Abs(speed);
        else
            speed = Mathf.Abs(speed);

        string aniName = AnimationNames[animationType];

        charactorHolder.animation[aniName].speed = speed;
        // A reversed clip is placed at its end so it runs its whole length backwards.
        if (speed < 0)
        {
            charactorHolder.animation[aniName].time = charactorHolder.animation[aniName].clip.length;
        }

        // A zero fade means an immediate switch, so the clip is rewound to its start, or to its
        // end when reversed, even if it was mid-play; with a fade, a forward clip keeps its
        // current time.
        if (crossFadeTime < float.Epsilon)
        {
            if (speed > 0)
                charactorHolder.animation[aniName].time = 0;
            else
                charactorHolder.animation[aniName].time = charactorHolder.animation[aniName].clip.length;
        }

        // States on MoveLayer only update currentAnimationType; their weight is left to the
        // cross-fade.
        if (charactorHolder.animation[aniName].layer == MoveLayer)
        {
            currentAnimationType = animationType;
        }
        else
        {
            charactorHolder.animation[aniName].weight = weight;
            // Correction is needed only when the previous non-MoveLayer clip is still playing, so
            // that the new clip fades in over it; passing enableWeight false skips it for this
            // call.
            if (enableWeightRectify && enableWeight && currentAnimationTypeLayer1 != AnimationType.Null && charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationTypeLayer1]))
            {
                // Replaying the same type does not list it as its own predecessor, and a type is
                // listed at most once.
                if (!playingPreAnimation.Contains(currentAnimationTypeLayer1) && currentAnimationTypeLayer1 != animationType)
                {
                    playingPreAnimation.Add(currentAnimationTypeLayer1);
                }

                curAniState = charactorHolder.animation[AnimationNames[animationType]];
                weightRectify = true;
            }
            currentAnimationTypeLayer1 = animationType;
        }

        // PlayMode.StopSameLayer fades out only the states on this state's layer, so a MoveLayer
        // clip and a default-layer clip each replace their own kind.
        charactorHolder.animation.CrossFade(aniName, crossFadeTime, PlayMode.StopSameLayer);

    }

    /// <summary>
    /// Checks the tracked MoveLayer clip against the given normalized time.
    /// </summary>
    public bool IsAnimationFinish(float time)
    {
        return IsAnimationFinish(currentAnimationType, time);
    }

    /// <summary>
    /// True when the type is neither tracked current clip, when its state is no longer playing (a
    /// Once clip that ended, or one that was stopped), or when its normalized time has passed time.
    /// With time 0.9, a playing ClampForever shot reports false until 90% of its length, then true
    /// while it holds its last frame.
    /// </summary>
    public bool IsAnimationFinish(AnimationType animationType, float time)
    {
        if (currentAnimationType != animationType && currentAnimationTypeLayer1 != animationType)
            return true;

        string aniName = AnimationNames[animationType];
        if (charactorHolder.animation.IsPlaying(aniName))
        {
            return charactorHolder.animation[aniName].normalizedTime > time;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Counterpart for reversed clips from aniPlayBackList, whose normalized time falls from 1
    /// toward 0: with time 0.1, a holster played backwards counts as finished once it drops below
    /// 0.1.
    /// </summary>
    public bool IsAnimationFinishBack(AnimationType animationType, float time)
    {
        if (currentAnimationType != animationType && currentAnimationTypeLayer1 != animationType)
            return true;

        string aniName = AnimationNames[animationType];
        if (charactorHolder.animation.IsPlaying(aniName))
        {
            return charactorHolder.animation[AnimationNames[animationType]].normalizedTime < time;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns the signed speed, so a reversed clip gives a negative value.
    /// </summary>
    public float GetAnimationSpeed(AnimationType animType)
    {
        return charactorHolder.animation[AnimationNames[animType]].speed;
    }

    /// <summary>
    /// Changes playback speed without changing direction, keeping the sign of the state's current
    /// speed: a reversed pull-in at -1 given 2 becomes -2. A state whose speed is 0 falls to the
    /// else branch and turns negative.
    /// </summary>
    public void SetCurrentAnimationSpeed(AnimationType animType, float speed)
    {
        string aniName = AnimationNames[animType];
        float currentNatureSpeed = charactorHolder.animation[aniName].speed;
        if (currentNatureSpeed > 0)
            speed = Mathf.Abs(speed);
        else
            speed = -Mathf.Abs(speed);

        charactorHolder.animation[aniName].speed = speed;
    }

    /// <summary>
    /// Skips the write when the model has no state with that name, since the indexer then yields
    /// null; the AnimationNames lookup itself still needs the table filled.
    /// </summary>
    public void SetCurrentAnimationNormalizedTime(AnimationType animType, float normalizeTime)
    {
        string aniName = AnimationNames[animType];
        if (charactorHolder.animation[aniName] != null)
            charactorHolder.animation[aniName].normalizedTime = normalizeTime;
    }
    /// <summary>
    /// Returns 0 when the model has no such state.
    /// </summary>
    public float GetCurrentAnimationNormalizedTime(AnimationType animType)
    {

        string aniName = AnimationNames[animType];
        if (charactorHolder.animation[aniName] != null)
            return charactorHolder.animation[aniName].normalizedTime;
        else
            return 0;
    }
    /// <summary>
    /// AnimationState.length is the clip length in seconds and does not depend on speed; the method
    /// returns 0 when the state is missing.
    /// </summary>
    public float GetCurrentAnimationLengthTime(AnimationType animType)
    {
        string aniName = AnimationNames[animType];
        if (charactorHolder.animation[aniName] != null)
            return charactorHolder.animation[aniName].length;
        else
            return 0;
    }

    /// <summary>
    /// Returns the same state length as GetCurrentAnimationLengthTime.
    /// </summary>
    public float GetAnimationTime(AnimationType animationType)
    {
        string aniName = AnimationNames[animationType];
        if (charactorHolder.animation[aniName] != null)
            return charactorHolder.animation[aniName].length;
        else
            return 0;
    }

    /// <summary>
    /// Last clip recorded for MoveLayer, or Null after StopAnimationLayer0.
    /// </summary>
    public AnimationType GetCurrentAnimationType()
    {
        return currentAnimationType;
    }
    public AnimationType GetCurrentAnimationTypeLayer1()
    {
        return currentAnimationTypeLayer1;
    }

    /// <summary>
    /// Asks the Animation component directly, so it sees any state, tracked or not.
    /// </summary>
    public bool IsPlaying(AnimationType animationType)
    {
        return charactorHolder.animation.IsPlaying(AnimationNames[animationType]);
    }

    /// <summary>
    /// Stops every state but leaves both tracked current types set, so IsAnimationFinish for them
    /// then returns true through the IsPlaying check.
    /// </summary>
    public void StopAllAnimation()
    {
        charactorHolder.animation.Stop();
    }

    /// <summary>
    /// Records whether each tracked clip is playing now, for RecoverAnimation to restart later; a
    /// flag is refreshed only when its type is not Null, so for a Null type the flag keeps its
    /// value from an earlier call.
    /// </summary>
    public void StoreAnimationState()
    {
        if (currentAnimationTypeLayer1 != AnimationType.Null)
            IsPlayingLayer1 = charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationTypeLayer1]);
        if (currentAnimationType != AnimationType.Null)
            IsPlayingLayer0 = charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationType]);

    }
    /// <summary>
    /// Plays again each tracked clip that was playing at the last StoreAnimationState, the
    /// non-MoveLayer clip first and then the MoveLayer clip. Play's default mode stops other states
    /// on the same layer, as the cross-fade in PlayAnimationFinal does, but with no fade.
    /// </summary>
    public void RecoverAnimation()
    {
        if (currentAnimationTypeLayer1 != AnimationType.Null && IsPlayingLayer1)
            charactorHolder.animation.Play(AnimationNames[currentAnimationTypeLayer1]);

        if (currentAnimationType != AnimationType.Null && IsPlayingLayer0)
            charactorHolder.animation.Play(AnimationNames[currentAnimationType]);
    }

}

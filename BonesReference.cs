/*
 * Looks up a model's bone and attachment-point transforms by walking fixed child names under a
 * given root, and picks the layout from keywords in the model's name. InitBones asks
 * GetModelBonesType for a layout, then assigns Root and the looked-up transforms to the public
 * fields. Each lookup starts from a transform found earlier, so the assignments must stay in the
 * order written. Fields a layout does not look up keep their previous values, which are null on a
 * fresh component.
 */
using System;
using UnityEngine;

public class BonesReference : MonoBehaviour
{
    /// <summary>
    /// Root is the only field left visible in the Inspector. InitBones overwrites it for every
    /// layout except Lady, Ogre, OgreBoss and an unmatched name.
    /// </summary>
    public Transform Root;
    [HideInInspector]
    public Transform Body;
    [HideInInspector]
    public Transform DownHalfBody;
    [HideInInspector]
    public Transform UpHalfBody;
    [HideInInspector]
    public Transform UpperArm;
    [HideInInspector]
    public Transform Neck;
    [HideInInspector]
    public Transform Head;
    [HideInInspector]
    public Transform RUpper;
    [HideInInspector]
    public Transform RUpperArm;
    [HideInInspector]
    public Transform RHand;

    [HideInInspector]
    public Transform LUpper;
    [HideInInspector]
    public Transform LUpperArm;
    [HideInInspector]
    public Transform LHand;
    [HideInInspector]
    public Transform LLeg;
    [HideInInspector]
    public Transform RLeg;
    /// <summary>
    /// LHandBride and RHandBride are finger bones below the hands, and only the Cowboy and NPC
    /// layouts set them.
    /// </summary>
    [HideInInspector]
    public Transform LHandBride;
    [HideInInspector]
    public Transform RHandBride;
    //枪械挂载的位置
    [HideInInspector]
    public Transform gunLeftHand;
    /// <summary>
    /// These are the gun and knife attach points. Which bone each one hangs under is decided per
    /// layout in InitBones.
    /// </summary>
    [HideInInspector]
    public Transform gunLeftFoot;
    [HideInInspector]
    public Transform gunRightHand;
    [HideInInspector]
    public Transform gunRightFoot;
    [HideInInspector]
    public Transform gunMiddleBack;
    [HideInInspector]
    public Transform gunMiddleFront;

    [HideInInspector]
    public Transform knifeMiddleBack;
    [HideInInspector]
    public Transform knifeHand;

    //枪械
    [HideInInspector]
    public GameObject gunR;
    [HideInInspector]
    public GameObject gunL;
    [HideInInspector]
    public GameObject gunM;
    [HideInInspector]
    public GameObject knife;

    //horse
    [HideInInspector]
    public Transform HorseHeadTransform;
    /// <summary>
    /// These fields are used only by the Horse layout. Except for the two bridle_ points on the
    /// head, all of them sit directly under horse:Bip001.
    /// </summary>
    [HideInInspector]
    public Transform LBrideTransform;
    [HideInInspector]
    public Transform RBrideTransform;
    [HideInInspector]
    public Transform HumanHangParent;
    [HideInInspector]
    public Transform TakeOnLeftHorse;
    [HideInInspector]
    public Transform TakeOffLeftHorse;
    [HideInInspector]
    public Transform TakeOnRightHorse;
    [HideInInspector]
    public Transform TakeOffRightHorse;
    [HideInInspector]
    public Transform TakeOnBackHorse;
    [HideInInspector]
    public Transform DieFallOff;
    [HideInInspector]
    public Transform Groom_show;

    /// <summary>
    /// The test is a case-sensitive substring match, and the first match in the order written wins.
    /// A name containing both "cowboy" and "horse" gives Cowboy, and a name matching nothing gives
    /// ModelBonesType.Null. The name must not be null, because Contains is called on it.
    /// </summary>
    public ModelBonesType GetModelBonesType(string name)
    {
        ModelBonesType type = ModelBonesType.Null;
        // "ogreboss" is tested before "ogre" because any name containing "ogreboss" also contains
        // "ogre". If the order were swapped, "ogreboss_01" would resolve to Ogre.
        if (name.Contains("cowboy"))
            type = ModelBonesType.Cowboy;
        else if (name.Contains("horse"))
            type = ModelBonesType.Horse;
        else if (name.Contains("npc"))
            type = ModelBonesType.NPC;
        else if (name.Contains("lady"))
            type = ModelBonesType.Lady;
        else if (name.Contains("ogreboss"))
            type = ModelBonesType.OgreBoss;
        else if (name.Contains("ogre"))
            type = ModelBonesType.Ogre;
        else if (name.Contains("zombies"))
            type = ModelBonesType.Zombies;
        else if (name.Contains("cheetah"))
            type = ModelBonesType.Cheetah;

        return type;
    }

    /// <summary>
    /// Each FindChild result becomes the parent of later lookups, so a bone that is missing from
    /// the model returns null and the next lookup from it throws a NullReferenceException. Paths
    /// containing "/" descend several levels in one call.
    /// </summary>
    public void InitBones(Transform root, string name)
    {
        ModelBonesType type = GetModelBonesType(name);
        switch (type)
        {
            // Both Pelvis and Spine are direct children of Bip001, and both clavicles hang under
            // Neck rather than Spine1.
            case ModelBonesType.Cowboy:
                Root = root;
                Body = Root.FindChild("Bip001");
                DownHalfBody = Body.FindChild("Bip001 Pelvis");
                UpHalfBody = Body.FindChild("Bip001 Spine");
                UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
                Neck = UpperArm.FindChild("Bip001 Neck");
                Head = Neck.FindChild("Bip001 Head");
                RUpper = Neck.FindChild("Bip001 R Clavicle");
                RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
                // The forearm gets no field of its own; the path goes through it straight to the
                // hand.
                RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");

                // This finger bone is looked up under RHand, so it must come after RHand is
                // assigned.
                RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");

                LUpper = Neck.FindChild("Bip001 L Clavicle");
                LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
                LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");

                LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");

                LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
                RLeg = DownHalfBody.FindChild("Bip001 R Thigh");

                // The hand props are children of the hands and the foot props are children of the
                // thighs. The back point hangs under Spine1, and the front point and the knife
                // hang under the right hand.
                gunLeftHand = LHand.FindChild("Bip001_L_ Prop");
                gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop_point");
                gunRightHand = RHand.FindChild("Bip001_R_ Prop");
                gunRightFoot = RLeg.FindChild("Bip001_R_ Prop_point");
                gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");
                gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");
                knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");
                break;
            // The horse rig's names carry a "horse:" prefix. Here UpperArm holds Spine2, reached
            // through Pelvis, Spine and Spine1 in one path. Body, Neck, the limbs and the gun
            // points are not touched.
            case ModelBonesType.Horse:
                Root = root;
                UpperArm = Root.FindChild("horse:Bip001/horse:Bip001 Pelvis/horse:Bip001 Spine/horse:Bip001 Spine1/horse:Bip001 Spine2");
                HorseHeadTransform = UpperArm.FindChild("horse:Bip001 Neck");
                // Head is two neck bones below HorseHeadTransform, and the bridle_ points are
                // children of Head.
                Head = HorseHeadTransform.FindChild("horse:Bip001 Neck1/horse:Bip001 Neck2/horse:Bip001 Head");

                LBrideTransform = Head.FindChild("bridle_L");
                RBrideTransform = Head.FindChild("bridle_R");

                // HumanHangParent and the take-on, take-off, fall and groom markers sit directly
                // under horse:Bip001, not deeper in the spine.
                HumanHangParent = Root.FindChild("horse:Bip001/cowboy");

                TakeOnLeftHorse = Root.FindChild("horse:Bip001/TakeOn_Left");
                TakeOffLeftHorse = Root.FindChild("horse:Bip001/TakeOff_Left");

                TakeOnRightHorse = Root.FindChild("horse:Bip001/TakeOn_Right");
                TakeOffRightHorse = Root.FindChild("horse:Bip001/TakeOff_Right");

                TakeOnBackHorse = Root.FindChild("horse:Bip001/TakeOn_black");
                DieFallOff = Root.FindChild("horse:Bip001/horseFallDie");
                Groom_show = Root.FindChild("horse:Bip001/Groom_show");
                break;
            // This layout uses the same chain as Cowboy, but the hand and foot prop names carry
            // 001 and 002 suffixes.
            case ModelBonesType.NPC:
                Root = root;
                Body = Root.FindChild("Bip001");
                DownHalfBody = Body.FindChild("Bip001 Pelvis");
                UpHalfBody = Body.FindChild("Bip001 Spine");
                UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
                Neck = UpperArm.FindChild("Bip001 Neck");
                Head = Neck.FindChild("Bip001 Head");
                RUpper = Neck.FindChild("Bip001 R Clavicle");
                RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
                RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");

                LUpper = Neck.FindChild("Bip001 L Clavicle");
                LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
                LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");

                LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
                RLeg = DownHalfBody.FindChild("Bip001 R Thigh");

                gunLeftHand = LHand.FindChild("Bip001_L_ Prop001");
                gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop001_point");
                gunRightHand = RHand.FindChild("Bip001_R_ Prop002");
                gunRightFoot = RLeg.FindChild("Bip001_R_ Prop002_point");
                gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");
                gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");
                knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");


                LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");
                RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");
                break;
            // Only the body chain is set; there are no prop points or finger bones.
            case ModelBonesType.Zombies:
                Root = root;
                Body = Root.FindChild("Bip001");
                DownHalfBody = Body.FindChild("Bip001 Pelvis");
                UpHalfBody = Body.FindChild("Bip001 Spine");
                UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
                Neck = UpperArm.FindChild("Bip001 Neck");
                Head = Neck.FindChild("Bip001 Head");
                RUpper = Neck.FindChild("Bip001 R Clavicle");
                RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
                RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
                LUpper = Neck.FindChild("Bip001 L Clavicle");
                LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
                LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
                LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
                RLeg = DownHalfBody.FindChild("Bip001 R Thigh");
                break;
            // Lady, Ogre and OgreBoss look nothing up, and ModelBonesType.Null has no case at all.
            // For all of these, Root and every other field keep their earlier values.
            case ModelBonesType.Lady:
                break;

            case ModelBonesType.Ogre:
                break;

            case ModelBonesType.OgreBoss:
                break;
            // Spine sits under Pelvis instead of beside it. Neck and Head are each reached through
            // one extra bone (Spine2 and Neck1). Arms, legs and props are not looked up.
            case ModelBonesType.Cheetah:
                Root = root;
                Body = Root.FindChild("Bip001");
                DownHalfBody = Body.FindChild("Bip001 Pelvis");
                UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
                UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
                Neck = UpperArm.FindChild("Bip001 Spine2/Bip001 Neck");
                Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");
                break;
        }
    }
}

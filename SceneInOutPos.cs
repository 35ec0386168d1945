/*
 * Scene entrance or exit marker, with a camera start point and an effect anchor.
 */
using UnityEngine;

public class SceneInOutPos : MonoBehaviour
{
    public SceneInOutType type;
    public Transform CameraInitPos;
    public Transform TransmitEffect;
}

/*
 * Marks a collider with the Player it belongs to and its body part, which is Body by default.
 */
using UnityEngine;

public class ColliderBody : MonoBehaviour
{
    public Player player;

    public ColliderBodyParts part = ColliderBodyParts.Body;
}

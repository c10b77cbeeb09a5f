/*
 * An empty marker component: a click raycast that hits a collider carrying it counts as a click on
 * the player.
 */
using UnityEngine;

namespace Player
{
    public class PlayerHoverReceiver : MonoBehaviour
    {
    }
}

/*
 * Declares a MonoBehaviour component that has no fields or behavior of its own.
 */
namespace Commons
{
    using UnityEngine;
    public class MusicPlayer : MonoBehaviour
    {

    }
}

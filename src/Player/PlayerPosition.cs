/*
 * An empty singleton component that adds no members to its Singleton base.
 */
using UnityUtils;

namespace Player
{
    public class PlayerPosition : Singleton<PlayerPosition>
    {
        
    }
}

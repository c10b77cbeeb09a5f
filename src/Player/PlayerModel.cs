/*
 * A scene singleton for the player's visual model. It exposes the Animator that skills trigger and
 * toggles the outline shader for highlighting.
 */
using UnityEngine;
using UnityUtils;

namespace Player
{
    public class PlayerModel : Singleton<PlayerModel>
    {
        [SerializeField] private Animator animator;
        [SerializeField] private OutlineShaderDriver outliner;
        
        public Animator Animator => animator;
        
        public void Highlight(bool highlight)
        {
            if (outliner == null)
            {
                Debug.LogError("PlayerModel: OutlineShaderDriver reference is missing.",this);
                return;
            }
            // Passes 1 to show the outline and 0 to hide it. A missing outliner logs an error
            // instead of throwing.
            outliner.ChangeOutlineShader(highlight ? 1f : 0f);
        }
    }
}

/*
 * Turns an enemy's outline on or off by driving the outline shader value to 1 or 0, and logs an
 * error instead when no driver is assigned.
 */
namespace Enemies
{
    using UnityEngine;

    public class EnemyHighlighter:MonoBehaviour
    {
        [SerializeField] private OutlineShaderDriver  outliner;
        
        public void Highlight(bool highlight)
        {
            if (outliner == null)
            {
                Debug.LogError("EnemyHighlighter: OutlineShaderDriver reference is missing.", this);
                return;
            }
            outliner.ChangeOutlineShader(highlight ? 1f : 0f);
        }
        
    }
}

/*
 * Fires the animator trigger named by an enemy action, so each action picks its own animation
 * through its trigger name.
 */
using UnityEngine;

namespace Enemies
{
    public class EnemyActionAnimationTriggerInvoker : MonoBehaviour
    {
        [SerializeField] private Animator animator;

        public void Invoke(IEnemyAction action)
        {
            Debug.Log($"Invoking {action.GetType().Name} with string trigger: {action.AnimatorTriggerName}");
            animator.SetTrigger(action.AnimatorTriggerName);
        }
    }
}

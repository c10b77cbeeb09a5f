/*
 * Turns an integer index into a singleton feedback call: 0 plays OnEnemyDieFeedbacks, 1 plays
 * OnEnemyHitFeedbacks.
 */
using UnityEngine;
using UnityUtils;

public class OnEnemyHitFeedbackCaller : MonoBehaviour
{
    public void CallInstance(int index)
    {
        // Any other index matches no case and plays nothing.
        switch (index)
        {
            case 0:
                OnEnemyDieFeedbacks.Instance.PlayFeedbacks();
                break;
            case 1:
                OnEnemyHitFeedbacks.Instance.PlayFeedbacks();
                break;
        }
    }
}

/*
 * Holds one MMFeedbacks set from the Inspector and plays it through the global singleton instance.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using UnityUtils;

public class OnEnemyDieFeedbacks : Singleton<OnEnemyDieFeedbacks>
{
    [SerializeField] private MMFeedbacks feedbacks;

    public void PlayFeedbacks()
    {
        feedbacks.PlayFeedbacks();
    }
}

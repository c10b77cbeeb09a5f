/*
 * Holds one MMFeedbacks set from the Inspector and plays it through the singleton instance, for
 * any caller.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using UnityUtils;

public class OnPlayerHitFeedbacks : Singleton<OnPlayerHitFeedbacks>
{
    [SerializeField] private MMFeedbacks feedbacks;

    public void PlayFeedbacks()
    {
        feedbacks.PlayFeedbacks();
    }
}

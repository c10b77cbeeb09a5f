/*
 * Turns an integer index into a singleton feedback call: 0 plays OnPlayerDieFeedback, 1 plays
 * OnPlayerHitFeedbacks.
 */
using UnityEngine;
using UnityUtils;

public class PlayerOnDamageTakenCaller : MonoBehaviour
{
    public void CallInstance(int index)
    {
        // Any other index matches no case and plays nothing.
        switch (index)
        {
            case 0:
                OnPlayerDieFeedback.Instance.PlayFeedbacks();
                break;
            case 1:
                OnPlayerHitFeedbacks.Instance.PlayFeedbacks();
                break;
        }
    }
}

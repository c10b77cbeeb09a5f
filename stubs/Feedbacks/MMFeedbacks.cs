// Stand-in for MoreMountains' MMFeedbacks: playing writes whose feedbacks played instead of shaking the screen.
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : MonoBehaviour
    {
        public void PlayFeedbacks() => Debug.Log($"{name} feedbacks played");
    }
}

using Cysharp.Threading.Tasks;
using DamageSystem;
using Player;
using UnityEngine;

namespace Enemies
{
    public interface IEnemy : IDamageable
    {
        bool IsAlive { get; }
        MaskAsset Mask { get; }
        Vector3 DamageNumberPosition { get; }
        Vector3 VFXPosition { get; }
        UniTask ExecuteAction();
        void Highlight(bool highlight);
        void Heal(float healAmount, bool isCritical = false);
    }
}

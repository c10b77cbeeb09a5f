using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Enemies
{
    public interface IEnemyFormation
    {
        Transform Transform { get; }
        void DestroyFormation();
        UniTask ExecuteActions();
    }
}

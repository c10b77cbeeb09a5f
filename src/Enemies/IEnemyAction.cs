using Cysharp.Threading.Tasks;

namespace Enemies
{
    public interface IEnemyAction
    {
        string AnimatorTriggerName { get; }
        UniTask Execute(EnemyConfig config);
    }
}

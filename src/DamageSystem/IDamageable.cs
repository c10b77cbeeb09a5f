namespace DamageSystem
{
    public interface IDamageable
    {
        DamageFeedback TakeDamage(DamageData damage);
    }
}

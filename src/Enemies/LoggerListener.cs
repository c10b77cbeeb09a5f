namespace Enemies
{
    using UnityEngine;
    using DamageSystem;

    /// <summary>
    /// Writes debug log lines when an enemy takes damage, including the amount, and when it dies.
    /// Its public methods match DamageData and parameterless UnityEvent signatures.
    /// </summary>
    public class LoggerListener:MonoBehaviour
    {
        public void OnTakeDamage(DamageData dt)
        {
            Debug.Log($"Enemy took damage! Amount: {dt.DamageAmount}");
        }
        public void OnDeath()
        {
            Debug.Log("Enemy died!");
        }
    }
}

/*
 * A debug helper that, on every frame the left Shift key is held down, deals randomized damage to
 * every enemy in the global enemy registry. Holding the key therefore hits all enemies once per
 * frame.
 */
using System.Linq;
using Commons;
using DamageSystem;
using Enemies;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Player
{
    public class DamageAllEnemies : MonoBehaviour
    {
        [SerializeField] private int damageAmount = 20;
        [SerializeField] private int damageVariation = 5;

        void Update()
        {
            if (Keyboard.current.leftShiftKey.isPressed)
            {
                DamageAll();
            }
        }

        public void DamageAll()
        {
            // The loop runs over a snapshot array, so it is unaffected if TakeDamage adds to or
            // removes from the registry.
            foreach (var enemy in Registry<IEnemy>.Instance.All.ToArray())
            {
                // Random.Range with ints excludes the upper bound, hence the +1: with 20 and 5 the
                // damage runs from 15 to 25.
                enemy.TakeDamage(new DamageData(damageAmount + Random.Range(-damageVariation, damageVariation + 1), false));
            }
        }
    }
}

/*
 * Shows a health value on a UI slider as a fraction of the maximum, and as "current/max" text when
 * a label is assigned. Initialize calls SetMax before SetAmount because SetAmount divides by the
 * stored maximum.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DamageSystem
{
    public class HealthBar : MonoBehaviour
    {
        [SerializeField] private Slider healthSlider;
        [SerializeField] private TextMeshProUGUI healthText;

        private float maxHealth;
        private float currentHealth;

        public void Initialize(float maxHealth, float currentHealth)
        {
            SetMax(maxHealth);
            SetAmount(currentHealth);
            Debug.Log($"HealthBar Initialize: {currentHealth}/{maxHealth}");
        }

        public void SetMax(float maxAmount)
        {
            maxHealth = maxAmount;
            // The slider range stays fixed at 0..1 and SetAmount feeds it the ratio, so 30 of 120
            // gives 0.25.
            healthSlider.maxValue = 1;
            if (healthText != null)
            {
                healthText.text = $"{currentHealth}/{maxHealth}";
            }
        }

        public void SetAmount(float amount)
        {
            Debug.Log($"HealthBar SetAmount: {amount}/{maxHealth}");
            currentHealth = amount;
            healthSlider.value = amount / maxHealth;

            if (healthText != null)
            {
                healthText.text = $"{amount}/{maxHealth}";
            }
        }
    }
}

/*
 * Shows one skill's icon, remaining cooldown and selection state in the HUD.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class SkillSlot : MonoBehaviour
    {
        [SerializeField] private Image iconImage;
        [SerializeField] private Image fillImage;
        [SerializeField] private TextMeshProUGUI cooldownTMP;
        [SerializeField] private GameObject indicator;

        public void SetIcon(Sprite icon)
        {
            iconImage.sprite = icon;
        }

        public void SetCooldown(int turnsRemaining, int maxCooldown)
        {
            // A zero or negative count clears the fill and the text. This also keeps the default
            // slot's SetCooldown(0, 0) call away from a 0/0 fill.
            if (turnsRemaining <= 0)
            {
                fillImage.fillAmount = 0;
                cooldownTMP.text = "";
            }
            else
            {
                // The fill is the fraction of the cooldown still left, so 2 of 4 turns gives 0.5.
                fillImage.fillAmount = (float)turnsRemaining / maxCooldown;
                cooldownTMP.text = turnsRemaining.ToString();
            }
        }

        public void SetHighlighted(bool highlighted)
        {
            indicator.SetActive(highlighted);
            iconImage.color = highlighted ? Color.yellow : Color.white;
        }
    }
}

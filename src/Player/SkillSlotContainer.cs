/*
 * Keeps the three HUD skill slots in step with PlayerState. After injection it sets up the default
 * slot once. It then listens for mask changes to swap icons, for turn ends to refresh cooldown
 * fills, and for skill selection to move the highlight. The combined subscription is disposed when
 * the object is destroyed.
 */
using DisposableEvents;
using DisposableEvents.Disposables;
using MainRunners;
using System;
using UnityEngine;
using VContainer;

namespace Player
{
    public class SkillSlotContainer : MonoBehaviour
    {
        private PlayerState playerState;
        [SerializeField] private SkillSlot defaultSkillSlot;
        [SerializeField] private SkillSlot skillSlot;
        [SerializeField] private SkillSlot ultimateSkillSlot;

        private IDisposable subscriptions;

        [Inject]
        private void Construct(IEventHub eventHub, PlayerState playerState, IPlayerInputHandler inputHandler)
        {
            this.playerState = playerState;

            // The default attack has no cooldown, so its slot is cleared. It starts highlighted,
            // matching the initial SelectedSkillIndex of 0.
            defaultSkillSlot.SetCooldown(0, 0);
            defaultSkillSlot.SetHighlighted(true);
            defaultSkillSlot.SetIcon(playerState.Config.DefaultAttackIcon);

            subscriptions = Disposable.CreateBuilder()
                .Add(eventHub.GetSubscriber<OnMaskChangedEvent>().Subscribe(this, (s, e) => s.OnMaskChanged(e.NewMask)))
                .Add(eventHub.GetSubscriber<OnTurnEndedEvent>().Subscribe(this, (s, e) => s.UpdateSkillSlots()))
                .Add(inputHandler.OnSelectedSkillChanged.Subscribe(HighlightSelectedSkill))
                .Build();
        }

        private void OnMaskChanged(MaskAsset newMask)
        {
            if (newMask == null)
            {
                Debug.LogWarning("New mask is null in OnMaskChanged.");
                return;
            }

            skillSlot.SetIcon(newMask.SkillIcon);
            ultimateSkillSlot.SetIcon(newMask.UltimateIcon);

            UpdateSkillSlots();
        }

        private void UpdateSkillSlots()
        {
            // This reads the equipped mask's wrappers directly and so relies on EquippedMask being
            // set. EquipMask assigns it before publishing the mask-change event that first calls
            // this method.
            var skillCd = playerState.EquippedMask.Skill.RemainingCooldownTurns;
            var skillMaxCd = playerState.EquippedMask.Skill.Cooldown;
            var ultimateCd = playerState.EquippedMask.Ultimate.RemainingCooldownTurns;
            var ultimateMaxCd = playerState.EquippedMask.Ultimate.Cooldown;

            skillSlot.SetCooldown(skillCd, skillMaxCd);
            ultimateSkillSlot.SetCooldown(ultimateCd, ultimateMaxCd);
        }

        private void HighlightSelectedSkill(int selectedIndex)
        {
            defaultSkillSlot.SetHighlighted(selectedIndex == 0);
            skillSlot.SetHighlighted(selectedIndex == 1);
            ultimateSkillSlot.SetHighlighted(selectedIndex == 2);
        }

        private void OnDestroy()
        {
            // subscriptions is only assigned in Construct, so this expects injection to have run.
            subscriptions.Dispose();
        }
    }
}

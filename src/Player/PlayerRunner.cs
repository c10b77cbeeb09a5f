/*
 * Turns click events into skill use during the player's turn. Each click is first filtered by
 * whether the currently selected skill targets the player, then routed to UseSkillOnEnemy or
 * UseSkillOnPlayer. Those methods check the turn, the running flag and readiness, then start
 * ActivateSkill without awaiting it. ActivateSkill fires the animation, awaits the skill, ends the
 * player turn and publishes the used slot index.
 */
using System;
using Commons;
using DisposableEvents;
using DisposableEvents.Disposables;
using Enemies;
using HCommons.Monads;
using MainRunners;
using VContainer;

namespace Player
{
    [Preserve]
    public class PlayerRunner : IDisposable
    {
        private readonly PlayerState state;
        private readonly GameManager gameManager;
        private readonly IEventHub eventHub;
        private readonly IDisposable subscriptions;
        /// <summary>
        /// Set from the start of ActivateSkill until its awaited skill finishes. Both Use methods
        /// refuse to start while it is true, so repeated clicks cannot stack activations.
        /// </summary>
        private bool skillRunning;
        
        public PlayerRunner(PlayerState state, IPlayerInputHandler playerInputHandler, GameManager gameManager, IEventHub eventHub)
        {
            this.state = state;
            this.gameManager = gameManager;
            this.eventHub = eventHub;
            UnityEngine.Debug.Log("Init player runner");
            var builder = Disposable.CreateBuilder();
            playerInputHandler.OnClickEnemy.Subscribe(this, (player, enemy) =>
            {
                var activeSkill = player.state.GetCurrentlySelectedSkill();
                // Match reads TargetsPlayer from whichever kind GetCurrentlySelectedSkill
                // returned, a wrapper or a plain skill. A player-targeting skill makes enemy
                // clicks do nothing.
                var skillTargetsPlayer = activeSkill.Match(skillWrapper => skillWrapper.TargetsPlayer, skill => skill.TargetsPlayer);
                if (skillTargetsPlayer)
                {
                    return;
                }
                
                // The slot comes from the state's current selection at click time, not from the
                // click event.
                player.UseSkillOnEnemy(enemy, player.state.SelectedSkillIndex);
            }).AddTo(ref builder);
            playerInputHandler.OnClickPlayer.Subscribe(this, (player, _) =>
            {
                var activeSkill = player.state.GetCurrentlySelectedSkill();
                var skillTargetsPlayer = activeSkill.Match(skillWrapper => skillWrapper.TargetsPlayer, skill => skill.TargetsPlayer);
                // This is the mirror filter: a player click does nothing unless the selected skill
                // targets the player.
                if (!skillTargetsPlayer)
                {
                    return;
                }
                
                player.UseSkillOnPlayer();
            }).AddTo(ref builder);
            subscriptions = builder.Build();
        }

        public void UseSkillOnPlayer()
        {
            if (!gameManager.IsPlayerTurn || skillRunning)
            {
                UnityEngine.Debug.LogWarning("Cannot use skill right now.");
                return;
            }

            UnityEngine.Debug.Log($"Using skill on player");

            var mask = state.EquippedMask;
            var skillIndex = state.SelectedSkillIndex;
            
            switch (skillIndex)
            {
                // Slot 0, the default attack, is never used on the player here, whatever its
                // TargetsPlayer value.
                case 0:
                    UnityEngine.Debug.LogWarning("Default attack cannot target player.");
                    break;
                case 1:
                    var skill = mask.Skill;
                    // The property pattern needs a non-null skill that is both usable and
                    // player-targeting. The else branches then split a failure into wrong target
                    // versus not usable.
                    if (skill is { CanBeUsed: true, TargetsPlayer: true })
                    {
                        // A null enemy is passed because the player is the target; the heal skill
                        // ignores that argument.
                        ActivateSkill(mask.Skill, null, 1).Forget();
                    }
                    else if (!mask.Skill.TargetsPlayer)
                    {
                        UnityEngine.Debug.LogWarning("Selected skill does not target player.");
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Skill is on cooldown.");
                    }
                    break;
                case 2:
                    var ultimate = mask.Ultimate;
                    // Same check as slot 1, but here a non-usable ultimate is reported as already
                    // used.
                    if (ultimate is { CanBeUsed: true, TargetsPlayer: true })
                    {
                        ActivateSkill(mask.Ultimate, null, 2).Forget();
                    }
                    else if (!mask.Ultimate.TargetsPlayer)
                    {
                        UnityEngine.Debug.LogWarning("Selected ultimate does not target player.");
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Ultimate has already been used.");
                    }
                    break;
                default:
                    UnityEngine.Debug.LogWarning($"Invalid skill index: {state.SelectedSkillIndex}");
                    break;
            }
        }

        /// <summary>
        /// Unlike UseSkillOnPlayer, this method takes the slot as a parameter and does no
        /// target-type check itself. The click handler has already dropped player-targeting skills.
        /// </summary>
        public void UseSkillOnEnemy(IEnemy targetEnemy, int skillIndex)
        {
            if (!gameManager.IsPlayerTurn || skillRunning)
            {
                UnityEngine.Debug.LogWarning("Cannot use skill right now.");
                return;
            }

            UnityEngine.Debug.Log($"Using skill {skillIndex}");
            
            var mask = state.EquippedMask;

            switch (skillIndex)
            {
                // The default attack has no readiness check, so it can be used on every player
                // turn.
                case 0:
                    ActivateSkill(state.DefaultAttackSkill, targetEnemy, 0).Forget();
                    break;
                case 1:
                    if (mask.Skill.CanBeUsed)
                    {
                        ActivateSkill(mask.Skill, targetEnemy, 1).Forget();
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Skill is on cooldown.");
                    }
                    break;
                case 2:
                    if (mask.Ultimate.CanBeUsed)
                    {
                        ActivateSkill(mask.Ultimate, targetEnemy, 2).Forget();
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Ultimate has already been used.");
                    }
                    break;
                default:
                    UnityEngine.Debug.LogWarning($"Invalid skill index: {skillIndex}");
                    break;
            }
        }

        /// <summary>
        /// This returns UniTaskVoid and callers call Forget, so the Use methods return at once
        /// while the skill plays out over later frames.
        /// </summary>
        private async Cysharp.Threading.Tasks.UniTaskVoid ActivateSkill(IPlayerSkill skill, IEnemy targetEnemy, int skillIndex)
        {
            skillRunning = true;
            
            // With no PlayerModel in the scene the animation is skipped, but the skill still runs.
            PlayerModel.Instance?.Animator.SetTrigger(skill.AnimationTriggerName);

            await skill.Activate(targetEnemy, state);
            // The turn ends only after the skill's await completes. Only then is the flag cleared
            // and the slot index (0, 1 or 2) published.
            gameManager.EndPlayerTurn();
            skillRunning = false;
            eventHub.GetPublisher<OnSkillUsedEvent>().Publish(new(skillIndex));
        }
        
        public void Dispose()
        {
            // Drops both input subscriptions. A skill already awaiting is not cancelled and still
            // runs to completion.
            subscriptions.Dispose();
        }
    }
}

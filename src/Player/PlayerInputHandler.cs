/*
 * Polls the keyboard and mouse once per VContainer tick and turns the input into events. Number
 * keys 1 to 3 select skill indices 0 to 2. A left click raycasts into the scene and reports a
 * clicked player or enemy. Every tick also reports the collider under the cursor, or null.
 * Subscribers such as PlayerRunner react to these events rather than reading input directly.
 */
using DisposableEvents;
using Enemies;
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;
using VContainer.Unity;

namespace Player
{
    [Preserve]
    public class PlayerInputHandler : IPlayerInputHandler, ITickable
    {
        private readonly DisposableEvent<int> selectedSkillEvent = new();
        private readonly DisposableEvent<IEnemy> clickEnemyEvent = new();
        private readonly DisposableEvent clickPlayerEvent = new();
        private readonly DisposableEvent<Collider> onHoverEvent = new();
        
        public IEventSubscriber<int> OnSelectedSkillChanged => selectedSkillEvent;
        public IEventSubscriber<IEnemy> OnClickEnemy => clickEnemyEvent;
        public IEventSubscriber<Void> OnClickPlayer => clickPlayerEvent;
        public IEventSubscriber<Collider> OnHover => onHoverEvent;
        
        public void Tick()
        {
            // The else-if chain publishes at most one selection per frame. If several number keys
            // go down together, the lowest one wins.
            if (Keyboard.current.digit1Key.wasPressedThisFrame)
            {
                selectedSkillEvent.Publish(0);
            }
            else if (Keyboard.current.digit2Key.wasPressedThisFrame)
            {
                selectedSkillEvent.Publish(1);
            }
            else if (Keyboard.current.digit3Key.wasPressedThisFrame)
            {
                selectedSkillEvent.Publish(2);
            }

            // The click is handled before hover, so on a click frame subscribers receive the click
            // event first.
            if (Mouse.current.leftButton.wasPressedThisFrame)
            {
                OnMouseClick();
            }
            
            OnMouseHover();
        }

        private void OnMouseClick()
        {
            // The error is logged on every click while no main camera exists, and OnMouseHover
            // logs its own error every tick.
            if (Camera.main == null)
            {
                Debug.LogError("Camera.main is null. Cannot process mouse click.");
                return;
            }
            
            var ray = Camera.main.ScreenPointToRay(Mouse.current.position.ReadValue());

            // Only the nearest hit is examined, so any other collider in front of the player or an
            // enemy blocks the click.
            if (Physics.Raycast(ray, out var hit))
            {
                // The player check comes first, so a collider carrying both receivers counts as a
                // player click.
                if (hit.collider.TryGetComponent(out PlayerHoverReceiver playerModel))
                {
                    Debug.Log("Clicked on player");
                    clickPlayerEvent.Publish();
                }
                else if (hit.collider.TryGetComponent(out EnemyClickReceiver enemyClickReceiver))
                {
                    var enemyContainer = enemyClickReceiver.EnemyContainer;
                    // A receiver with no enemy container is skipped, and the click publishes
                    // nothing.
                    if (enemyContainer != null)
                    {
                        Debug.Log($"Clicked on enemy: {enemyContainer}", enemyClickReceiver);
                        clickEnemyEvent.Publish(enemyContainer);
                    }
                }
            }
        }
        
        private void OnMouseHover()
        {
            if (Camera.main == null)
            {
                Debug.LogError("Camera.main is null. Cannot process mouse hover.");
                return;
            }
            
            var ray = Camera.main.ScreenPointToRay(Mouse.current.position.ReadValue());

            // Hover is published on every tick, not only when it changes, so subscribers get
            // repeats. A null payload means the ray hit nothing.
            if (Physics.Raycast(ray, out var hit))
            {
                onHoverEvent.Publish(hit.collider);
                return;
            }
            
            onHoverEvent.Publish(null);
        }
    }
}

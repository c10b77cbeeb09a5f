using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Enemies;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Does the engine's part: builds the scene when it loads, runs the frames and turns commands
    /// into key presses, pointer moves and clicks.
    /// </summary>
    public class GameHost
    {
        public const float FrameSeconds = 1f / 60f;

        public const string Usage = "Commands: 1, 2, 3 (select a skill), click enemy N, click player, hover enemy N, " +
                                    "hover player, hover none, shift, wait S, look, quit";

        private readonly bool paced;
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double nextFrame;

        static GameHost()
        {
            SceneManager.sceneLoaded += (scene, _) =>
            {
                if (scene.name == GameScene.Name)
                {
                    GameScene.Build();
                }
            };
        }

        public GameHost(bool paced)
        {
            this.paced = paced;
        }

        /// <summary>
        /// Loads the scene at the end of one frame; the next runs its Start messages.
        /// </summary>
        public void Start()
        {
            SceneManager.LoadScene(GameScene.Name);
            Frame();
            Frame();
        }

        /// <summary>
        /// Runs one frame of game time; paced, no sooner than real time allows.
        /// </summary>
        public void Frame()
        {
            if (paced)
            {
                nextFrame += FrameSeconds;
                var ahead = nextFrame - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }

            Engine.RunFrame(FrameSeconds);
        }

        /// <summary>
        /// Applies one command; false for quit.
        /// </summary>
        public bool Execute(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "1":
                    Press(Keyboard.current.digit1Key);
                    break;
                case "2":
                    Press(Keyboard.current.digit2Key);
                    break;
                case "3":
                    Press(Keyboard.current.digit3Key);
                    break;
                case "shift":
                    Press(Keyboard.current.leftShiftKey);
                    break;
                case "click":
                    if (Point(words))
                    {
                        Press(Mouse.current.leftButton);
                    }

                    break;
                case "hover":
                    Point(words);
                    break;
                case "wait" when words.Length == 2 &&
                                 float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    for (var frames = Math.Round(seconds / FrameSeconds); frames > 0; frames--)
                    {
                        Frame();
                    }

                    break;
                case "look":
                    Look();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(Usage);
                    break;
            }

            return true;
        }

        private void Press(ButtonControl button)
        {
            button.Press();
            Frame();
            button.Release();
        }

        /// <summary>
        /// Moves the pointer onto the collider of the player or of the Nth living enemy from the
        /// left, or onto empty screen for none.
        /// </summary>
        private static bool Point(string[] words)
        {
            var target = words.Skip(1).FirstOrDefault() switch
            {
                "player" when words.Length == 2 => Object.FindObjectsOfType<PlayerHoverReceiver>()
                    .Select(r => r.GetComponent<BoxCollider>()).FirstOrDefault(),
                "enemy" when words.Length == 3 && int.TryParse(words[2], out var n) && n > 0 => Object
                    .FindObjectsOfType<EnemyClickReceiver>().Where(r => r.EnemyContainer != null && r.EnemyContainer.IsAlive)
                    .OrderBy(r => r.transform.position.x).Select(r => r.GetComponent<BoxCollider>()).ElementAtOrDefault(n - 1),
                _ => null
            };
            if (target == null && (words.Length != 2 || words[1] != "none"))
            {
                Console.WriteLine($"Nothing to point at: {string.Join(' ', words.Skip(1))}");
                return false;
            }

            var screen = target == null ? Vector3.zero : Camera.main.WorldToScreenPoint(target.transform.position + target.center);
            Mouse.current.WarpCursorPosition(new Vector2(screen.x, screen.y));
            return true;
        }

        /// <summary>
        /// Prints what the screen shows: the UI's texts, sliders, images and skill-slot indicators,
        /// each model's outline and last animator trigger, and the mask on the player's head.
        /// </summary>
        private static void Look()
        {
            foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
            {
                Console.WriteLine($"text {PathOf(text.transform)}: \"{text.text}\"");
            }

            foreach (var slider in Object.FindObjectsOfType<Slider>())
            {
                Console.WriteLine($"slider {PathOf(slider.transform)}: {slider.value:0.00} of {slider.maxValue:0.00}");
            }

            foreach (var image in Object.FindObjectsOfType<Image>())
            {
                Console.WriteLine($"image {PathOf(image.transform)}: sprite {(image.sprite == null ? "none" : image.sprite.name)}, " +
                                  $"fill {image.fillAmount:0.00}, colour {image.color}");
            }

            foreach (var indicator in Object.FindObjectsOfType<SkillSlot>()
                         .SelectMany(s => s.gameObject.GetComponentsInChildren<Transform>(true)).Where(t => t.name == GameScene.Indicator))
            {
                Console.WriteLine($"indicator {PathOf(indicator)}: {(indicator.gameObject.activeSelf ? "on" : "off")}");
            }

            var block = new MaterialPropertyBlock();
            foreach (var outline in Object.FindObjectsOfType<OutlineShaderDriver>())
            {
                outline.GetComponent<SkinnedMeshRenderer>().GetPropertyBlock(block, 1);
                Console.WriteLine($"model {PathOf(outline.transform)}: outline {block.GetFloat(Shader.PropertyToID(GameScene.OutlineProperty)):0.00}, " +
                                  $"trigger {outline.GetComponent<Animator>().lastTrigger ?? "none"}");
            }

            var head = Object.FindObjectsOfType<MaskSwapperPlayer>().FirstOrDefault();
            if (head != null)
            {
                var masks = head.gameObject.GetComponentsInChildren<Transform>().Where(t => t != head.transform).Select(t => t.name);
                Console.WriteLine($"mask on head {PathOf(head.transform)}: {string.Join(", ", masks.DefaultIfEmpty("none"))}");
            }
        }

        private static string PathOf(Transform transform) =>
            transform.parent == null ? transform.name : $"{PathOf(transform.parent)}/{transform.name}";
    }
}

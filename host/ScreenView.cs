/*
 * Turns the current scene into a text report for the console host. Render walks every active root
 * object and prints only the branches that hold a button, a touch handler, a text or a building.
 * It then adds a line on the player and the buildings, followed by the Status line. Buildings are
 * cut from the tree walk and listed by AppendWorld instead. WhyNotTouchable answers a separate
 * question for one object. It checks, in order, the object's activity, the event system, the
 * canvas groups above it and what lies over its position, and returns the first reason found.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the screen shows, as text: the active objects with their texts, the buttons, the music and the purse.
    /// </summary>
    public static class ScreenView
    {
        public static string Render()
        {
            var text = new StringBuilder();
            // The header is the active scene's name between "==" marks.
            text.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
            foreach (var root in Roots())
            {
                Append(text, root.transform, 0);
            }
            AppendWorld(text);
            text.Append(Status());
            return text.ToString();
        }

        /// <summary>One line: coins, diamonds, the music playing, and the time scale when the game is paused.</summary>
        public static string Status()
        {
            var text = new StringBuilder();
            var player = PlayerInfo.Instance;
            text.AppendFormat("coins {0:N0}  diamonds {1:N0}", player.myData.coin, player.myData.crystal);
            var music = PlayingMusic();
            text.Append("  music ").Append(music.Count > 0 ? string.Join(", ", music) : "off");
            // The time scale appears only when it differs from 1, for example "time x0" while
            // paused.
            if (Time.timeScale != 1f)
            {
                text.Append("  time x").Append(Time.timeScale);
            }
            return text.ToString();
        }

        public static List<string> PlayingMusic()
        {
            // Looping, playing sources with a clip count as music; a clip played by two sources is
            // listed once because of Distinct.
            return EngineLoop.SceneObjects()
                .Where(go => go != null)
                .SelectMany(go => go.GetComponents<AudioSource>())
                .Where(source => source.loop && source.isPlaying && source.clip != null)
                .Select(source => source.clip.name)
                .Distinct()
                .ToList();
        }

        static IEnumerable<GameObject> Roots()
        {
            // Only top-level objects that are switched on themselves; their children are reached
            // through Append.
            return EngineLoop.SceneObjects().Where(go => go != null && go.transform.parent == null && go.activeSelf);
        }

        static bool Interesting(Transform t)
        {
            // A Building counts as interesting so that its ancestors get printed, but Append stops
            // at the Building itself.
            return Touchable(t) || OwnText(t) != null || t.GetComponent<Building>() != null;
        }

        /// <summary>A button, or an object with touch handlers.</summary>
        static bool Touchable(Transform t)
        {
            // GetComponent with an interface type finds any component implementing
            // IPointerDownHandler.
            return t.GetComponent<Button>() != null || t.GetComponent<IPointerDownHandler>() != null;
        }

        static string OwnText(Transform t)
        {
            // A legacy Text wins over a TMP_Text on the same object; an empty text counts as no
            // text.
            var label = t.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                return label.text;
            }
            var pro = t.GetComponent<TMP_Text>();
            if (pro != null && !string.IsNullOrEmpty(pro.text))
            {
                return pro.text;
            }
            return null;
        }

        static bool HasInteresting(Transform t)
        {
            // Checking activeSelf is enough because the walk starts at active roots and never goes
            // below an inactive object.
            if (!t.gameObject.activeSelf)
            {
                return false;
            }
            if (Interesting(t))
            {
                return true;
            }
            // Depth-first, returning at the first interesting descendant found.
            for (int i = 0; i < t.childCount; i++)
            {
                if (HasInteresting(t.GetChild(i)))
                {
                    return true;
                }
            }
            return false;
        }

        static void Append(StringBuilder text, Transform t, int depth)
        {
            // A branch with nothing interesting prints no line at all, such as a plain background
            // image.
            if (!HasInteresting(t) || t.GetComponent<Building>() != null)
            {
                return;
            }
            // Two spaces per depth level.
            text.Append(' ', depth * 2);
            string name = t.name.Replace("(Clone)", string.Empty);
            // Touchable names go in brackets and lose "(Clone)". For example, a Button
            // "PlayButton(Clone)" with its own text "Start\nGame" prints as "[PlayButton]: Start /
            // Game".
            text.Append(Touchable(t) ? "[" + name + "]" : name);
            string own = OwnText(t);
            if (own != null)
            {
                text.Append(": ").Append(own.Replace("\n", " / "));
            }
            text.AppendLine();
            for (int i = 0; i < t.childCount; i++)
            {
                Append(text, t.GetChild(i), depth + 1);
            }
        }

        static void AppendWorld(StringBuilder text)
        {
            // Without a player, as in the menus, the world part is left out entirely.
            if (PlayerController.Instance == null)
            {
                return;
            }
            var player = PlayerController.Instance.transform.position;
            text.AppendFormat("player at x {0:0.0} y {1:0.0}", player.x, player.y);
            if (GameManager.Instance != null)
            {
                text.AppendFormat("  combo {0}  score {1:N0}", GameManager.Instance.combo, GameManager.Instance.SCORE);
            }
            text.AppendLine();
            if (BuildingManager.Instance == null)
            {
                return;
            }
            foreach (var building in BuildingManager.Instance.spawnBuildingList.Where(b => b != null))
            {
                // The lowest floor is taken as the first non-null entry of floorList; the printed
                // count still includes null entries.
                var floor = building.floorList.FirstOrDefault(f => f != null);
                text.AppendFormat("building {0} at y {1:0.0}: {2} floors", building.name.Replace("(Clone)", string.Empty),
                    (floor != null ? floor.gameObject : building.gameObject).transform.position.y, building.floorList.Count);
                if (floor != null)
                {
                    text.AppendFormat(", lowest floor HP {0:N0}/{1:N0}", floor.nowHp, floor.maxHp);
                }
                text.AppendLine();
            }
        }

        /// <summary>
        /// Why a touch on the object would not reach it, or null when it would: the object is hidden, input is
        /// switched off, a canvas group blocks it, or a touch-catching image lies over it.
        /// </summary>
        public static string WhyNotTouchable(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return go.name + " is not on screen";
            }
            var events = EventSystem.current;
            // With no current EventSystem, touches count as closed only when some scene object
            // carries an EventSystem. Otherwise the current one must be enabled.
            if (events == null ? EngineLoop.SceneObjects().Any(g => g.GetComponent<EventSystem>() != null) : !events.enabled)
            {
                return "the screen does not take touches now";
            }
            // Groups walks from the object upward, so the nearest canvas group is checked first.
            foreach (var group in Groups(go))
            {
                if (!group.blocksRaycasts || !group.interactable)
                {
                    return go.name + " does not take touches now";
                }
            }
            GameObject top = TopTarget(Center(go.transform));
            // The object itself, its own descendants and its ancestors never count as covering it.
            if (top != null && top != go && !IsChildOf(top.transform, go.transform) && !IsChildOf(go.transform, top.transform))
            {
                return go.name + " is covered by " + top.name;
            }
            return null;
        }

        static IEnumerable<CanvasGroup> Groups(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null)
                {
                    yield return group;
                }
            }
        }

        static bool IsChildOf(Transform child, Transform parent)
        {
            for (Transform t = child; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        static Vector2 Center(Transform t)
        {
            // The transform's world position stands for the point touched.
            return t.position;
        }

        /// <summary>The touch-catching image drawn last (on top) that covers the point, as Unity's raycaster finds it.</summary>
        static GameObject TopTarget(Vector2 point)
        {
            GameObject top = null;
            // Starting at int.MinValue lets the first hit win regardless of its order.
            int topOrder = int.MinValue;
            foreach (var root in Roots())
            {
                // One sorting order per root, taken from the first Canvas found under it, or 0
                // without one.
                var canvas = root.GetComponentInChildren<Canvas>();
                int order = canvas != null ? canvas.sortingOrder : 0;
                foreach (var graphic in root.GetComponentsInChildren<Graphic>())
                {
                    if (!graphic.raycastTarget || !Covers(graphic.rectTransform, point) || !TakesTouches(graphic.gameObject))
                    {
                        continue;
                    }
                    // Using >= lets a later graphic with an equal order replace an earlier one, so
                    // within one root the last one in GetComponentsInChildren order wins.
                    if (order >= topOrder)
                    {
                        top = graphic.gameObject;
                        topOrder = order;
                    }
                }
            }
            return top;
        }

        static bool TakesTouches(GameObject go)
        {
            // Only blocksRaycasts matters here; a non-interactable group still lets its graphic
            // cover others.
            return Groups(go).All(group => group.blocksRaycasts);
        }

        static bool Covers(RectTransform rect, Vector2 point)
        {
            // The rect is treated as centered on its position, with sizeDelta scaled by
            // lossyScale. At scale 1, a 260 by 220 rect covers points within 130 and 110 of that
            // position.
            Vector3 center = rect.position;
            Vector3 scale = rect.lossyScale;
            float halfWidth = rect.sizeDelta.x * Mathf.Abs(scale.x) / 2f;
            float halfHeight = rect.sizeDelta.y * Mathf.Abs(scale.y) / 2f;
            return Mathf.Abs(point.x - center.x) <= halfWidth && Mathf.Abs(point.y - center.y) <= halfHeight;
        }
    }
}

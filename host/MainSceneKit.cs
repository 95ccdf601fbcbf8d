using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Unity's grid layout for the slot lists of the main menu: places the active children in rows of cells,
    /// left to right and top to bottom, the first row at the grid's own height. Scripts put copies into the
    /// grids and move them; the layout puts them back in their cells once a frame.
    /// </summary>
    public class SlotGrid : MonoBehaviour
    {
        public int columns = 4;
        public Vector2 cellSize = new Vector2(300f, 200f);

        void LateUpdate()
        {
            float left = -(columns - 1) * cellSize.x / 2f;
            int index = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                var childRect = child as RectTransform;
                var position = new Vector3(left + (index % columns) * cellSize.x, -(index / columns) * cellSize.y, 0f);
                if (childRect != null)
                {
                    childRect.anchoredPosition3D = position;
                }
                else
                {
                    child.localPosition = position;
                }
                index++;
            }
        }
    }

    /// <summary>Builder helpers of the main menu scene.</summary>
    public static partial class MainScene
    {
        const float Width = HostGame.Width;
        const float Height = HostGame.Height;

        /// <summary>A button wired in the inspector to target.method().</summary>
        static Button Btn(string name, Transform parent, float x, float y, Object target, string method, bool active = true)
        {
            return Kit.Button(name, parent, target, method, x, y, active);
        }

        /// <summary>Adds an inspector call with a fixed argument (int, bool, ...) to the event.</summary>
        static void On(UnityEventBase ev, Object target, string method, object argument)
        {
            ev.AddPersistentListener(target, method, argument);
        }

        static void On(UnityEventBase ev, Object target, string method)
        {
            ev.AddPersistentListener(target, method);
        }

        /// <summary>A popup root: inactive, full screen, a dim background that takes the touches, and a panel.</summary>
        static RectTransform Popup(string name, Transform parent, out RectTransform panel, float panelWidth = 1000f, float panelHeight = 1400f,
            float panelY = 0f)
        {
            var root = Kit.Ui(name, parent, 0f, 0f, Width, Height, false);
            Kit.Blocker(name + "Dim", root);
            panel = Kit.Image(name + "Panel", root, 0f, panelY, panelWidth, panelHeight).rectTransform;
            return root;
        }

        /// <summary>A text at the given place (not a touch target).</summary>
        static Text Label(string name, Transform parent, string text, float x = 0f, float y = 0f, bool active = true)
        {
            return Kit.Text(name, parent, text, x, y, active);
        }

        static SlotGrid Grid(string name, Transform parent, float y, int columns, float cellWidth, float cellHeight)
        {
            var rect = Kit.Ui(name, parent, 0f, y, columns * cellWidth, cellHeight);
            var grid = rect.gameObject.AddComponent<SlotGrid>();
            grid.columns = columns;
            grid.cellSize = new Vector2(cellWidth, cellHeight);
            return grid;
        }
    }
}

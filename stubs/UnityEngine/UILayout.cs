// Stand-in for the Unity engine (UnityEngine.UI): scrolling, layout groups and the canvas scaler; the grid places its children once a frame, as the canvas is rebuilt, from the frame it is enabled in.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public RectTransform viewport;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        private Vector2 prevPosition;
        private Vector2 prevSize;

        // How far the content reaches past the view.
        private Vector2 Hidden
        {
            get
            {
                RectTransform view = viewport != null ? viewport : transform as RectTransform;
                return content.rect.size - view.rect.size;
            }
        }

        public Vector2 normalizedPosition
        {
            get
            {
                Vector2 hidden = Hidden;
                float x = hidden.x > 0 ? -content.anchoredPosition.x / hidden.x : 0f;
                float y = hidden.y > 0 ? 1f - content.anchoredPosition.y / hidden.y : 0f;
                return new Vector2(x, y);
            }
        }

        // As in Unity, a move of the content (by code, a tween or a drag) raises onValueChanged at the end of the
        // frame; content moved past its bounds is pulled back within them, raising it again the next frame.
        private void LateUpdate()
        {
            if (content == null)
            {
                return;
            }
            Vector2 position = content.anchoredPosition;
            Vector2 size = content.rect.size;
            if (position != prevPosition || size != prevSize)
            {
                prevPosition = position;
                prevSize = size;
                onValueChanged.Invoke(normalizedPosition);
            }
            Vector2 hidden = Hidden;
            content.anchoredPosition = new Vector2(Mathf.Clamp(position.x, -Mathf.Max(0f, hidden.x), 0f), Mathf.Clamp(position.y, 0f, Mathf.Max(0f, hidden.y)));
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; } = Vector2.zero;
        public Constraint constraint { get; set; } = Constraint.Flexible;
        public int constraintCount { get; set; } = 2;

        private void OnEnable()
        {
            EngineHost.Tick += Layout;
        }

        private void OnDisable()
        {
            EngineHost.Tick -= Layout;
        }

        // Places the active children row by row from the top left corner, each cell sized cellSize.
        private void Layout(float deltaTime, float unscaledDeltaTime)
        {
            var parent = transform as RectTransform;
            var cells = new System.Collections.Generic.List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    cells.Add(child as RectTransform);
                }
            }
            int columns;
            if (constraint == Constraint.FixedColumnCount)
            {
                columns = constraintCount;
            }
            else if (constraint == Constraint.FixedRowCount)
            {
                columns = Mathf.CeilToInt(cells.Count / (float)constraintCount);
            }
            else
            {
                columns = Mathf.FloorToInt((parent.rect.width + spacing.x + 0.001f) / (cellSize.x + spacing.x));
            }
            columns = Mathf.Max(1, columns);

            // A ContentSizeFitter beside the grid sizes its rect to the rows, as Unity's does.
            int rows = (cells.Count + columns - 1) / columns;
            foreach (ContentSizeFitter fitter in GetComponents<ContentSizeFitter>())
            {
                if (fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize)
                {
                    parent.sizeDelta = new Vector2(parent.sizeDelta.x, Mathf.Max(0f, rows * (cellSize.y + spacing.y) - spacing.y));
                }
            }

            // Positions are local to the parent's pivot, starting at its top left corner.
            Rect area = parent.rect;
            for (int i = 0; i < cells.Count; i++)
            {
                int column = i % columns;
                int row = i / columns;
                RectTransform cell = cells[i];
                cell.anchorMin = new Vector2(0f, 1f);
                cell.anchorMax = new Vector2(0f, 1f);
                cell.sizeDelta = cellSize;
                cell.anchoredPosition = new Vector2(
                    area.xMin + column * (cellSize.x + spacing.x) + cellSize.x * cell.pivot.x,
                    area.yMax - row * (cellSize.y + spacing.y) - cellSize.y * (1f - cell.pivot.y));
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        public FitMode verticalFit { get; set; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }
}

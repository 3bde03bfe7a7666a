using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VELDAVEL.PhotoEditor
{
    /// <summary>
    /// The layer over the two pictures where the player marks the differences of a new level: a
    /// tap marks a difference at that point on both pictures, and a tap on a mark removes it.
    /// Points are measured from the picture's centre, as the game's answers are. Taps count only
    /// while the component is enabled.
    /// </summary>
    public class AnswerBuild : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// A tap this close to a mark removes it, the distance a tap matches an answer in a game.
        /// </summary>
        public const float MARK_RADIUS = 80;

        [SerializeField]
        private RectTransform upMarkLayer;
        [SerializeField]
        private RectTransform downMarkLayer;
        [SerializeField]
        private Image markPrefab;

        public List<Vector2> answers = new List<Vector2>();

        private List<Image[]> marks = new List<Image[]>();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 point;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, null, out point);
            // From the pivot to the centre, as PictureArea measures a click.
            Vector2 pivotCoordinate = rectTransform.pivot - Vector2.one / 2;
            Vector2 size = rectTransform.rect.size;
            point += new Vector2(pivotCoordinate.x * size.x, pivotCoordinate.y * size.y);

            int index = answers.FindIndex(answer => Vector2.Distance(answer, point) < MARK_RADIUS);
            if (index >= 0)
            {
                RemoveAnswer(index);
            }
            else
            {
                AddAnswer(point);
            }
        }

        private void AddAnswer(Vector2 point)
        {
            answers.Add(point);
            marks.Add(new Image[] { AddMark(upMarkLayer, point), AddMark(downMarkLayer, point) });
            GameEvents.AnswerBuildEvent.Invoke(point);
        }

        private void RemoveAnswer(int index)
        {
            foreach (var mark in marks[index])
            {
                Destroy(mark.gameObject);
            }
            marks.RemoveAt(index);
            answers.RemoveAt(index);
            GameEvents.AnswerRemoveEvent.Invoke(index);
        }

        private Image AddMark(RectTransform layer, Vector2 point)
        {
            Image mark = Instantiate(markPrefab, layer);
            mark.rectTransform.anchoredPosition = point;
            return mark;
        }
    }
}

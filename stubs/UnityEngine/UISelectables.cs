// Stand-in for the Unity engine (UnityEngine.UI): controls (Button, InputField) whose events the host raises by clicks and typed text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        private Image targetImage;
        public Image image
        {
            get
            {
                if (targetImage == null)
                {
                    targetImage = GetComponent<Image>();
                }
                return targetImage;
            }
            set => targetImage = value;
        }

        // A click reaches a control only while its object is active, the component enabled and the control interactable.
        protected bool IsClickable()
        {
            return isActiveAndEnabled && interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// eventData is ignored, so a click with any pointer button counts, unlike Unity, whose
        /// Button reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable())
            {
                onClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        private string current = "";
        public string text
        {
            get => current;
            set
            {
                string v = value ?? "";
                if (current != v)
                {
                    current = v;
                    onValueChanged.Invoke(current);
                }
            }
        }
    }
}

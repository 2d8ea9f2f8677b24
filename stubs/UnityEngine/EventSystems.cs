/*
 * Stand-in for UnityEngine.EventSystems: the current EventSystem and its selection (a new
 * selection gets OnSelect), the StandaloneInputModule (its cancel button name; the stick moves
 * the selection along explicit navigation, Submit clicks the selected Button) and ExecuteEvents.
 */
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        private GameObject m_CurrentSelected;

        // The active one.
        public static EventSystem current
        {
            get { return (EventSystem)FindObjectOfType(typeof(EventSystem)); }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (ReferenceEquals(selected, m_CurrentSelected))
            {
                return;
            }
            m_CurrentSelected = selected;
            if (selected != null)
            {
                ExecuteEvents.Execute<ISelectHandler>(selected, new BaseEventData(), (handler, eventData) => handler.OnSelect(eventData));
            }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
        [SerializeField] private string m_CancelButton = "Cancel";
        [SerializeField] private string m_SubmitButton = "Submit";

        public string cancelButton
        {
            get { return m_CancelButton; }
            set { m_CancelButton = value; }
        }

        // Once a frame: an axis pushed past 0.5 from rest selects the explicit navigation target
        // in its direction; Submit clicks the selected Button.
        private void Update()
        {
            EventSystem eventSystem = GetComponent<EventSystem>();
            float x = Input.GetAxisRaw("Horizontal");
            float y = Input.GetAxisRaw("Vertical");
            bool horizontal = Pushed("Horizontal");
            bool vertical = Pushed("Vertical");
            GameObject selected = eventSystem.currentSelectedGameObject;
            Selectable selectable = selected != null ? selected.GetComponent<Selectable>() : null;
            if (selectable != null && (horizontal || vertical) && selectable.navigation.mode == Navigation.Mode.Explicit)
            {
                Navigation navigation = selectable.navigation;
                Selectable target = horizontal && (!vertical || Math.Abs(x) > Math.Abs(y))
                    ? (x > 0 ? navigation.selectOnRight : navigation.selectOnLeft)
                    : (y > 0 ? navigation.selectOnUp : navigation.selectOnDown);
                if (target != null && target.isActiveAndEnabled)
                {
                    eventSystem.SetSelectedGameObject(target.gameObject);
                }
            }
            selected = eventSystem.currentSelectedGameObject;
            Button button = selected != null ? selected.GetComponent<Button>() : null;
            if (Input.GetButtonDown(m_SubmitButton) && button != null && button.interactable && button.isActiveAndEnabled)
            {
                button.onClick.Invoke();
            }
        }

        // The axis is past 0.5 and was within 0.5 the frame before.
        private static bool Pushed(string axisName)
        {
            Input.s_Previous.TryGetValue(axisName, out float last);
            return Math.Abs(Input.GetAxisRaw(axisName)) > 0.5f && Math.Abs(last) <= 0.5f;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls functor on each of the object's components that implement T; a behaviour only
        // when it is active and enabled.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component component in target.m_Components.ToArray())
            {
                if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                {
                    functor(handler, eventData);
                    handled = true;
                }
            }
            return handled;
        }
    }
}

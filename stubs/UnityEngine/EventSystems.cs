/*
 * Stand-in for UnityEngine.EventSystems: the current EventSystem and its selection (a new
 * selection gets OnSelect), the StandaloneInputModule's cancel button name and ExecuteEvents.
 */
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

        public string cancelButton
        {
            get { return m_CancelButton; }
            set { m_CancelButton = value; }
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

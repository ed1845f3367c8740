// Engine stand-in: UnityEngine.EventSystems (handlers and pointer data the UI uses).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer click handler).
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

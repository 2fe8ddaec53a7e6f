// Stands in for Unity's EventTrigger with a pointer-down entry, as the editor wires it on an element.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class PointerDownTrigger : MonoBehaviour
	{
		public UnityEvent onPointerDown = new UnityEvent();

		void OnMouseDown() { onPointerDown.Invoke(); }
	}
}

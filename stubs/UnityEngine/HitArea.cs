// Stands in for the hit area that a UI element's collider gives OnMouseDown: the bounds of its rect; draws nothing.
namespace UnityEngine
{
	public class HitArea : Renderer
	{
		public override Bounds bounds { get { return new Bounds(transform.position, ((RectTransform)transform).sizeDelta); } }
	}
}

// Stand-in for UnityEngine's CanvasGroup (not Unity's code): a data holder for a UI panel's alpha and input flags.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

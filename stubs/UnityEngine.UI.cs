// Stand-in for Unity's UI package (UnityEngine.UI): a text and an image that write their changes
// to the console instead of drawing them.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		string shown;

		public string text
		{
			get => shown;
			set
			{
				if (shown != value) Engine.Show(gameObject.name + ": " + value);
				shown = value;
			}
		}
	}

	public class Image : MonoBehaviour
	{
		public new bool enabled
		{
			get => base.enabled;
			set
			{
				if (base.enabled != value) Engine.Show(gameObject.name + (value ? " on" : " off"));
				base.enabled = value;
			}
		}
	}
}

/*
 * Subclasses the Xamarin.Forms Editor without adding any members or behavior.
 */
using Xamarin.Forms;

namespace Chogadia.Controls
{
	public class ExtendedEditorControl : Editor
	{
		public ExtendedEditorControl()
		{
		}
	}
}

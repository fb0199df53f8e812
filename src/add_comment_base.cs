using Android.Graphics;

namespace Aldeza
{
	/// <summary>
	/// Row model for the drawer list. This activity only sets txt.
	/// </summary>
	public class add_comment_base {
		public string txt { get; set; }
		public string name { get; set; }
		public string date { get; set; }
		public string plink { get; set; }
		public Bitmap bit { get; set; }
	}
}

// Stand-in for Android.Views, Android.Widget and Android.Graphics of Mono.Android: views made
// from the app's layout files, lists that ask their adapter for rows, toasts and bitmaps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public interface IMenuItem
	{
		int ItemId { get; }
	}

	sealed class MenuItem : IMenuItem
	{
		public int ItemId { get; set; }
	}

	public class View : Java.Lang.Object
	{
		public int Id { get; internal set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; } = true;
		public bool Focusable { get; set; } = true;
		public event EventHandler Click;

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public T FindViewById<T>(int id) where T : View => (T)Find(id);

		View Find(int id) => Id == id ? this : Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

		internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

		/// <summary>What the screen shows inside this view.</summary>
		internal virtual IEnumerable<View> Shown => Children;

		internal virtual string Describe() => Enabled ? "" : " (disabled)";
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Kids = new List<View>();

		internal override IEnumerable<View> Children => Kids;
	}

	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Func<View>> kinds = new Dictionary<string, Func<View>>
		{
			["LinearLayout"] = () => new LinearLayout(),
			["FrameLayout"] = () => new FrameLayout(),
			["TextView"] = () => new TextView(),
			["Button"] = () => new Button(),
			["EditText"] = () => new EditText(),
			["ImageView"] = () => new ImageView(),
			["ListView"] = () => new ListView(),
			["android.support.v7.widget.Toolbar"] = () => new Support.V7.Widget.Toolbar(),
			["android.support.v4.widget.DrawerLayout"] = () => new Support.V4.Widget.DrawerLayout(),
		};
		Device dev;

		public static LayoutInflater From(Context context) => new LayoutInflater { dev = context.Dev };

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Make(dev.Resources.Layout(resource));
			if (root != null && attachToRoot) root.Kids.Add(view);
			return view;
		}

		View Make(XElement e)
		{
			var view = kinds[e.Name.LocalName]();
			var res = dev.Resources;
			var a = (Func<string, string>)(name => (string)e.Attribute(Res.Android + name));
			if (a("id") != null) view.Id = res.Ref(a("id"), "Id");
			if (view is TextView text) text.Text = res.Text(a("text")) ?? "";
			if (view is ImageView image && a("src") != null) image.SetImageResource(res.Ref(a("src"), "Drawable"));
			if (view is ViewGroup group) group.Kids.AddRange(e.Elements().Select(Make));
			return view;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		string color;
		public string Text { get; set; }

		public void SetTextColor(Color color) => this.color = color.Name;

		internal override string Describe() => " \"" + Text + "\"" + (color != null ? " (" + color + ")" : "") + base.Describe();
	}

	public class Button : TextView { }

	public class EditText : TextView { }

	public class ImageView : View
	{
		string image;

		public void SetImageResource(int resId) => image = Device.Current.Resources.Drawable(resId);

		public void SetImageBitmap(Bitmap bm) => image = bm == null ? null : "bitmap " + bm.Size + " bytes";

		internal override string Describe() => (image != null ? " [" + image + "]" : "") + base.Describe();
	}

	public class LinearLayout : ViewGroup { }

	public class FrameLayout : ViewGroup { }

	public class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs
		{
			public int Position { get; internal set; }
		}
	}

	public class ListView : AdapterView
	{
		BaseAdapter adapter;
		internal List<View> Rows = new List<View>();
		public event EventHandler<ItemClickEventArgs> ItemClick;

		public BaseAdapter Adapter
		{
			get => adapter;
			set
			{
				adapter = value;
				adapter.Lists.Add(this);
				Refresh();
			}
		}

		internal void Refresh() => Rows = Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, null, this)).ToList();

		internal override IEnumerable<View> Shown => Rows;

		public bool PerformItemClick(View view, int position, long id)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });
			return ItemClick != null;
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal readonly List<ListView> Lists = new List<ListView>();

		public abstract int Count { get; }

		public abstract long GetItemId(int position);

		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public void NotifyDataSetChanged() => Lists.ForEach(l => l.Refresh());
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		Device dev;
		string text;

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { dev = context.Dev, text = text };

		public void Show() => dev.Toast(text);
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		internal string Name;

		public static Color Green => new Color { Name = "green" };

		public static Color Red => new Color { Name = "red" };
	}

	public class Bitmap : Java.Lang.Object
	{
		internal long Size;
	}

	public static class BitmapFactory
	{
		public static async Task<Bitmap> DecodeStreamAsync(Stream stream)
		{
			var bytes = new MemoryStream();
			await stream.CopyToAsync(bytes);
			return bytes.Length == 0 ? null : new Bitmap { Size = bytes.Length };
		}
	}
}

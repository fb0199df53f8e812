using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Graphics;
using System.Net.Http;
using ModernHttpClient;

using Android.Provider;
using Android.Database;
using Android.Locations;
using Java.Util;

namespace Aldeza
{
	public class edited_simple_list_row_adapter : BaseAdapter<add_comment_base>{

		public List<add_comment_base> mItems;
		private Context mContext;

		public string menu;
		public string path;

		public edited_simple_list_row_adapter(Context context, List<add_comment_base> items) {
			mItems = items;
			mContext = context;

		}

		public override int Count {
			get { 
				return mItems.Count; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override add_comment_base this[int index]
		{
			get { return mItems[index]; }
		}


		public override View GetView (int position, View convertVIew, ViewGroup parent)
		{

			View view = convertVIew;

			if (view == null) view = LayoutInflater.From(mContext).Inflate(Resource.Layout.comment_drawer_menu_row, null);

			TextView txv1 = view.FindViewById<TextView>(Resource.Id.simple_list_textview_custom);


			txv1.Text = mItems[position].txt;

			txv1.Typeface = Typeface.CreateFromAsset (Application.Context.Assets, "ArchitectsDaughter.ttf");


			return view;

		}

	}
}

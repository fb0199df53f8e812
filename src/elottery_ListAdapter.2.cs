using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Util;
using Android.Util;
using Android.Views.Animations;
using Android.Media;

using ModernHttpClient;
using System.Net.Http;
using Android.Locations;
using Android.Provider;
using Android.Database;


namespace Aldeza
{
	public class Elottery_ListAdapter : BaseAdapter<thetickets> {

		public List<thetickets> mItems;
		private Context mContext;

		public Elottery_ListAdapter(Context context, List<thetickets> items) {
			mItems = items;
			mContext = context;
		}

		public override int Count
		{
			get { return mItems.Count; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override thetickets this[int index]
		{
			get { return mItems[index]; }
		}

		public void update(List<thetickets> m)
		{
			mItems = m; 
		}


		public override View GetView(int position, View convertView, ViewGroup parent)
		{

			View view = convertView;
			if (view == null)
				view = LayoutInflater.From(mContext).Inflate(Resource.Layout.lottery_list_adapter, null);

			TextView txvprice = view.FindViewById<TextView>(Resource.Id.ticketnumber);
			txvprice.Text = "Ticket Nr. "+mItems [position].ticket_num;


			return view;
		}



	}
}

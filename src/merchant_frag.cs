using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using System.Net.Http;
using Android.Graphics;
using ModernHttpClient;

using Android.Graphics.Drawables;
using Android.Locations;
using Android.Provider;
using Android.Database;

namespace Aldeza
{
	/// <summary>
	/// Shows merchant cover images from the bundled drawables. Nothing is fetched from the network.
	/// </summary>
	public class merchant_frag : Android.Support.V4.App.Fragment
	{

		public override void OnCreate (Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);
			// Create your fragment here

		}

		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{

			// inflate our fragment to the container
			View rootView = inflater.Inflate(Resource.Layout.layout_merchants, container, false);

			ListView lsv = rootView.FindViewById<ListView> (Resource.Id.ListView1);


			List<company_class> underlist = new List<company_class>();


			merchant_list_adapter adapter;

			adapter = new merchant_list_adapter(this.Context,underlist);

			lsv.Adapter  = adapter ;


			// Rows appear in the order they are added: covers 09 to 12 first, then 01 to 06.
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_09});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_10});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_11});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_12});

			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_01});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_02});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_03});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_04});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_05});
			underlist.Add (new company_class { img = Resource.Drawable.merchant_cover_06});


			// The list is filled before the view is returned. This notify only redraws rows that
			// are already there.
			if (this.Activity != null)
			{
				this.Activity.RunOnUiThread(() => { 
					adapter.NotifyDataSetChanged(); 
				});
			}

			return rootView;

		}

	}


	/// <summary>
	/// Shows one cover image per row, backed by the caller's list without copying it.
	/// </summary>
	public class merchant_list_adapter : BaseAdapter<company_class> {
		
		public List<company_class> mItems;
		private Context mContext;

		public merchant_list_adapter(Context context, List<company_class> items) {
			mItems = items;
			mContext = context;
		}

		public override int Count
		{
			get { return mItems.Count; }
		}

		public override long GetItemId(int position)
		{
			// The position serves as the id, so ids follow list order.
			return position;
		}

		public override company_class this[int index]
		{
			get { return mItems[index]; }
		}
			
		/// <summary>
		/// Replaces the backing list without notifying. The caller has to call
		/// NotifyDataSetChanged.
		/// </summary>
		public void update(List<company_class> m)
		{
			mItems = m; 
		}


		public override Android.Views.View GetView(int position,  Android.Views.View convertView,  ViewGroup parent) {

			View view = convertView;

			// Inflates only when the ListView passes no recycled row.
			if (view == null)
			view = Android.Views.LayoutInflater.From(mContext).Inflate(Resource.Layout.layout_merchants_adapter1, null);

			ImageView ivbg = view.FindViewById<ImageView>(Resource.Id.layout_merchants_adapter1_ivBG);

			// img holds a drawable resource id, not a bitmap.
			ivbg.SetImageResource (mItems [position].img);

			return view;
		}



	}
}

using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Aldeza
{
	/// <summary>
	/// Wraps the caller's list without copying it. Changes to that list show up after
	/// NotifyDataSetChanged.
	/// </summary>
	public class inbox_list_adapter : BaseAdapter<inbox_class> {

		public List<inbox_class> mItems;
		private Context mContext;

		public inbox_list_adapter(Context context, List<inbox_class> items) {
			mItems = items;
			mContext = context;
		}

		public override int Count
		{
			get { return mItems.Count; }
		}

		public override long GetItemId(int position)
		{
			// The position serves as the id, so ids follow list order rather than the item.
			return position;
		}

		public override inbox_class this[int index]
		{
			get { return mItems[index]; }
		}

		/// <summary>
		/// Replaces the backing list without notifying. The caller has to call
		/// NotifyDataSetChanged.
		/// </summary>
		public void update(List<inbox_class> m)
		{
			mItems = m; 
		}


		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			// Reuses the row the ListView recycles and inflates only when none is given.
			if (view == null)
				view = LayoutInflater.From(mContext).Inflate(Resource.Layout.inbox_list_adapter, null);

			TextView txvdate = view.FindViewById<TextView>(Resource.Id.dashnode_exerciseduration);
			txvdate.Text = mItems [position].date;

			TextView txvsubj = view.FindViewById<TextView>(Resource.Id.dashnode_exercisetitle);
			txvsubj.Text = mItems [position].subject;

			TextView txvtext = view.FindViewById<TextView>(Resource.Id.dashnode_exercisetips);
			txvtext.Text = mItems [position].text;

	

			return view;
		}



	}

}

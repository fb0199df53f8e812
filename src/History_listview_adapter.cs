/*
 * Adapter that shows one transat transaction per row, filling four text views with a date, a
 * description, a coloured points line and a company, each behind a fixed label. Rows are recycled
 * when the list view passes a convertView. history_frag creates it once parsing of a download has
 * finished.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.OS;

namespace Aldeza
{
    public class History_listview_adapter : BaseAdapter<transat>
    {
        public List<transat> mItems;
        private Context mContext;

        public History_listview_adapter(Context context, List<transat> items)
        {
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

        public override transat this[int index]
        {
            get { return mItems[index]; }
        }
        public void update(List<transat> m)
        {
            mItems = m;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listviewitem, null, false);
            }

            // The date goes into the view with id txtName, because the layout ids here do not
            // follow the field names.
            TextView txtDate = row.FindViewById<TextView>(Resource.Id.txtName);
            txtDate.Text = "Date: " + mItems[position].date;
            TextView txtDescription = row.FindViewById<TextView>(Resource.Id.txtDescription);
            txtDescription.Text = "Description: " + mItems[position].auth;
            TextView txtPoints = row.FindViewById<TextView>(Resource.Id.txtPoints);
            // Only the exact string "N" counts as earned and is shown in green. Any other value,
            // including null or "n", shows as redeemed in red. For amount "50" and redeem "N" the
            // row reads "Earned 50 points".
            if(mItems[position].redeem == "N")
            {
                txtPoints.Text = "Earned " + mItems[position].amount + " points";
                txtPoints.SetTextColor(Color.Green);
            }
            else
            {
                txtPoints.Text = "Redeemed " + mItems[position].amount + " points";
                txtPoints.SetTextColor(Color.Red);
            }
            TextView txtCompany = row.FindViewById<TextView>(Resource.Id.txtCompany);
            txtCompany.Text = "At: " + mItems[position].company;
          

            return row;
        }
    }
}

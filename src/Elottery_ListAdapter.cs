/*
 * Binds a list of thetickets items to a list view and shows each ticket_num in textView1 of the
 * simple_list_item_1 layout. Row ids are positions, and update replaces the backing list
 * wholesale.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.OS;

namespace Aldeza
{
    class Elottery_ListAdapter : BaseAdapter<thetickets>
    {
        public List<thetickets> mItems;
        private Context mContext;

        public Elottery_ListAdapter(Context context, List<thetickets> items)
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

        public override thetickets this[int index]
        {
            get { return mItems[index]; }
        }
        public void update(List<thetickets> m)
        {
            mItems = m;
        }
        /// <summary>
        /// A recycled convertView is reused as it is, and only a null one causes a new row to be
        /// inflated. The text is overwritten on every call, so a recycled row always shows the
        /// ticket at its current position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.simple_list_item_1, null, false);
            }

            TextView ticket = row.FindViewById<TextView>(Resource.Id.textView1);

            ticket.Text = mItems[position].ticket_num;

            return row;
        }
    }
}

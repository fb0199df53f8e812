/*
 * Binds a list of company_class items to a list view and shows only each item's name in the row
 * layout's txtName text view. A row's id is simply its position. update swaps in a whole new list,
 * and Count, the indexer and GetView read it from then on.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace Aldeza
{
    class CompanyNameListAdapter : BaseAdapter<company_class>
    {
        /// <summary>
        /// The same list is read by Count, the indexer and GetView. update replaces the reference
        /// without calling NotifyDataSetChanged itself.
        /// </summary>
        public List<company_class> mItems;
        private Context mContext;

        public CompanyNameListAdapter(Context context, List<company_class> items)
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

        public override company_class this[int index]
        {
            get { return mItems[index]; }
        }
        public void update(List<company_class> m)
        {
            mItems = m;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.row, null, false);
            }

            TextView name = row.FindViewById<TextView>(Resource.Id.txtName);

            name.Text = mItems[position].name;

            return row;
        }
    }
}

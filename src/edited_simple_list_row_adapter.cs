/*
 * Adapter that shows each add_comment_base item's txt in the text1 view of the simple_list_row
 * layout. Row ids are positions. Unlike the other list adapters here, it has no update method, so
 * the list given to the constructor stays in use.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace Aldeza
{
    class edited_simple_list_row_adapter : BaseAdapter<add_comment_base>
    {
        /// <summary>
        /// Public, so callers can change this same list. The view only refreshes after
        /// NotifyDataSetChanged.
        /// </summary>
        public List<add_comment_base> mItems;
        private Context mContext;

        public edited_simple_list_row_adapter(Context context, List<add_comment_base> items)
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

        public override add_comment_base this[int index]
        {
            get { return mItems[index]; }
        }

        /// <summary>
        /// Only a null convertView inflates a new row. The text is set on every call, so recycled
        /// rows never keep an old item's text.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.simple_list_row, null, false);
            }

            TextView name = row.FindViewById<TextView>(Resource.Id.text1);
            name.Text = mItems[position].txt;




            return row;
        }
    }
}

/*
 * Holds one ticket number string. Elottery_ListAdapter shows one per row.
 */
using Android.Widget;
using Android.Views;
using Android.OS;

namespace Aldeza
{
    public class thetickets
    {
        public string ticket_num;
    }
}

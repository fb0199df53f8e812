/*
 * Data holder for a company entry: an int img, a name and a link. CompanyNameListAdapter displays
 * only the name.
 */
using Android.Widget;
using Android.Views;
using Android.OS;

namespace Aldeza
{
    public class company_class
    {
        public int img;
        public string name;
        public string link;
    }
}

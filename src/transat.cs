using Android.Widget;
using Android.Views;
using Android.OS;

namespace Aldeza
{
    public class transat
    {
        public string id;
        public string date;
        public string auth;
        public string redeem;
        public string amount;
        public string company;
        public int[] state = new int[6];
    }
}

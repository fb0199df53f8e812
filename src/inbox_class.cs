/*
 * Plain data holder for an inbox message, with five string fields: date, subject, text, id and
 * picture.
 */
using Android.Widget;
using Android.Views;
using Android.OS;

namespace Aldeza
{
    public class inbox_class
    {
        public string date;
        public string subject;
        public string text;
        public string id;
        public string picture;

    }
}

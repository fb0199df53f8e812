using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Media;
using Android.OS;


namespace Aldeza
{

    /// <summary>
    /// Receives GCM downstream messages; only messages sent to the shared global topic produce a
    /// notification.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }),]
    public class MyGcmListenerService : GcmListenerService
    {
        public override void OnMessageReceived(string from, Bundle data)
        {
            string message = data.GetString("message");
            SendNotification(message,from);
        }
        // Returns the text between holder and the closing tag built from it, e.g. holder "<a>"
        // gives "</a>". Throws if either tag is absent.
        string Extract_info(string m, string holder, string holderend)
        {
            string message = m;
            string tmp_holder = holder;
            int start_pos = message.IndexOf(tmp_holder);
            tmp_holder = "</" + tmp_holder.Substring(1);
            int end_pos = message.IndexOf(tmp_holder);
            string tmp = message.Substring(start_pos, (end_pos + tmp_holder.Length) - start_pos);
            tmp = tmp.Replace(holder, "");
            tmp = tmp.Replace(holderend, "");

            return tmp;
        }
        void SendNotification(string m, string from)
        {
            string message = m;

            // Messages from any other sender are dropped without a notification.
            if (from == "/topics/global")
            {

                string msg_all = m;
                int info = 0;
                string str_info = "";
                // A trailing code starts with "<<|" and ends at the next "|"; everything from
                // "<<|" on is removed before display.
                int codestart = msg_all.IndexOf("<<|");

                if (codestart != -1)
                {
                    int i = 0;

                    // Counts digits after "<<|" up to the closing "|"; e.g. "Hi<<|42|" gives info
                    // 42 and the text "Hi".
                    for (int e = codestart + 3; e < msg_all.Length; e++)
                    {
                        string tochar = msg_all[e].ToString();

                        if (tochar != "|")
                        {
                            i++;
                        }
                        else
                        {
                            // Throws if the code between the bars is not a valid integer.
                            info = System.Convert.ToInt32(msg_all.Substring((codestart + 3), i));
                            str_info = msg_all.Substring((codestart + 3), i);
                            break;
                        }
                    }

                    // Runs even when no closing "|" is found, so the trailing part is still
                    // stripped.
                    msg_all = msg_all.Substring(0, msg_all.IndexOf("<<|"));
                }

                message = msg_all;

                Intent intent = new Intent(this, typeof(MainActivity));
                intent.PutExtra("MyData", "-");
                intent.AddFlags(ActivityFlags.ClearTop);
                // OneShot lets the intent fire only once; ClearTop reuses an existing main screen.
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

                var bigTextStyle = new Notification.BigTextStyle();
                bigTextStyle.BigText(message);

                var notificationBuilder = new Notification.Builder(this)
                    .SetSmallIcon(Resource.Drawable.icon)
                    .SetContentTitle("Member Club")
                    .SetContentText(message)
                    .SetAutoCancel(true)
                    .SetStyle(bigTextStyle)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetContentIntent(pendingIntent);

                // A random id in 0 to 9998 keeps earlier notifications from being replaced, though
                // ids can collide.
                var rnd = new System.Random();
                var num = rnd.Next(0, 9999);

                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.Notify(num, notificationBuilder.Build());
            }
        }
    }
}

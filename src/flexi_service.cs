/*
 * Background service that, once started, waits an hour and then downloads the user's account info
 * as XML. If that succeeds, it asks a second endpoint for the ticket count. When the count has
 * grown past the stored value, it posts one notification per new ticket and stores the new count.
 * The account id is reread from shared preferences on every start command, and each start command
 * begins another hourly cycle that repeats itself without end.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using System.Net;
using System.IO;
using System.Xml;

namespace Aldeza
{
    [Service]
    public class flexi_service : Service
    {
        /// <summary>
        /// Set in OnStartCommand. It becomes an empty string when no "id" key is stored, and the
        /// requests then go out with an empty id.
        /// </summary>
        public string user;
        public override void OnCreate()
        {
            base.OnCreate();

        }
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
            user = prefs.GetString("id", "");

            

            // updatemarker is async void, so OnStartCommand returns at once while the first check
            // waits an hour.
            updatemarker();
            

            // Sticky asks Android to recreate the service after it is killed. OnStartCommand then
            // runs again, rereading the id and starting a new cycle.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Waits 3,600,000 ms (one hour), runs one check, and calls itself again from finally, so
        /// the cycle continues whether or not GetFullPoints threw. The empty catch only sees
        /// exceptions raised while the first request is being set up, not those raised later inside
        /// the download handlers.
        /// </summary>
        public async void updatemarker()
        {
            await System.Threading.Tasks.Task.Delay(3600000);
            try
            {
                GetFullPoints();
            }
            catch
            {

            }
            finally{
                updatemarker();
            }
        }

        /// <summary>
        /// Returning null means no client can bind. The service runs only through StartService.
        /// </summary>
        public override Android.OS.IBinder OnBind(Intent intent)
        {
            return null;
        }
        /// <summary>
        /// Parses the account info with a hand-written state machine over XmlReader nodes. After a
        /// successful parse it runs the ticket check.
        /// </summary>
        public void GetFullPoints()
        {
            string separatedString;
            string punto = "";
            string fullpunto = "";
            // entered is true inside campaigns, inside after a campaign element, and checkid after
            // an id element within it. bon is true once a text equals the fixed literal.
            // numberchecks marks whether the next text is a balance (1), a cumulative (2) or
            // neither (0).
            bool entered = false;
            bool inside = false;
            bool bon = false;
            bool checkid = false;
            int numberchecks = 0;

            using (var webcollie = new WebClient())
            {
                // Everything after the download, including the second request, runs only when this
                // first request succeeds.
                webcollie.DownloadStringCompleted += (sender, e) =>
                {
                    if (e.Error == null)
                    {
                        separatedString = e.Result;

                        using (var reader = XmlReader.Create(new StringReader(separatedString)))
                        {
                            while (reader.Read())
                            {
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        if (reader.Name.ToString() == "campaigns")
                                        {
                                            entered = true;
                                        }
                                        else if (entered)
                                        {
                                            if (reader.Name.ToString() == "campaign")
                                            {
                                                inside = true;
                                            }
                                            if ((inside == true) && (reader.Name.ToString() == "id"))
                                            {
                                                checkid = true;
                                            }


                                            // Once bon is set, each element that follows chooses
                                            // the slot for the next text node.
                                            if (bon == true)
                                            {
                                                if (reader.Name.ToString() == "balance")
                                                {
                                                    numberchecks = 1;
                                                }
                                                else if (reader.Name.ToString() == "cumulative")
                                                {
                                                    numberchecks = 2;
                                                }
                                                else
                                                {
                                                    numberchecks = 0;
                                                }
                                            }
                                        }
                                        break;
                                    case XmlNodeType.Text:
                                        if (checkid == true)
                                        {


                                            // This check comes before the literal match, so the id
                                            // text that sets bon is not itself taken as a value.
                                            // Trace for id text matching the literal, then balance
                                            // 120, then cumulative 300: punto becomes "120",
                                            // fullpunto becomes "300", and bon turns false.
                                            if (bon == true)
                                            {
                                                switch (numberchecks)
                                                {
                                                    case 1:
                                                        punto = reader.Value.ToString();
                                                        break;
                                                    case 2:
                                                        fullpunto = reader.Value.ToString();
                                                        bon = false;
                                                        break;
                                                }
                                            }

                                            if (reader.Value.ToString() == "3424012101241000")
                                            {
                                                bon = true;
                                            }
                                        }

                                        break;
                                    // Closing campaigns resets every flag, so text after that
                                    // block is ignored.
                                    case XmlNodeType.EndElement:
                                        if (reader.Name.ToString() == "campaigns")
                                        {
                                            entered = false;
                                            inside = false;
                                            checkid = false;
                                            bon = false;
                                        }
                                        break;
                                }
                            }

                        }


                       


                        

                        

                        ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
                        int serverticket  = 0;
                        string ticketcheck = prefs.GetString("ticket", "0");

                        // The stored count defaults to "0". A non-numeric stored value makes
                        // Convert.ToInt32 throw FormatException inside this handler.
                        int localticket = System.Convert.ToInt32(ticketcheck);
                        using (var webc = new WebClient())
                        {
                            webc.DownloadStringCompleted += (object o, DownloadStringCompletedEventArgs args) =>
                            {
                                if (args.Error == null)
                                {
                                    // The reply is split on the literal "<br>" and the count is
                                    // taken from the second piece, so "TEI<br>5" gives 5. A reply
                                    // without "<br>" has a single piece, and result[1] throws
                                    // IndexOutOfRangeException.
                                    string[] result = args.Result.Split(new string[] { "<br>" }, System.StringSplitOptions.None);
                                    serverticket = System.Convert.ToInt32(result[1]);
                                    if(serverticket > localticket)
                                    {

                                        // With a stored 3 and a server value of 5, newtickets is 2
                                        // and two notifications are posted. An equal or lower
                                        // server value posts nothing and leaves the stored count
                                        // unchanged.
                                        int newtickets = serverticket - localticket;
                                        System.Random rnd = new System.Random();
                                        for (int i = newtickets; i > 0; i--)
                                        {
                                            // Tapping a notification opens login_frag with
                                            // ClearTop. OneShot lets its pending intent fire once.
                                            Intent intent = new Intent(this, typeof(login_frag));
                                            intent.AddFlags(ActivityFlags.ClearTop);
                                            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);
                                            Android.App.Notification.BigTextStyle textStyle = new Android.App.Notification.BigTextStyle();
                                            textStyle.BigText("Congratulations, you just received a new Flexi-Life E-Lottery ticket!");
                                            var notificationBuilder = new Android.App.Notification.Builder(this).SetSmallIcon(Resource.Drawable.flexinoti).SetContentTitle("Flexi-Life").SetContentText("Congratulations, you just received a new Flexi- Life E - Lottery ticket!").SetAutoCancel(true).SetStyle(textStyle).SetSound(Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification)).SetContentIntent(pendingIntent);

                                            // Random(0, 9999) yields ids from 0 to 9998. Two
                                            // notifications that draw the same id replace each
                                            // other instead of stacking.
                                            int messageId = rnd.Next(0, 9999);
                                            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                                            notificationManager.Notify(messageId, notificationBuilder.Build());
                                        }
                                        // The server string is stored as received, so the next
                                        // check counts only tickets beyond it.
                                        ISharedPreferencesEditor prefEditor = prefs.Edit();
                                        prefEditor.PutString("ticket", result[1]);
                                        prefEditor.Commit();

                                    }
                                }
                            };
                            webc.DownloadStringAsync(new System.Uri("https://www.rewards-portal.example/app/app_check_tickets.php?id=" + user));
                        }

                    }
                };
                // The handler is attached before the request starts. The user id is sent as both
                // account_id and card_number.
                webcollie.DownloadStringAsync(new System.Uri("https://api.clienttoolbox.com/?type=customer_info&user_id=YOUR_API_USER&user_password=YOUR_API_PASSWORD&account_id=" + user + "&card_number=" + user));
            }
        }

    }
}

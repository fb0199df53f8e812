/*
 * Home screen that shows three point balances and a banner image that changes every three seconds.
 * When the view is created, it starts the image cycle and downloads the account info XML. From
 * that XML it fills the main balance using the campaign whose id text equals one fixed literal.
 * That completion starts Get_BabyPoints, which reads a second campaign's balance, may request a
 * conversion of its whole tens, and then calls Get_SAMPoints for a third balance. The same
 * completion also checks the ticket count: the first time it stores a baseline and starts
 * flexi_service, and after that it has MainActivity show one notification per new ticket.
 */
using Android.App;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Net;
using System.Xml;
using System.IO;

using System.Threading.Tasks;
using Android.Graphics;

namespace Aldeza
{
    public class home_frag : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Set in OnCreateView before any download. Get_BabyPoints and Get_SAMPoints read it later
        /// to build their requests.
        /// </summary>
        string user;
        /// <summary>
        /// Chooses the next banner in ChangeImage.
        /// </summary>
        int imagenumber;
        public ImageView theimg;
        /// <summary>
        /// babyp is written by Get_BabyPoints and SAM by Get_SAMPoints, both from their download
        /// handlers.
        /// </summary>
        public TextView babyp;
        public TextView SAM;
        /// <summary>
        /// Keeps the raw balance text read by Get_BabyPoints.
        /// </summary>
        public string bpps;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            string separatedString;
            View view = inflater.Inflate(Resource.Layout.menufirst_page, container, false);
            // Reset here so every new view starts its banner cycle at IMAGE_1.
            imagenumber = 1;
            

            TextView balance = view.FindViewById<TextView>(Resource.Id.txtDescription);

            LinearLayout chatlay = view.FindViewById<LinearLayout>(Resource.Id.linearLayout17);

            // Tapping the chat row opens a fixed page through an ActionView intent.
            chatlay.Click += (object sender, EventArgs e) =>
            {

                var uri = Android.Net.Uri.Parse("http://www.rewards-portal.example/live_chat_script/live_chat.html");
                var intent = new Android.Content.Intent(Intent.ActionView, uri);
                StartActivity(intent);


            };



            babyp = view.FindViewById<TextView>(Resource.Id.txtTitle);
            SAM = view.FindViewById<TextView>(Resource.Id.txtN);



            theimg = view.FindViewById<ImageView>(Resource.Id.imageView2);

            


            
            // Not awaited, so OnCreateView continues at once and the first image change happens
            // three seconds later.
            ChangeImage();

            // The id is read after ChangeImage starts but before any request is built, so all
            // three info requests use this value.
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
            user = prefs.GetString("id", "");


            // The same state machine as the service's parse. entered, inside and checkid track
            // campaigns, campaign and id. bon turns on when an id text equals the literal, and
            // numberchecks picks balance (1) or cumulative (2) for the next text.
            string punto = "";
            string fullpunto = "";
            bool entered = false;
            bool inside = false;
            bool bon = false;
            bool checkid = false;
            int numberchecks = 0;

            using (var webcollie = new WebClient())
            {

                webcollie.DownloadStringAsync(new Uri("https://api.clienttoolbox.com/?type=customer_info&user_id=YOUR_API_USER&user_password=YOUR_API_PASSWORD&account_id=" + user + "&card_number=" + user));

                webcollie.DownloadStringCompleted += (sender, e) =>
                {
                    // On a failed download nothing here updates: the balance view keeps its layout
                    // text, and neither Get_BabyPoints nor the ticket check runs.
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
                                        else if (entered == true)
                                        {
                                            if (reader.Name.ToString() == "campaign")
                                            {
                                                inside = true;
                                            }
                                            if ((inside == true) && (reader.Name.ToString() == "id"))
                                            {
                                                checkid = true;
                                            }
                                            

                                            // Only elements after the matching id set
                                            // numberchecks. Any other element name resets it to 0,
                                            // so stray text is not stored.
                                            if (bon == true)
                                            {
                                                if(reader.Name.ToString() == "balance")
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

                                            
                                            // This check comes before the literal match, so the
                                            // matching id text is not taken as a balance. Trace
                                            // for id text equal to the literal, then balance 120
                                            // and cumulative 300: punto is "120", fullpunto is
                                            // "300", and bon turns off.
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


                        // This shows an empty string when no campaign matched, since punto starts
                        // as "".
                        balance.Text = punto;

                        

                        // Runs only after this parse succeeded. It sends its own copy of the same
                        // info request.
                        Get_BabyPoints();


                        

                        // "prome" is "0" until a first-run ticket check succeeds. From then on
                        // every home view takes the else branch.
                        string promechecker = prefs.GetString("prome", "0");

                        if(promechecker == "0")
                        {
                            ISharedPreferencesEditor prefEditor = prefs.Edit();

                            using (WebClient webcollie5 = new WebClient())
                            {
                                webcollie5.DownloadStringAsync(new Uri("https://www.rewards-portal.example/app/app_check_tickets.php?id=" + user));

                                webcollie5.DownloadStringCompleted += (ss, ee) =>
                                {
                                    if (ee.Error == null)
                                    {
                                        string[] result = ee.Result.Split(new string[] { "<br>" }, StringSplitOptions.None);
                                        // A reply starting with "TEI" stores its second piece as
                                        // the baseline. Any other first piece stores "0". For
                                        // "TEI<br>4", "4" is stored, and later checks compare
                                        // against 4.
                                        if (result[0] == "TEI")
                                        {
                                            string ticketer = result[1];
                                            prefEditor.PutString("ticket", ticketer);
                                            prefEditor.Commit();
                                        }
                                        else
                                        {
                                            prefEditor.PutString("ticket", "0");
                                            prefEditor.Commit();
                                        }
                                        // prome is set only inside the success branch. A failed
                                        // request leaves it at "0", and setup is tried again on
                                        // the next view.
                                        prefEditor.PutString("prome", "1");

                                        prefEditor.Commit();

                                        // Started through the application context, so starting it
                                        // does not need this fragment's activity.
                                        Android.App.Application.Context.StartService(new Intent(Android.App.Application.Context, typeof(flexi_service)));

                                    }

                                };
                            }

                        }
                        else
                        {
                            ISharedPreferencesEditor prefEditor = prefs.Edit();


                            using (WebClient webcollie5 = new WebClient())
                            {
                                webcollie5.DownloadStringAsync(new Uri("https://www.rewards-portal.example/app/app_check_tickets.php?id=" + user));

                                webcollie5.DownloadStringCompleted += (ss, ee) =>
                                {
                                    // The activity must still be attached, because the loop below
                                    // casts it to MainActivity.
                                    if (ee.Error == null && Activity != null)
                                    {
                                        // Same "<br>" format as the first-run branch, but with no
                                        // "TEI" check. The second piece must parse as an int, or
                                        // Convert.ToInt32 throws.
                                        string[] result = ee.Result.Split(new string[] { "<br>" }, StringSplitOptions.None);
                                        string ticketchecklocal = prefs.GetString("ticket", "0");
                                        int serverticket = System.Convert.ToInt32(result[1]);
                                        int localticket = System.Convert.ToInt32(ticketchecklocal);
                                        // With a stored 4 and a server value of 6,
                                        // DisplayNotification runs twice and "6" is stored. An
                                        // equal or lower server value changes nothing.
                                        if (serverticket > localticket)
                                        {
                                            
                                            int newtickets = serverticket - localticket;
                                            for (int i = newtickets; i > 0; i--)
                                            {
                                                ((MainActivity)Activity).DisplayNotification();

                                            }
                                            string ticketer = result[1];
                                            prefEditor.PutString("ticket", ticketer);
                                            prefEditor.Commit();
                                        }



                                    }

                                };

                                
                                    
                                
                            }

                        }



                        


                    }
                };
            }
            return view;
        }

        /// <summary>
        /// Downloads the account info again and keeps the balance of the campaign whose id text
        /// equals a second literal. Unlike the main parse, it tracks only balance. bon turns off
        /// after the first balance, so later campaigns cannot overwrite it.
        /// </summary>
        public void Get_BabyPoints()
        {
            string separatedString;
            // Starts at "0", so when no campaign matches, the view shows 0 and no conversion
            // request is sent.
            string baby = "0";
            bool entered = false;
            bool inside = false;
            bool bon = false;
            bool checkid = false;
            int numberchecks = 0;

            using (var webcollie = new WebClient())
            {

                webcollie.DownloadStringAsync(new Uri("https://api.clienttoolbox.com/?type=customer_info&user_id=YOUR_API_USER&user_password=YOUR_API_PASSWORD&account_id=" + user + "&card_number=" + user));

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
                                        else if (entered == true)
                                        {
                                            if (reader.Name.ToString() == "campaign")
                                            {
                                                inside = true;
                                            }
                                            if ((inside == true) && (reader.Name.ToString() == "id"))
                                            {
                                                checkid = true;
                                            }


                                            if (bon == true)
                                            {
                                                if (reader.Name.ToString() == "balance")
                                                {
                                                    numberchecks = 1;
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


                                            if (bon == true)
                                            {
                                                switch (numberchecks)
                                                {
                                                    case 1:
                                                        baby = reader.Value.ToString();
                                                        bon = false;
                                                        break;
                                                }
                                            }

                                            if (reader.Value.ToString() == "1334510611625117")
                                            {
                                                bon = true;
                                            }
                                        }

                                        break;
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


                            babyp.Text = baby;

                            // Integer division keeps whole tens. "37" gives combiner 3 and newbaby
                            // 30, while "9" gives combiner 0 and sends no request. A non-numeric
                            // balance makes Convert.ToInt32 throw.
                            int combiner = System.Convert.ToInt32(baby)/10;
                            bpps = baby;
                            int newbaby = combiner * 10;

                            if (combiner>= 1)
                            {
                                using (var webcolliebp = new WebClient())
                                {

                                    // Sends the rounded-down amount. On success, with the activity
                                    // still attached, it sets MainActivity.ready and calls
                                    // OpenHome.
                                    webcolliebp.DownloadStringAsync(new Uri("https://www.rewards-portal.example/alltogether/app_convert_babypoints.php?id=" + user + "&mount=" + newbaby));

                                    webcolliebp.DownloadStringCompleted += (sbp, ebp) =>
                                    {
                                        if (ebp.Error == null && Activity != null)
                                        {

                                            ((MainActivity)Activity).ready = true;
                                            ((MainActivity)Activity).OpenHome();


                                        }
                                    };
                                }
                            }

                            // Runs whether or not a conversion was requested, and without waiting
                            // for one.
                            Get_SAMPoints();




                        }

                    }
                };
            }
        }


        /// <summary>
        /// A third download of the account info that keeps the balance of the campaign whose id
        /// text equals a third literal and writes it to SAM. SAM shows "0" when no campaign
        /// matches. Nothing further is started from here.
        /// </summary>
        public void Get_SAMPoints()
        {
            string separatedString;
            string sam = "0";
            bool entered = false;
            bool inside = false;
            bool bon = false;
            bool checkid = false;
            int numberchecks = 0;

            using (var webcollie = new WebClient())
            {

                webcollie.DownloadStringAsync(new Uri("https://api.clienttoolbox.com/?type=customer_info&user_id=YOUR_API_USER&user_password=YOUR_API_PASSWORD&account_id=" + user + "&card_number=" + user));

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
                                            else if (entered == true)
                                            {
                                                if (reader.Name.ToString() == "campaign")
                                                {
                                                    inside = true;
                                                }
                                                if ((inside == true) && (reader.Name.ToString() == "id"))
                                                {
                                                    checkid = true;
                                                }


                                                if (bon == true)
                                                {
                                                    if (reader.Name.ToString() == "balance")
                                                    {
                                                        numberchecks = 1;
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


                                                if (bon == true)
                                                {
                                                    switch (numberchecks)
                                                    {
                                                        case 1:
                                                            sam = reader.Value.ToString();
                                                            bon = false;
                                                            break;
                                                    }
                                                }

                                                if (reader.Value.ToString() == "3781819582120297")
                                                {
                                                    bon = true;
                                                }
                                            }

                                            break;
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


                            // Written only after the whole document has been read, so the view
                            // shows the final value of sam.
                            SAM.Text = sam;

                        }
                    }
                };
            }
        }


        public async void ChangeImage()
        {
            // theimg is captured before the wait so the check after it can compare against
            // whatever OnCreateView has assigned since.
            ImageView shown = theimg;
            await Task.Delay(3000);
            // the fragment is gone, or its view was made anew with a loop of its own
            if (Activity == null || shown != theimg)
            {
                return;
            }
            // Starting from 1, the banners go IMAGE_1, IMAGE_7, IMAGE_4, then repeat. Case 2 sets
            // -1 so the increment below brings it to 0.
            switch (imagenumber)
            {
                case 0:
                    theimg.SetImageResource(Resource.Drawable.IMAGE_4);
                    break;
                case 1:
                    theimg.SetImageResource(Resource.Drawable.IMAGE_1);
                    break;
                case 2:
                    theimg.SetImageResource(Resource.Drawable.IMAGE_7);
                    imagenumber = -1;
                    break;

            }

            imagenumber++;
            // Not awaited. Each call waits three seconds and then starts the next, so a single
            // chain runs per view until the check above ends it.
            ChangeImage();
        }

        
    }
}

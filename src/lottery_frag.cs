using System;
using System.Collections.Generic;
using System.Text;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using System.Net.Http;
using Android.Graphics;
using ModernHttpClient;


namespace Aldeza
{
	/// <summary>
	/// Lists the ticket numbers the server returns for the saved user id.
	/// </summary>
	public class Lottery_frag : Android.Support.V4.App.Fragment
	{

		public string user;

		public override void OnCreate (Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);
			// Create your fragment here

		}

		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{

			// inflate our fragment to the container
			View rootView = inflater.Inflate(Resource.Layout.layout_lottery, container, false);

			ListView lsv = rootView.FindViewById<ListView> (Resource.Id.ListView1);

			TextView amount_tickets = rootView.FindViewById<TextView> (Resource.Id.titlel);

			ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
			// "" when no id is saved. The request is still sent, with an empty id.
			user = prefs.GetString("id", "");


			List<thetickets> underlist = new List<thetickets>();

			Elottery_ListAdapter adapter;

			adapter = new Elottery_ListAdapter(this.Context,underlist);

			lsv.Adapter  = adapter;
				
			using (WebClient wc = new WebClient()) {


				wc.DownloadStringAsync (new System.Uri ("https://www.rewards-portal.example/app/app_get_user_tickets.php?id="+System.Uri.EscapeDataString(user)));

				wc.DownloadStringCompleted += (sender, e) => {

					if (e.Error == null) {

						String[] separatedString;

						// Field 0 is the ticket count and fields 1 to count hold one ticket number
						// each. "2<br>A<br>B" gives tickets A and B.
						separatedString = e.Result.Split ( new[] {"<br>"}, StringSplitOptions.None );

						// Shows field 0 as received, before it has been parsed as a number.
						amount_tickets.Text = "You have "+ separatedString[0] + " E-Lottery Tickets";


						// A count that is not an integer makes Convert.ToInt32 throw inside this
						// handler, and no rows are added.
						for (int i = 0; i < Convert.ToInt32 (separatedString [0]); i++) {
							underlist.Add (new thetickets { ticket_num = separatedString[i+1] });
						}


						// Skipped when the fragment has been detached, since Activity is then
						// null.
						if (this.Activity != null)
						{
							this.Activity.RunOnUiThread(() => { 

							adapter.NotifyDataSetChanged(); 

							});
						}

					}

				};
			}



			return rootView;

		}

	}
}

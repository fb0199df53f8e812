using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System.Net;
using System.Collections.Generic;
using Android.Graphics;


namespace Aldeza
{
	/// <summary>
	/// Lists inbox messages fetched from the server. The list starts empty and fills in after the
	/// view has been returned.
	/// </summary>
	public class Inbox_frag : Android.Support.V4.App.Fragment
	{

		public override void OnCreate(Bundle savedInstanceState)
		{

			base.OnCreate(savedInstanceState);

			// Create your fragment here
		}

		public override View  OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			View rootView = inflater.Inflate(Resource.Layout.layout_inbox, container, false);

			ListView lsv = rootView.FindViewById<ListView>(Resource.Id.ListView1);

			List<inbox_class> mitems = new List<inbox_class>();

			// The adapter shares mitems, so rows added to this list show up after
			// NotifyDataSetChanged.
			inbox_list_adapter adapter = new inbox_list_adapter (this.Context, mitems);

			lsv.Adapter = adapter;

			using (WebClient wc = new WebClient())
			{

				wc.DownloadStringAsync(new System.Uri("https://www.rewards-portal.example/app/app_get_inbox.php"));

				wc.DownloadStringCompleted += (sender, e) => {

					if (e.Error == null) {

						String[] separatedString;

						// Fields are separated by "<br>". StringSplitOptions.None keeps empty
						// fields, so the offsets below stay aligned.
						separatedString = e.Result.Split ( new[] {"<br>"}, StringSplitOptions.None );


					
						// Field 0 is the message count, and each message takes six fields after
						// it. For message i=1, text is field 8, picture 10, subject 11 and date
						// 12.
						for (int i = 0; i < Convert.ToInt32 (separatedString [0]); i++) {
							
							mitems.Add (new inbox_class { 
							
								subject = separatedString[i*6+5],
								date = separatedString[i*6+6],
								text = separatedString[i*6+2],
								picture = separatedString[i*6+4]

							});
						}

						// The reply can arrive after the fragment has been detached. Activity is
						// then null and the refresh is skipped.
						if (this.Activity != null)
						{
							
							this.Activity.RunOnUiThread(() => { 
								 adapter.NotifyDataSetChanged();
							});
						}

					}

				};
			}

			// e.Position indexes mitems directly, because the adapter shows that same list in the
			// same order.
			lsv.ItemClick += (object sender, ListView.ItemClickEventArgs e) => {

				((MainActivity)this.Activity).OpenInboxRead(mitems[e.Position].subject, mitems[e.Position].text, mitems[e.Position].picture);

			};
		



			return rootView;

		}



	}
}

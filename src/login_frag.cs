using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Net;

using System.Xml;
using System.Text;
using System.IO;

using Android.Support.V7.App;

namespace Aldeza
{

	/// <summary>
	/// Login screen, an Activity despite its name. It is skipped when an id is saved and "prome" is
	/// not "0".
	/// </summary>
	[Activity (Label = "Flexi-Life", Icon = "@drawable/icon")]
	public class login_frag : Android.Support.V7.App.AppCompatActivity
	{	

		Button login;
		Button register;

		bool loggedin;
		string name;
		string id;

		private EditText user;
		private EditText pass;


		protected override void OnCreate (Bundle savedInstanceState)
		{

			base.OnCreate (savedInstanceState);

			SetContentView(Resource.Layout.login);

			login = FindViewById <Button>(Resource.Id.loginbutton);
			register = FindViewById <Button>(Resource.Id.registerbutton);

			user = FindViewById<EditText> (Resource.Id.useredittext);
			pass = FindViewById<EditText> (Resource.Id.passwordedittext);

			loggedin = false;

			ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
			String prome = prefs.GetString("prome", "0");
			String savedid = prefs.GetString("id", "");

			// Hidden first so the form never shows when the user is sent straight on to
			// MainActivity.
			login.Visibility = ViewStates.Gone;
			register.Visibility = ViewStates.Gone;
			user.Visibility = ViewStates.Gone;
			pass.Visibility = ViewStates.Gone;

			// Both values are needed. Logging out clears "id" and sets "prome" to "0", which
			// brings the form back.
			if (prome != "0" && savedid != "") {

				StartActivity (typeof(MainActivity));
				Finish ();

			} else {

				login.Visibility = ViewStates.Visible;
				register.Visibility = ViewStates.Visible;
				user.Visibility = ViewStates.Visible;
				pass.Visibility = ViewStates.Visible;

			}


			register.Click += (object s, EventArgs e) => {

				Android.Net.Uri uri = Android.Net.Uri.Parse("https://www.rewards-portal.example/ui/enroll");
				Intent intent = new Intent(Intent.ActionView, uri);
				this.StartActivity(intent);

			};


			login.Click += (object s, EventArgs e) => {

				// Disabled while the request runs so a second tap cannot start another one. It is
				// enabled again only on failure.
				login.Enabled = false;

				login.Text = "Signing in...";

				// make a quick get request

				using (WebClient wc = new WebClient())
				{

					// The typed user text is sent as both account_id and card_number. Each value
					// is escaped so characters such as & or = cannot break up the query.
					wc.DownloadStringAsync(new System.Uri("https://api.clienttoolbox.com/?type=validate_customer_password&user_id=YOUR_USER_ID&user_password=YOUR_API_PASSWORD&account_id="+System.Uri.EscapeDataString(user.Text)+"&card_number="+System.Uri.EscapeDataString(user.Text)+"&customer_password="+System.Uri.EscapeDataString(pass.Text)) );


					// WebClient raises this on the context that started the download, so the views
					// can be changed here directly.
					wc.DownloadStringCompleted += (sender, er) => {

						// On a network error loggedin stays false and the failure branch below
						// runs.
						if ( er.Error == null) {

							String separatedString;

							separatedString = er.Result;


							using(XmlReader reader = XmlReader.Create(new StringReader(separatedString)))
							{
								while (reader.Read())
								{
									switch (reader.NodeType)
									{
									case XmlNodeType.Element:

										if ((reader.HasAttributes) && (reader.Name.ToString() == "response"))
										{

											// Success only when a response element has
											// status="success". Any other reply leaves loggedin
											// false.
											if (reader.GetAttribute("status") == "success") {
												loggedin = true;
											}

										}

										break;
									}
								}
							}

						}

						if (loggedin) {

							// The typed user text becomes the id that other screens later send to
							// the server.
							id = user.Text;

							var editor = prefs.Edit();
							editor.PutString("id", id);
							// Only "id" is written here. The skip check in OnCreate also requires
							// "prome" not to be "0".
							editor.Commit();

							StartActivity (typeof(MainActivity));
							Finish ();

						} else {

							Toast.MakeText (this, "Wrong Username or Password" , ToastLength.Long).Show ();
							login.Enabled = true;
							login.Text = "Sign in";

						}


					};

				}



			};


		}

	}
}

using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net.Http;
using Android.Gms.Gcm;
using Android.Gms.Common;
using Android.Support.V4.App;
using Android.Provider;
using Android.Net;
using Android.Graphics;
using Android.Database;
using Android.Media;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Android.Support.V4.Util;
using Android.Support.V4.View;
using Android.Support.V4.Widget;

using Android.Support.V7.View;


namespace Aldeza
{
	/// <summary>
	/// Adds no behaviour. The constructor only takes MainActivity as the host for the base toggle.
	/// </summary>
	public class MyActionBarDrawerToggle : Android.Support.V7.App.ActionBarDrawerToggle
	{

		public MyActionBarDrawerToggle (MainActivity host, Android.Support.V4.Widget.DrawerLayout drawerLayout,int openDrawerContentDescRes, int closeDrawerContentDescRes)
			: base (host, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes)
		{

		}

	}

	/// <summary>
	/// Main screen: a toolbar, a left drawer and a bottom bar of LinearLayouts. Each swaps one
	/// fragment into the safas container.
	/// </summary>
	[Activity (Label = "Aldeza", Icon = "@drawable/icon")]			
	public class MainActivity : Android.Support.V7.App.AppCompatActivity
	{
		

		/// <summary>
		/// Tag of the fragment now shown, such as "Home", "Inbox" or "Read". OnBackPressed decides
		/// where to go from it.
		/// </summary>
		public string place;

		public ImageView btnhome;		
		public ImageView btnmerch;		
		public ImageView history;		
		public ImageView elottery;		
		public ImageView inbox;	

		public LinearLayout lhome;
		public LinearLayout lmerch;
		public LinearLayout lhistory;
		public LinearLayout lelottery;
		public LinearLayout linbox;		

		/// <summary>
		/// Debounce flag. Each Open method runs only while it is true and clears it, and
		/// OneSecDelay sets it again a second later. Taps within that second are dropped.
		/// </summary>
		public bool ready;

		/// <summary>
		/// Static, so every instance draws notification ids from one generator.
		/// </summary>
		static Random rnd = new Random();

		public Android.Support.V7.Widget.Toolbar mToolbar;

		private MyActionBarDrawerToggle mDrawerToggle;
		private Android.Support.V4.Widget.DrawerLayout mDrawerLayout;
		private ListView mLeftDrawer;

		private List<add_comment_base> draweroptions;


		// make the toolbar

		protected override void OnCreate (Bundle bundle)
		{
			
			
			base.OnCreate (bundle);

			// load data bundle

			string MyData = "";

			// A missing extra becomes "". A non-empty value opens the inbox, unless the first-ask
			// screen still has to be shown.
			MyData = (Intent.GetStringExtra ("MyData") ?? "");

			// setup some var
			place = "";

			// Must be true before the first Open call below, or no fragment would be shown at
			// start.
			ready = true;

			// view is frame layout

			SetContentView(Resource.Layout.activity_main);

			// find the toolbar from the layout	
			mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

			// find drawer layout 
			mDrawerLayout = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);

			// find the left drawer
			mLeftDrawer = FindViewById<ListView>(Resource.Id.left_drawer);

			// set it as support action bar in our activity
			SetSupportActionBar(mToolbar);

			// create the drawer on our custom tolbar
			mDrawerToggle = new MyActionBarDrawerToggle (this, mDrawerLayout, Resource.String.openDrawer, Resource.String.closeDrawer);

			// make list to be used in the drawer
			draweroptions = new List<add_comment_base>();


			// Order matters: DrawerItemClick treats position 0 as log out and position 1 as the
			// about screen.
			draweroptions.Add ( new add_comment_base{ txt = "Log out"  });
			draweroptions.Add ( new add_comment_base{ txt = "About Flexi-Life"  });

			edited_simple_list_row_adapter mAdapter = new edited_simple_list_row_adapter(this, draweroptions);

			mLeftDrawer.Adapter = mAdapter;

			mLeftDrawer.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(DrawerItemClick);

			mDrawerLayout.AddDrawerListener(mDrawerToggle);


			// set up custom menu icon and enable the x menu icon

			// Create your application here
			SupportActionBar.SetDisplayShowHomeEnabled (true);
			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			SupportActionBar.SetDisplayShowTitleEnabled (false);

			// Called after the action bar setup so the toggle icon matches the drawer's current
			// state.
			mDrawerToggle.SyncState();


			// where to click 

			btnhome  =FindViewById<ImageView> (Resource.Id.btnHome);		
			btnmerch  =FindViewById<ImageView> (Resource.Id.btnMerch);		
			history  =FindViewById<ImageView> (Resource.Id.btnHistory);		
			inbox  =FindViewById<ImageView> (Resource.Id.Inbox_indic);				

			lhome = FindViewById <LinearLayout> (Resource.Id.lhome);
			lhome.Click += delegate {
				OpenHome();
			};

			lmerch = FindViewById <LinearLayout> (Resource.Id.lmerch);
			lmerch.Click += delegate {
				OpenMerchants();
			};

			lhistory = FindViewById <LinearLayout> (Resource.Id.lhistory);
			lhistory.Click += delegate {
				 OpenHistory();
			};

			lelottery = FindViewById <LinearLayout> (Resource.Id.lelottery);
			lelottery.Click += delegate {
				OpenLottery();
			};

			linbox = FindViewById <LinearLayout> (Resource.Id.linbox);
			linbox.Click += delegate {

				OpenInbox();

			};


			// "firstyask" reads as "0" until it has been written with another value. Until then
			// the first-ask screen comes first.
			Android.Content.ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", Android.Content.FileCreationMode.Private);
			string firstask = prefs.GetString("firstyask", "0");

			if (firstask == "0") {

				OpenAskPlain ();

			} else if (MyData == "") {

				 OpenHome ();
			} else {
				 OpenInbox ();
			}

			// The registration service starts only when Play Services report success. Otherwise a
			// toast is shown and it is not started.
			if (IsPlayServicesAvailable())
			{
				var intent = new Intent(this, typeof (registration_intent_service));
				StartService(intent);
			}

		}

		/// <summary>
		/// Fire-and-forget. Called from the UI thread, the code after the await runs there too, so
		/// ready is never set concurrently.
		/// </summary>
		public async void OneSecDelay() {

			await System.Threading.Tasks.Task.Delay (1*1000);
			ready = true;

		}

		public void OpenHome() {

			if (ready) {
				ready = false;

				place = "Home";

				var transaction = SupportFragmentManager.BeginTransaction ();

				home_frag fragment = new home_frag ();
				transaction.Replace (Resource.Id.safas, fragment, "Home");
				// CommitAllowingStateLoss lets the swap run even after the activity state has been
				// saved. A transaction made then is not restored with that state.
				transaction.CommitAllowingStateLoss ();

				btnhome.SetImageResource(Resource.Drawable.ionicons_home_32_a);		
				btnmerch.SetImageResource(Resource.Drawable.ionicons_briefcase_32_b);		
				history.SetImageResource(Resource.Drawable.ionicons_chatbubbles_32_b);		
				inbox.SetImageResource(Resource.Drawable.ionicons_email_32_d);	

			OneSecDelay ();
			}
		}

		public bool IsPlayServicesAvailable()
		{
			// Any result other than Success returns false. Errors the user can resolve show the
			// platform's own message, others a generic notice.
			int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable (this);
			if (resultCode != ConnectionResult.Success)
			{
				if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
					Toast.MakeText(this, GoogleApiAvailability.Instance.GetErrorString(resultCode),ToastLength.Short).Show();
				else
				{
					Toast.MakeText(this, "Please note: this device is not fully supported",ToastLength.Short).Show();
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		public void DisplayNotification() {


			var intent = new Intent(this, typeof (login_frag));
			intent.AddFlags (ActivityFlags.ClearTop);

			// OneShot: the pending intent can be sent only once.
			var pendingIntent = PendingIntent.GetActivity (this, 0, intent, PendingIntentFlags.OneShot);


			Notification.BigTextStyle textStyle = new Notification.BigTextStyle();
			textStyle.BigText ("Congratulations, you just received a new Flexi-Life E-Lottery ticket!");

			var builder = new Notification.Builder (this)
				.SetSmallIcon (Resource.Drawable.login_lock)
				.SetContentTitle ("Flexi-Life")
				.SetContentText ("Congratulations, you just received a new Flexi- Life E - Lottery ticket!")
				.SetAutoCancel (true)
				.SetStyle (textStyle)
				.SetSound (RingtoneManager.GetDefaultUri (RingtoneType.Notification))
				.SetContentIntent (pendingIntent);

			// Next(0,9999) gives an id from 0 to 9998. A new id adds a notification; an id already
			// in use replaces that notification.
			int rnum = rnd.Next(0,9999);

			// Build the notification:

			// Get the notification manager:
			NotificationManager notificationManager =
				GetSystemService (Android.Content.Context.NotificationService) as NotificationManager;

			// Publish the notification:
			notificationManager.Notify (rnum, builder.Build());


		}


		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// Lets the toggle open or close the drawer from the home button. Its result is
			// ignored, so base handling always runs too.
			mDrawerToggle.OnOptionsItemSelected(item);
			return base.OnOptionsItemSelected(item);
		}

		public void DrawerItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e) {

			int numval = e.Position;

			// Log out clears "id" and sets "prome" to "0". login_frag checks both of these to
			// decide whether to skip its form.
			if (numval == 0) {

				Android.Content.ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", Android.Content.FileCreationMode.Private);

				var editor = prefs.Edit();
				editor.PutString("id", "");
				editor.PutString("prome", "0");
				// Commit writes synchronously, so the login screen started next reads the cleared
				// values.
				editor.Commit();

				// Start the new activity

				this.StartActivity(typeof(login_frag));
				// Finished so that Back from the login screen does not return here.
				this.Finish();
			} else if (numval == 1) {

				OpenExplain ();
			}

			mDrawerLayout.CloseDrawers ();


		}

		/// <summary>
		/// Called from the inbox list's item click. The three strings go to the read fragment's
		/// constructor.
		/// </summary>
		public void OpenInboxRead(string subj, string txt, string pic) {

			if (ready) {
				ready = false;

				place = "Read";

				var transaction = SupportFragmentManager.BeginTransaction ();

				inbox_read_frag fragment = new inbox_read_frag (subj,txt,pic);
				transaction.Replace(Resource.Id.safas, fragment, "Read");
				transaction.CommitAllowingStateLoss();

				OneSecDelay ();

			}

		}

		public void OpenAskPlain() {

			if (ready) {
				ready = false;

				place = "Askplain";

				var transaction = SupportFragmentManager.BeginTransaction();

				first_ask_fragment fragment = new first_ask_fragment ();
				transaction.Replace(Resource.Id.safas, fragment, "Askplain");
				transaction.CommitAllowingStateLoss();

				OneSecDelay ();

			}

		}

		public void OpenExplain() {

			if (ready) {
				ready = false;

				place = "Explain";

				var transaction = SupportFragmentManager.BeginTransaction();

				Explain_Flexi fragment = new Explain_Flexi ();
				transaction.Replace(Resource.Id.safas, fragment,"Explain");
				transaction.CommitAllowingStateLoss();

				OneSecDelay ();

			}

		}

		public void OpenInbox() {

			if (ready) {
				ready = false;

				place = "Inbox";

				var transaction = SupportFragmentManager.BeginTransaction();

				Inbox_frag fragment = new Inbox_frag ();
				transaction.Replace(Resource.Id.safas, fragment, "Inbox");
				transaction.CommitAllowingStateLoss();

				btnhome.SetImageResource(Resource.Drawable.ionicons_home_32_b);		
				btnmerch.SetImageResource(Resource.Drawable.ionicons_briefcase_32_b);		
				history.SetImageResource(Resource.Drawable.ionicons_chatbubbles_32_b);		
				inbox.SetImageResource(Resource.Drawable.ionicons_email_32_a);	

				OneSecDelay ();

			}

		}

		public void OpenLottery() {

			if (ready) {
				ready = false;

				place = "Lottery";

				var transaction = SupportFragmentManager.BeginTransaction();

				Lottery_frag fragment = new Lottery_frag ();
				transaction.Replace(Resource.Id.safas, fragment, "Lottery");
				transaction.CommitAllowingStateLoss();

				btnhome.SetImageResource(Resource.Drawable.ionicons_home_32_b);				
				btnmerch.SetImageResource(Resource.Drawable.ionicons_briefcase_32_b);				
				history.SetImageResource(Resource.Drawable.ionicons_chatbubbles_32_b);	
				inbox.SetImageResource(Resource.Drawable.ionicons_email_32_d);	

				OneSecDelay ();

			}
		}

		public void OpenMerchants() {

			if (ready) {
				ready = false;

				place = "Merchants";

				var transaction = SupportFragmentManager.BeginTransaction();

				merchant_frag fragment = new merchant_frag ();
				transaction.Replace(Resource.Id.safas, fragment, "Merchants");
				transaction.CommitAllowingStateLoss();

				btnhome.SetImageResource(Resource.Drawable.ionicons_home_32_b);				
				btnmerch.SetImageResource(Resource.Drawable.ionicons_briefcase_32_a);				
				history.SetImageResource(Resource.Drawable.ionicons_chatbubbles_32_b);	
				inbox.SetImageResource(Resource.Drawable.ionicons_email_32_d);	

				OneSecDelay ();


			}


		}

		public void OpenHistory() {

			if (ready) {
				ready = false;

				place = "History";

				var transaction = SupportFragmentManager.BeginTransaction();

				history_frag fragment = new history_frag ();
				transaction.Replace(Resource.Id.safas, fragment, "History");
				transaction.CommitAllowingStateLoss();

				btnhome.SetImageResource(Resource.Drawable.ionicons_home_32_b);				
				btnmerch.SetImageResource(Resource.Drawable.ionicons_briefcase_32_b);				
				history.SetImageResource(Resource.Drawable.ionicons_chatbubbles_32_a);				
				inbox.SetImageResource(Resource.Drawable.ionicons_email_32_d);		

				OneSecDelay ();



			}
		}
		public override void OnBackPressed()
		{
			// Back from a message returns to the inbox, Back from home closes the activity, and
			// anything else goes home. ready is forced true so Back also works inside the
			// one-second lockout.
			if(place == "Read")
			{
				ready = true;	
				OpenInbox();	
			} else if(place == "Home")
			{
				this.Finish();	
			} else
			{
				ready = true;	
				OpenHome();	
			}
		}


	}
}

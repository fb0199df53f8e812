using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using Android.OS;
using Android.Widget;

namespace Aldeza
{
	/// <summary>
	/// Launcher splash. NoHistory keeps it off the back stack, so Back from the login screen never
	/// returns here.
	/// </summary>
	[Activity(Label = "Flexi-Life", MainLauncher = true, Icon = "@drawable/icon", NoHistory = true)]						
	public class intro_splash : AppCompatActivity
	{


		/// <summary>
		/// Requested together, but only WriteExternalStorage decides whether startup goes on.
		/// </summary>
		private readonly string[] Permissionslist =
		{			
			Android.Manifest.Permission.Internet,
			Android.Manifest.Permission.ReceiveBootCompleted,
			Android.Manifest.Permission.WriteExternalStorage,
			Android.Manifest.Permission.ReadExternalStorage,
			Android.Manifest.Permission.AccessNetworkState,
			Android.Manifest.Permission.ReadPhoneState
		};

		const int RequestPermissionsId = 0;

		/// <summary>
		/// Set just before the permission dialog opens. Closing the dialog resumes the activity,
		/// and that resume must not start the flow again.
		/// </summary>
		bool asked;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.intro_frag);

		}

		protected override async void OnResume()
		{
			
			base.OnResume();

			// the resume that follows the permission prompt: its answer is handled in OnRequestPermissionsResult
			if (asked) {
				asked = false;
				return;
			}

			// Before Android 6.0 permissions are granted at install time, so startup goes ahead
			// without a check.
			if(Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M){

				// Runs on a pool thread. SimulateStartup waits and then opens the login screen.
				System.Threading.Tasks.Task startupWork = new System.Threading.Tasks.Task(() => { SimulateStartup(); });
				startupWork.Start();

			}else{

				if(this.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
				{
					System.Threading.Tasks.Task startupWork = new System.Threading.Tasks.Task(() => { SimulateStartup(); });
					startupWork.Start();

				} else {

					await GetPermission ();

				}

			}


		}

		/// <summary>
		/// Empty on purpose: Back is ignored while the splash is shown.
		/// </summary>
		public override void OnBackPressed() {
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			// if we get some kind of request meaning something is missing
			if (requestCode == RequestPermissionsId)
			{
				
				// grantResults follows the order of permissions, so WriteExternalStorage is found
				// by its index there. An empty array means the request was cancelled.
				if (grantResults.Length > 0 && grantResults[System.Array.IndexOf(permissions, Android.Manifest.Permission.WriteExternalStorage)] == Android.Content.PM.Permission.Granted)
				{
					// if the user DID give us the storage permission

					StartActivity(new Intent(Android.App.Application.Context, typeof(login_frag)));

				} else {
					// if the user DID'T give us the storage permission
					Toast.MakeText(this, "Permission is denied...", ToastLength.Long).Show();

				}

			}
		}

		private async void SimulateStartup()
		{
			
			// Keeps the splash visible for two seconds.
			await System.Threading.Tasks.Task.Delay(1000*2);

			StartActivity(new Intent(Android.App.Application.Context, typeof(login_frag)));


		}

		private async System.Threading.Tasks.Task GetPermission()
		{
			if(this.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
			{
				return;
			}

			// PERMISSION has not granted and
			// this bool cant be true if it is called the first time
			if(ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
			{
				// After an earlier denial only this toast is shown, without a dialog, and startup
				// stops here.
				Toast.MakeText(this, "Please allow permissions...", ToastLength.Long).Show();

				return;
			}


			// call the permision alert for the first time
			asked = true;
			// The request code must equal RequestPermissionsId, which OnRequestPermissionsResult
			// checks.
			RequestPermissions(Permissionslist, RequestPermissionsId);
		}
	}
}

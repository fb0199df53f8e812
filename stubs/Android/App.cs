// Stand-in for Android.App and Android.Manifest of Mono.Android: activities, services,
// notifications and the attributes the build writes into the manifest; the work is the device's.
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string Internet = "android.permission.INTERNET";
			public const string ReceiveBootCompleted = "android.permission.RECEIVE_BOOT_COMPLETED";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
		}
	}
}

namespace Android.App
{
	public class Activity : Context
	{
		public Intent Intent { get; set; }
		internal View Content;
		internal bool Finished;

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }

		protected internal virtual void OnResume() { }

		public virtual void OnBackPressed() => Finish();

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public void SetContentView(int layoutResID) => Content = LayoutInflater.From(this).Inflate(layoutResID, null);

		public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

		public void Finish() => Dev.Finish(this);

		public void RunOnUiThread(Action action) => Dev.RunOnUiThread(action);

		public Permission CheckSelfPermission(string permission) => Dev.Check(permission);

		public bool ShouldShowRequestPermissionRationale(string permission) => Dev.Rationale(permission);

		public void RequestPermissions(string[] permissions, int requestCode) => Dev.Request(this, permissions, requestCode);
	}

	public static class Application
	{
		public static Context Context => Device.Current.AppContext;
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

	[Flags]
	public enum StartCommandFlags { None = 0 }

	public class Service : Context
	{
		public virtual void OnCreate() { }

		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public virtual IBinder OnBind(Intent intent) => null;
	}

	/// <summary>Runs OnHandleIntent on a worker thread, one intent at a time.</summary>
	public abstract class IntentService : Service
	{
		Task work = Task.CompletedTask;

		protected IntentService(string name) { }

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			lock (this) work = work.ContinueWith(_ => Dev.Guard(() => OnHandleIntent(intent)), TaskScheduler.Default);
			return StartCommandResult.NotSticky;
		}

		protected abstract void OnHandleIntent(Intent intent);
	}

	public class Notification : Java.Lang.Object
	{
		public int Id;
		public string Title, Text, BigText;
		public bool AutoCancel;
		public PendingIntent ContentIntent;

		public class Builder
		{
			readonly Notification n = new Notification();

			public Builder(Context context) { }

			public Builder SetSmallIcon(int icon) => this;

			public Builder SetContentTitle(string title) { n.Title = title; return this; }

			public Builder SetContentText(string text) { n.Text = text; return this; }

			public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }

			public Builder SetStyle(BigTextStyle style) { n.BigText = style.Text; return this; }

			public Builder SetSound(Net.Uri sound) => this;

			public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }

			public Notification Build() => n;
		}

		public class BigTextStyle
		{
			internal string Text;

			public BigTextStyle BigText(string text) { Text = text; return this; }
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) => Device.Current.Notify(id, notification);
	}

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000 }

	public class PendingIntent : Java.Lang.Object
	{
		internal Intent intent;
		bool oneShot, sent;

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
			=> new PendingIntent { intent = intent, oneShot = flags.HasFlag(PendingIntentFlags.OneShot) };

		public void Send()
		{
			if (oneShot && sent) return;
			sent = true;
			Device.Current.StartActivity(intent);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }

		public string[] Actions { get; }
	}
}

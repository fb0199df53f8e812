// Stand-in for Java.Lang, Android.Content, Android.OS, Android.Runtime, Android.Net and
// Android.Media of Mono.Android, as far as the app calls them; the work is the device's.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
	public class Object { }
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string NotificationService = "notification";
		internal readonly Device Dev = Device.Current;

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Dev.Prefs(name);

		public void StartService(Intent service) => Dev.StartService(service);

		public object GetSystemService(string name) => name == NotificationService ? new App.NotificationManager() : null;

		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		public void StartActivity(Intent intent) => Dev.StartActivity(intent);
	}

	[Flags]
	public enum ActivityFlags { ClearTop = 0x4000000 }

	public enum FileCreationMode { Private = 0 }

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		internal readonly Type Component;
		internal readonly Net.Uri Data;
		internal ActivityFlags Flags;
		readonly Dictionary<string, string> extras = new Dictionary<string, string>();

		public Intent(Context packageContext, Type type) { Component = type; }

		public Intent(string action, Net.Uri uri = null) { Action = action; Data = uri; }

		public string Action { get; set; }

		public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;

		public Intent PutExtra(string name, string value) { extras[name] = value; return this; }

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
	}
}

namespace Android.Content.PM
{
	public enum Permission { Granted = 0, Denied = -1 }
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public string GetString(string key) => Values.TryGetValue(key, out var v) ? v : null;
	}

	public enum BuildVersionCodes { M = 23 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => (BuildVersionCodes)Device.Current.SdkInt;
		}
	}

	public interface IBinder { }
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName) { FullName = fullName; }

		public string FullName { get; }
		public bool IsApplication { get; set; }
	}
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		string text;

		public static Uri Parse(string uriString) => new Uri { text = uriString };

		public override string ToString() => text;
	}
}

namespace Android.Media
{
	public enum RingtoneType { Notification = 2 }

	public static class RingtoneManager
	{
		public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/notification_sound");
	}
}

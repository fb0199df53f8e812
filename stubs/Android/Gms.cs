// Stand-in for Google Play services (GCM, instance ID) on the device: no messaging server and
// no network; the token, its topics and the delivery of messages are the device's.
using System;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
	}

	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

		public bool IsUserResolvableError(int errorCode) => false;

		public string GetErrorString(int errorCode) => "Google Play services error " + errorCode;
	}
}

namespace Android.Gms.Gcm
{
	public static class GoogleCloudMessaging
	{
		public const string InstanceIdScope = "GCM";
	}

	public class GcmListenerService : Android.App.Service
	{
		public virtual void OnMessageReceived(string from, Bundle data) { }
	}

	public class GcmPubSub : Java.Lang.Object
	{
		Device dev;

		public static GcmPubSub GetInstance(Context context) => new GcmPubSub { dev = context.Dev };

		public void Subscribe(string registrationToken, string topic, Bundle extras)
		{
			if (!topic.StartsWith("/topics/")) throw new ArgumentException("not a topic: " + topic);
			lock (dev.Topics)
			{
				if (registrationToken != dev.Token) throw new System.IO.IOException("token is not valid");
				dev.Topics.Add(topic);
			}
		}
	}
}

namespace Android.Gms.Iid
{
	public class InstanceID : Java.Lang.Object
	{
		Device dev;

		public static InstanceID GetInstance(Context context) => new InstanceID { dev = context.Dev };

		public string GetToken(string authorizedEntity, string scope, Bundle extras)
		{
			lock (dev.Topics) return dev.Token ??= Guid.NewGuid().ToString("N");
		}
	}

	public class InstanceIDListenerService : Android.App.Service
	{
		public virtual void OnTokenRefresh() { }
	}
}

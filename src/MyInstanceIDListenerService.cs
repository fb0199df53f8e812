using Android.App;
using Android.Content;
using Android.Gms.Iid;


namespace Aldeza
{
  [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    class MyInstanceIDListenerService : InstanceIDListenerService
    {
        // A new token must be subscribed to the topic again, so registration is rerun.
        public override void OnTokenRefresh()
        {

            var intent = new Intent(this, typeof(registration_intent_service));
            StartService(intent);
        }
    }
}

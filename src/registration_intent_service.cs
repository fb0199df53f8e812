using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Iid;
using Android.Gms.Gcm;
using System.Net.Http;


namespace Aldeza
{
    [Service(Exported = false)]
    public class registration_intent_service : IntentService
    {

        static object locker = new object();

        public registration_intent_service() : base("RegistrationIntentService") {}
        protected override void OnHandleIntent(Intent intent)
        {

                try
                {
                    // The lock is static so overlapping requests fetch and subscribe one at a
                    // time.
                    lock (locker) // make sure our GetToken -> SubscribeToken process is safe.
                    {
                        // initial token refresh (token can refreshed later) flow initialized in MyInstanceIDListenerService.OnTokenRefresh
                        var instanceID = InstanceID.GetInstance(this); // global instance ID
                        // Fetches the token for this sender; this is a blocking network call,
                        // acceptable on the IntentService worker thread.
                        var token = instanceID.GetToken("YOUR_GCM_SENDER_ID", GoogleCloudMessaging.InstanceIdScope, null);


                        // subscribe token -> global id
                        Subscribe(token);
            }
            }
                catch (System.Exception)
                {
              
                }
        }
        void SendRegistrationToAppServer(string token) { }

        void Subscribe(string token)
        {

            var pubSub = GcmPubSub.GetInstance(this);
            // Subscribing to the topic is what makes the listener receive "/topics/global"
            // messages.
            pubSub.Subscribe(token, "/topics/global", null);
        }
    }
}

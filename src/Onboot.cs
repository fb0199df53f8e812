using Android.App;
using Android.Content;


namespace Aldeza
{
    /// <summary>
    /// Registration is repeated after reboot so the device stays subscribed.
    /// </summary>
    [BroadcastReceiver(Enabled = true), IntentFilter(new[] { Intent.ActionBootCompleted })]
    class Onboot : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Guards against other broadcasts reaching this receiver.
            if (intent.Action == Intent.ActionBootCompleted) // Boot Completed!
            {
                context.StartService(new Intent(context, typeof(registration_intent_service)));
            }
        }
    }
}

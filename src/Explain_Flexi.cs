/*
 * Fragment with three buttons. Two of them open fixed web pages through an ActionView intent, and
 * the third asks the hosting MainActivity to show its home screen.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;

namespace Aldeza
{
    public class Explain_Flexi : Fragment
    {

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.explain_flexi_confirm, container, false);

            Button fb = view.FindViewById<Button>(Resource.Id.fbBtn);
            Button video = view.FindViewById<Button>(Resource.Id.videoBtn);
            Button greatBtn = view.FindViewById<Button>(Resource.Id.greatBtn);

            // Each link parses a fixed URI into an ActionView intent and leaves the choice of app
            // to Android. StartActivity throws ActivityNotFoundException if no installed app can
            // handle it.
            video.Click += (object sender, EventArgs e) =>
            {
                var uri = Android.Net.Uri.Parse("https://www.facebook.com/examplebrand/videos/000000000000000/");
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                StartActivity(intent);


            };

            fb.Click += (object sender, EventArgs e) =>
            {
                var uri = Android.Net.Uri.Parse("https://www.facebook.com/examplebrand/");
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                StartActivity(intent);


            };

            // The cast requires the fragment to be hosted by MainActivity. Any other host makes
            // this click throw InvalidCastException.
            greatBtn.Click += (object sender, EventArgs e) =>
            {
                ((MainActivity)Activity).OpenHome();
            };
            return view;
        }

        
    }
}

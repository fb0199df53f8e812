/*
 * First-run prompt with two buttons. Both first record in the private shared preferences that the
 * prompt was answered. Then one button asks MainActivity to show the explanation screen and the
 * other to show the home screen.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;

using Android.Runtime;
using Android.Support.V4.App;

namespace Aldeza
{
    public class first_ask_fragment : Android.Support.V4.App.Fragment
    {

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.initialactivity, container, false);

            Button alright = view.FindViewById<Button>(Resource.Id.alrightBtn);
            Button nextTime = view.FindViewById<Button>(Resource.Id.nextimeBtn);

            // registerFirst runs before navigation, so the flag is saved even if the next screen
            // fails to open.
            nextTime.Click += (object sender, EventArgs e) =>
            {
                registerFirst();
                ((MainActivity)Activity).OpenExplain();
                
                
            };

            alright.Click += (object sender, EventArgs e) =>
            {
                registerFirst();
                ((MainActivity)Activity).OpenHome();
            };
            return view;
        }

        /// <summary>
        /// Stores "1" under "firstyask". Commit writes synchronously, so the value is on disk
        /// before the button handler moves on.
        /// </summary>
        public void registerFirst()
        {

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
            ISharedPreferencesEditor prefEditor = prefs.Edit();

            
            prefEditor.PutString("firstyask", "1");

            prefEditor.Commit();

            

            



        }
    }
}

using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Android.Graphics.Drawables;
using Android.Locations;
using Android.Provider;
using Android.Database;

using Android.Graphics;

using Android.Media;
using Android.Views.Animations;
using Android.Webkit;


namespace Aldeza
{
	public class first_ask_fragment : Android.Support.V4.App.Fragment
	{

		public override void OnCreate(Bundle savedInstanceState)
		{

			base.OnCreate(savedInstanceState);


		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			View rootView = inflater.Inflate(Resource.Layout.firstasking, container, false);

			Button btn1 = rootView.FindViewById<Button>(Resource.Id.cont);


			btn1.Click += (object s, EventArgs e) => {

				ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
				var editor = prefs.Edit();
				editor.PutString("firstyask", "1");
				editor.Commit();

				((MainActivity)this.Activity).OpenHome();
			};


			return rootView;

		}

	}
}

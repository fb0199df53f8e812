using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Aldeza
{
	public class Explain_Flexi : Android.Support.V4.App.Fragment
	{

		public override void OnCreate(Bundle savedInstanceState)
		{

			base.OnCreate(savedInstanceState);


		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			View rootView = inflater.Inflate(Resource.Layout.explainn, container, false);

			TextView tvt1 = rootView.FindViewById<TextView>(Resource.Id.sub);
			TextView tvt2 = rootView.FindViewById<TextView>(Resource.Id.txt);

			tvt1.Typeface = Typeface.CreateFromAsset (Application.Context.Assets, "ArchitectsDaughter.ttf");
			tvt2.Typeface = Typeface.CreateFromAsset (Application.Context.Assets, "EagleLake-Regular.ttf");

			return rootView;

		}


	}
}

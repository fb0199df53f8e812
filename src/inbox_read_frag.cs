using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using System.IO;

using ModernHttpClient;
using System.Net.Http;
using System.Threading.Tasks;


namespace Aldeza
{
	/// <summary>
	/// Shows a single message: subject and text, plus a picture loaded from the pic URL.
	/// </summary>
	public class inbox_read_frag : Android.Support.V4.App.Fragment
	{
		
			public string subj;
			public string txt;
			public string pic;

			public ImageView picview;

			/// <summary>
			/// Parameterless form used when the system recreates the fragment. subj, txt and pic
			/// are then null.
			/// </summary>
			public inbox_read_frag() { }

			public inbox_read_frag(string s,string t,string p)
			{
				this.subj = s;
				this.txt = t;
				this.pic = p;
			}


			public override void OnCreate(Bundle savedInstanceState)
			{

				base.OnCreate(savedInstanceState);


			}

			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{

				View rootView = inflater.Inflate(Resource.Layout.inbox_single, container, false);

				TextView subjview = rootView.FindViewById<TextView>(Resource.Id.sub);
				TextView txtview = rootView.FindViewById<TextView>(Resource.Id.txt);

				picview = rootView.FindViewById<ImageView>(Resource.Id.dashnodebackgroundimage);

				subjview.Text = subj;
				txtview.Text = txt;

				LoadPicture ();

				return rootView;

			}

		/// <summary>
		/// async void, so every exception is caught here. That includes the Uri constructor
		/// throwing on a null or malformed pic.
		/// </summary>
		public async void LoadPicture(){

			try {

				Bitmap imageBitmap = null;


				imageBitmap = await GetImageBitmapFromUrl (new System.Uri (pic));
				// Runs on the UI thread, because this await has no ConfigureAwait(false). A null
				// result clears the image.
				this.picview.SetImageBitmap (imageBitmap);


			} catch {
				if (this.Context != null)
					Toast.MakeText (this.Context, "Error loading picture...", ToastLength.Short).Show ();
			}


		}



		/// <summary>
		/// Returns null on a non-success status or on any exception.
		/// </summary>
		public async Task<Bitmap> GetImageBitmapFromUrl(System.Uri url)
		{

			try
			{

				var client = new HttpClient(new ModernHttpClient.NativeMessageHandler()); //set http handler

				HttpResponseMessage response = null;

				// ConfigureAwait(false): the download and decode need no UI thread. LoadPicture's
				// own await brings the result back to it.
				response = await client.GetAsync(url).ConfigureAwait(false); // get url with GET method async

				if (response.IsSuccessStatusCode)
				{
					using (Stream data = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))// try to load web content streamed
					{
						// DecodeStreamAsync yields null when the data cannot be decoded as an
						// image.
						Bitmap bitmap = await BitmapFactory.DecodeStreamAsync(data).ConfigureAwait(false); // set bitmap from the streamed web content
						return bitmap;
					}
				}


			}catch {
				if (this.Context != null)
					Toast.MakeText(this.Context, "Error loading picture...", ToastLength.Short).Show();
			}

			return null;
		}

	}

}

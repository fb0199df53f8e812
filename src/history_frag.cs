/*
 * Fragment that downloads the user's transaction history as XML, using a fixed campaign_id
 * parameter. It keeps only transactions whose campaign text equals one of two fixed literals and
 * shows them in a list view through History_listview_adapter. Parsing runs in the
 * download-completed handler as a state machine over XmlReader nodes, building one transat per
 * transaction element. The view is returned immediately and the list is filled when the download
 * ends. If the request fails or the fragment is detached by then, nothing is shown.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;

using Android.Runtime;
using Android.Support.V4.App;
using System.Net;
using System.Xml;
using System.IO;
using Android.App;

namespace Aldeza
{
    public class history_frag : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Both are rebuilt on every OnCreateView. The list is handed to a new adapter only after
        /// parsing finishes.
        /// </summary>
        public ListView mlistview;
        public List<transat> list;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            string separatedString;
            View view = inflater.Inflate(Resource.Layout.askedxlist, container, false);

            // entered means the reader is inside transactions. inside means it is in a transaction
            // that is still being kept. chid means the next text node is that transaction's
            // campaign value.
            bool entered = false;
            bool inside = false;
            bool chid = false;

            list = new List<transat>();

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);
            // This is an empty string when no id is stored, and the request then carries an empty
            // account id.
            string user = prefs.GetString("id", "");

            mlistview = view.FindViewById<ListView>(Resource.Id.listView1);

            using (var webcollie = new WebClient())
            {
                webcollie.DownloadStringAsync(new Uri("https://api.clienttoolbox.com/?type=customer_balance&user_id=YOUR_API_USER&user_password=YOUR_API_PASSWORD&account_id=" + user + "&card_number=" + user + "&campaign_id=3424012101241000"));

                // All parsing and list-view updates happen inside this handler, after the whole
                // reply has arrived.
                webcollie.DownloadStringCompleted += (sender, e) =>
                {

                    // Activity is null once the fragment is detached. The check skips the parse,
                    // the adapter setup and the later Activity.RunOnUiThread call.
                    if (e.Error == null && Activity != null)
                    {

                        separatedString = e.Result;
                        using (var reader = XmlReader.Create(new StringReader(separatedString)))
                        {
                            while (reader.Read())
                            {
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        if (reader.Name.ToString() == "transactions")
                                        {
                                            entered = true;
                                        }
                                        else if (entered == true)
                                        {
                                            // Each transaction element appends a fresh transat.
                                            // Every later element and text step writes to the last
                                            // entry, at index list.Count - 1.
                                            if (reader.Name.ToString() == "transaction")
                                            {
                                                inside = true;
                                                list.Add(new transat());
                                            }

                                            if (inside == true)
                                            {
                                                if(reader.Name.ToString() == "campaign")
                                                {
                                                    chid = true;
                                                }
                                                // State slots 0 to 5 stand for id, date,
                                                // authorization, redeemed, amount and user_name. An
                                                // element sets its slot to 1, and the next text node
                                                // stores the value and sets it to 2.
                                                if (reader.Name.ToString() == "id")
                                                {
                                                    list[(list.Count - 1)].state[0] = 1;
                                                }

                                                if (reader.Name.ToString() == "date")
                                                {
                                                    list[(list.Count - 1)].state[1] = 1;
                                                }
                                                if (reader.Name.ToString() == "authorization")
                                                {
                                                    list[(list.Count - 1)].state[2] = 1;
                                                }

                                                if (reader.Name.ToString() == "redeemed")
                                                {
                                                    list[(list.Count - 1)].state[3] = 1;
                                                }
                                                if (reader.Name.ToString() == "amount")
                                                {
                                                    list[(list.Count - 1)].state[4] = 1;
                                                }
                                                if (reader.Name.ToString() == "user_name")
                                                {
                                                    list[(list.Count - 1)].state[5] = 1;
                                                }

                                            }
                                        }
                                        break;

                                    case XmlNodeType.Text:
                                        // Every slot still at 1 takes this same text. Normally
                                        // just one is pending, because each field's text follows
                                        // its own element.
                                        if (inside == true)
                                        {
                                            if (list[(list.Count - 1)].state[0] == 1)
                                            {
                                                list[(list.Count - 1)].id = reader.Value.ToString();
                                                list[(list.Count - 1)].state[0] = 2;
                                            }

                                            if (list[(list.Count - 1)].state[1] == 1)
                                            {
                                                list[(list.Count - 1)].date = reader.Value.ToString();
                                                list[(list.Count - 1)].state[1] = 2;
                                            }
                                            if (list[(list.Count - 1)].state[2] == 1)
                                            {
                                                list[(list.Count - 1)].auth = reader.Value.ToString();
                                                list[(list.Count - 1)].state[2] = 2;
                                            }

                                            if (list[(list.Count - 1)].state[3] == 1)
                                            {
                                                list[(list.Count - 1)].redeem = reader.Value.ToString();
                                                list[(list.Count - 1)].state[3] = 2;
                                            }

                                            if (list[(list.Count - 1)].state[4] == 1)
                                            {
                                                list[(list.Count - 1)].amount = reader.Value.ToString();
                                                list[(list.Count - 1)].state[4] = 2;
                                            }
                                            if (list[(list.Count - 1)].state[5] == 1)
                                            {
                                                list[(list.Count - 1)].company = reader.Value.ToString();
                                                list[(list.Count - 1)].state[5] = 2;
                                            }

                                            // The campaign value decides the entry's fate. Either
                                            // literal keeps it, while any other text removes it
                                            // and clears inside, so the rest of that transaction
                                            // is skipped until the next transaction element. A
                                            // transaction with no campaign element stays in the
                                            // list.
                                            if(chid == true)
                                            {
                                                if(reader.Value.ToString() == "1334510611625117" || reader.Value.ToString() == "3424012101241000")
                                                {
                                                    chid = false;
                                                }
                                                else
                                                {
                                                    list.RemoveAt(list.Count - 1);
                                                    chid = false;                                                    
                                                    inside = false;
                                                }
                                            }

                                        }
                                        break;
                                    

                                    case XmlNodeType.EndElement:
                                        // Closing a transaction stops field capture. Closing
                                        // transactions stops new entries, so transaction elements
                                        // outside that block are never added.
                                        if (reader.Name.ToString() == "transaction")
                                        {
                                            inside = false;
                                           
                                        }
                                        if (reader.Name.ToString() == "transactions")
                                        {
                                            entered = false;
                                            
                                        }
                                        break;
                                }
                            }
                        }
                        // The fragment's Context is used to inflate rows. The list is complete at
                        // this point.
                        History_listview_adapter adapter = new History_listview_adapter(Context, list);

                        mlistview.Adapter = adapter;



                        // NotifyDataSetChanged is posted to the UI thread through the host
                        // activity.
                        Activity.RunOnUiThread(() =>
                        {
                            adapter.NotifyDataSetChanged();
                        });

                        // Rows are display-only and react to no clicks.
                        mlistview.Clickable = false;
                        mlistview.Focusable = false;
                    }
                    
                };
            }
            return view;
        }



        
    }
}

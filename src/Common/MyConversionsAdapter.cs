/*
 * Feeds saved texts into an Android list view, one row per stored record, each row with delete,
 * share, edit and copy buttons. GetView inflates the row layout once per view and caches its child
 * views in a ConversionHolder stored on the view's Tag. When a view is recycled, it rebinds the
 * holder's Id, Text and position tags. Button clicks are forwarded to the owning
 * MyConversionsActivity for copying, sharing, ads and the edit redirect. Deletion also removes the
 * record through DbOperations and edits the shared items list in place.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;


using AlertDialog = Android.Support.V7.App.AlertDialog;
namespace RenviTo.Common
{
    internal class MyConversionsAdapter : BaseAdapter<MyConversions>
    {
        /// <summary>
        /// The adapter keeps the caller's list object rather than a copy, so removing an item in
        /// the delete handler also shrinks the caller's list.
        /// </summary>
        List<MyConversions> items;
        Activity context;
        /// <summary>
        /// Owning activity; every button action calls into it.
        /// </summary>
        MyConversionsActivity mc;

        public MyConversionsAdapter(Activity context, List<MyConversions> items, MyConversionsActivity mc)
        {
            this.context = context;
            this.items = items;
            this.mc = mc;
        }

        /// <summary>
        /// The row id is simply the position, not the database Id, so ids shift after a deletion.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override MyConversions this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Android may hand back an existing row in convertView. A holder is created only when a
        /// new row is inflated, and every call rebinds text and position so a recycled row shows
        /// the item now at that position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                MyConversions item = items[position];
                ConversionHolder holder = null;

                if (view == null)
                {
                    // Inflated without a parent, so layout parameters declared on the row's root
                    // element are not applied.
                    view = context.LayoutInflater.Inflate(Resource.Layout.myconverions_entries, null);
                    holder = new ConversionHolder
                    {
                        TvMainText = view.FindViewById<TextView>(Resource.Id.tvheader),
                        BtnDelete = view.FindViewById<Button>(Resource.Id.btnDelete),
                        BtnShare = view.FindViewById<Button>(Resource.Id.btnShare),
                        BtnEdit = view.FindViewById<Button>(Resource.Id.btnEdit),
                        BtnCopy = view.FindViewById<Button>(Resource.Id.btnCopy)
                    };
                    // The holder stays attached to the view, so the same holder object follows the
                    // view through every recycle.
                    view.Tag = holder;
                }
                else
                {
                    holder = view.Tag as ConversionHolder;
                }
                holder.TvMainText.Text = item.Text;
                // The position is stored on each button under a resource-id key. Click handlers
                // read it from the clicked button at click time instead of capturing the position
                // from the first bind.
                holder.BtnDelete.SetTag(Resource.Id.btnDelete, position);
                holder.BtnShare.SetTag(Resource.Id.btnShare, position);
                holder.BtnEdit.SetTag(Resource.Id.btnEdit, position);
                holder.BtnCopy.SetTag(Resource.Id.btnEdit, position);
                // Id and Text are copied onto the holder on every bind. The handlers below read
                // them when clicked, so they act on the item last bound to this view.
                holder.Id = item.Id;
                holder.Text = item.Text;
                // Handlers are attached only on a view's first bind. Without this check, each
                // recycle would add another handler and one tap would fire several times.
                if (!holder.BtnDelete.HasOnClickListeners)
                    holder.BtnDelete.Click += (object sender, EventArgs e) =>
                    {
                        Constants.clickCount++;
                        AlertDialog.Builder alert = new AlertDialog.Builder(context);
                        alert.SetTitle("Delete");
                        alert.SetMessage("Are you sure you want to delete?");
                        alert.SetNegativeButton("Yes", (senderAlert, args) =>
                        {
                            // Both values are read when Yes is tapped: the record key comes from
                            // the holder and the list index from the button tag. For example, a
                            // tap on the third row deletes database row holder.Id and removes
                            // items[2].
                            var id = holder.Id;
                            var pos = (int)((Button)sender).GetTag(Resource.Id.btnDelete);
                            // The database row is removed before the in-memory item.
                            // NotifyDataSetChanged then rebinds the rows, so the remaining
                            // positions and tags are renumbered.
                            DbOperations.DeleteOldConversions(id);
                            items.RemoveAt(pos);

                            context.RunOnUiThread(() => { NotifyDataSetChanged(); });
                            alert.Dispose();
                            // An interstitial ad is requested whether the user confirms or
                            // declines.
                            mc.ShowInterstitialAd();

                        });
                        alert.SetPositiveButton("No", (senderAlert, args) =>
                        {
                            alert.Dispose();
                            mc.ShowInterstitialAd();
                        });
                        Dialog dialog = alert.Create();
                        dialog.Show();
                    };

                // Copy and share pass the bound text rather than a position, so they never read a
                // button tag.
                if (!holder.BtnCopy.HasOnClickListeners)
                    holder.BtnCopy.Click += delegate
                    {
                        Constants.clickCount++;
                        mc.CopyText(holder.Text);
                    };


                if (!holder.BtnShare.HasOnClickListeners)
                    holder.BtnShare.Click += delegate
                    {
                        Constants.clickCount++;
                        mc.BtnShare_Click(holder.Text);
                    };

                if (!holder.BtnEdit.HasOnClickListeners)
                    holder.BtnEdit.Click += (object sender, EventArgs e) =>
                    {
                        // The item is looked up by the tag position and handed over through the
                        // static Utility.myConversionEdit. isRedirectReqAd is set before
                        // ShowInterstitialAd so that call can see the edit request. Unlike the
                        // other three buttons, edit does not raise Constants.clickCount.
                        var pos = (int)((Button)sender).GetTag(Resource.Id.btnEdit);
                        Utility.myConversionEdit = items[pos];
                        mc.isRedirectReqAd = true;
                        mc.ShowInterstitialAd();
                    };



                return view;

            }
            catch (Exception ex)
            {
                // The report joins the full exception text, message, stack trace and source with
                // HTML line breaks.
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
            // Reached only after an exception was reported; the row is returned as far as it was
            // made, so the list view still gets a view.
            return view;
        }

        void ShowAlert(string alertTitle, string alertMsg)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(context);
                alert.SetTitle(alertTitle);
                alert.SetMessage(alertMsg);
                alert.SetNegativeButton("No", (senderAlert, args) =>
                {
                    alert.Dispose();
                });
                alert.SetPositiveButton("Yes", (senderAlert, args) =>
                {
                    alert.Dispose();
                }); ;

                Dialog dialog = alert.Create();
                dialog.Show();
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        /// <summary>
        /// Sends the report through ReportError and discards any exception from reporting, so a
        /// failed report never escapes the caller.
        /// </summary>
        private static void SendError(string errorBody)
        {
            try
            {
                ReportError.SendError("Error SpeechToText", "Database Filename: DbOperations " + errorBody);
            }
            catch (Exception ex)
            {
            }
        }

        #region Holder
        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only holds Java objects. Id and Text hold
        /// the record last bound to the row.
        /// </summary>
        class ConversionHolder : Java.Lang.Object
        {
            public int Id { get; set; }

            public string Text { get; set; }
            public TextView TvMainText { get; set; }
            public Button BtnDelete { get; set; }
            public Button BtnShare { get; set; }
            public Button BtnEdit { get; set; }
            public Button BtnCopy { get; set; }
        }
        #endregion

    }
}

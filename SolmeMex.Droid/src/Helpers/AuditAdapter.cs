/*
 * Binds a list of audit questions to rows that show the question, its guidance, a selection image
 * and a note button. GetView wires two actions per row. Tapping the row flips the item's
 * IsSelected flag and swaps the image in place. Tapping the note button opens a dialog whose text
 * is written back to Question.Comment. Both actions write straight into the supplied list, so the
 * caller sees selections and notes with no copy step. The note button is green when a comment
 * exists and red when it is null or empty, and each save path recomputes that colour.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Repositories;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;

namespace SolmeMex.Droid.Helpers
{
    class AuditAdapter : BaseAdapter<AuditHelper>
    {
        /// <summary>
        /// Held by reference, not copied: the caller's list is the one read by Count and changed by
        /// the click handlers.
        /// </summary>
        private List<AuditHelper> mItems;
        private Context mContext;
        /// <summary>
        /// Holds the note dialog most recently shown by any row. The Save, Cancel and Done handlers
        /// dismiss whatever this points to, so Show must have set it before they run.
        /// </summary>
        AlertDialog _dialog;

        public AuditAdapter(Context context, List<AuditHelper> items)
        {
            mItems = items;
            mContext = context;
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override long GetItemId(int position)
        {
            // Row ids come from the question's Id rather than the position, so an id stays tied to
            // its question.
            return mItems[position].Question.Id;
        }

        public override AuditHelper this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            // Recycled rows skip inflation. Every view below is rebound and every listener
            // reassigned, so a recycled row never keeps the previous position's state or handlers.
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listview_audit_question, null, false);
            }

            LinearLayout main = row.FindViewById<LinearLayout>(Resource.Id.audit_question_main);
            TextView txtQuestion = row.FindViewById<TextView>(Resource.Id.audit_question_question);
            TextView txtGuidance = row.FindViewById<TextView>(Resource.Id.audit_question_guidance);
            ImageView imgView = row.FindViewById<ImageView>(Resource.Id.audit_question_img);
            Button btnNote = row.FindViewById<Button>(Resource.Id.audit_question_btnNote);

            txtQuestion.Text = mItems[position].Question.Question;
            txtGuidance.Text = mItems[position].Question.Guidance;

            // Null and empty comments both count as no note and give the red colour; any other
            // text, even spaces, gives green.
            if (!string.IsNullOrEmpty(mItems[position].Question.Comment))
            {
                btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#70db70"));
            }
            else
            {
                btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ff6666"));
            }

            if (mItems[position].IsSelected)
            {
                imgView.SetImageResource(Resource.Drawable.square);
            }
            else
            {
                imgView.SetImageResource(Resource.Drawable.squareo);
            }

            // The handler closes over this binding's position and imgView. It updates the image
            // directly instead of calling NotifyDataSetChanged, so only this row redraws.
            var listener = new LocalOnclickListener();
            listener.HandleOnClick = () =>
            {
                if (mItems[position].IsSelected)
                {
                    imgView.SetImageResource(Resource.Drawable.squareo);
                    mItems[position].IsSelected = false;
                }
                else
                {
                    imgView.SetImageResource(Resource.Drawable.square);
                    mItems[position].IsSelected = true;
                }
            };

            btnNote.SetOnClickListener(new LocalOnclickListener
            {
                HandleOnClick = () =>
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(mContext);
                        LayoutInflater inflater = LayoutInflater.From(mContext);
                        View view = inflater.Inflate(Resource.Layout.textbox_note, null);

                        var txtNote = view.FindViewById<EditText>(Resource.Id.textboxNote_text);
                        var btnCancel = view.FindViewById<LinearLayout>(Resource.Id.textboxNote_btnCancel);
                        var btnSave = view.FindViewById<LinearLayout>(Resource.Id.textboxNote_btnOk);

                        txtNote.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
                        // Prefilled with the stored comment, so reopening the dialog edits the
                        // existing note instead of starting blank.
                        txtNote.Text = mItems[position].Question.Comment;
                        txtNote.EditorAction += async (object sender, TextView.EditorActionEventArgs e) =>
                        {
                            // Left false for other actions so ordinary keys still reach the
                            // EditText; it is set true only after Done or Send has saved the text.
                            e.Handled = false;
                            if (e.ActionId == Android.Views.InputMethods.ImeAction.Send || e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                            {
                                // Empty text is saved as an empty comment, which turns the button
                                // red.
                                mItems[position].Question.Comment = txtNote.Text;
                                Android.Views.InputMethods.InputMethodManager ipm = (Android.Views.InputMethods.InputMethodManager)mContext.GetSystemService(Context.InputMethodService);
                                ipm.HideSoftInputFromWindow(txtNote.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                                if (!string.IsNullOrEmpty(mItems[position].Question.Comment))
                                {
                                    btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#70db70"));
                                }
                                else
                                {
                                    btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ff6666"));
                                }
                                _dialog.Dismiss();
                                e.Handled = true;
                            }

                        };

                        // Cancel discards the typed text; Question.Comment is written only by
                        // Done, Send or Save.
                        btnCancel.Click += (v, x) =>
                        {
                            _dialog.Dismiss();
                        };

                        btnSave.Click += (y, ae) =>
                        {
                           
                                mItems[position].Question.Comment = txtNote.Text;
                                Android.Views.InputMethods.InputMethodManager ipm = (Android.Views.InputMethods.InputMethodManager)mContext.GetSystemService(Context.InputMethodService);
                                ipm.HideSoftInputFromWindow(txtNote.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                                if (!string.IsNullOrEmpty(mItems[position].Question.Comment))
                                {
                                    btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#70db70"));
                                }
                                else
                                {
                                    btnNote.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ff6666"));
                                }

                                _dialog.Dismiss();

                        };

                        alert.SetView(view);
                        // Show returns the dialog that the handlers above dismiss, so this
                        // assignment must happen before the user can press any of them.
                        _dialog = alert.Show();
                    }
            });

            row.SetOnClickListener(listener);

            return row;
        }

        /// <summary>
        /// Adapts a C# Action to Android's click interface. HandleOnClick must be set before a
        /// click arrives, because OnClick calls it without a null check.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                HandleOnClick();
            }
            public Action HandleOnClick { get; set; }
        }
    }
}

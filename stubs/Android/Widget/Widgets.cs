// Stand-in for Android.Widget's views (Mono.Android): text views, buttons, check boxes and radio groups, images,
// progress and seek bars, the video view and the layouts, each keeping its state and raising its events.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public string Hint { get; set; }
        public string Error { get; set; }
        public ImeAction ImeOptions { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        // Setting the text tells the watchers, as Android's setText does.
        public virtual string Text
        {
            get => text;
            set
            {
                var now = value ?? "";
                text = now;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public void Append(string more) => Text = text + more;
        /// <summary>
        /// Color and size are ignored here; Android applies them to the drawn text.
        /// </summary>
        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { }

        // The IME's action key (Done, Send, ...): the EditorAction handlers.
        public void OnEditorAction(ImeAction actionCode)
        {
            var e = new EditorActionEventArgs(false, actionCode);
            EditorAction?.Invoke(this, e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId) { Handled = handled; ActionId = actionId; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                OnCheckedChanged();
            }
        }

        internal virtual void OnCheckedChanged() { }

        public virtual void Toggle() => Checked = !Checked;

        // A tap toggles, then the click handlers run.
        internal override bool OnClick()
        {
            Toggle();
            base.OnClick();
            return true;
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        // A radio button is not unchecked by a tap.
        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }

        internal override void OnCheckedChanged()
        {
            for (var p = Parent; p is View v; p = v.Parent)
                if (p is RadioGroup group)
                {
                    group.ChildChecked(this);
                    return;
                }
        }
    }

    public class RadioGroup : LinearLayout
    {
        bool protect;

        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }

        public int CheckedRadioButtonId { get; private set; } = NoId;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        // The newly checked button unchecks the previous one (without the group seeing that as a change).
        internal void ChildChecked(RadioButton button)
        {
            if (protect) return;
            if (button.Checked)
            {
                protect = true;
                try
                {
                    if (CheckedRadioButtonId != NoId && CheckedRadioButtonId != button.Id && FindViewById(CheckedRadioButtonId) is RadioButton old)
                        old.Checked = false;
                }
                finally { protect = false; }
                SetChecked(button.Id);
            }
            else if (CheckedRadioButtonId == button.Id) SetChecked(NoId);
        }

        void SetChecked(int id)
        {
            if (CheckedRadioButtonId == id) return;
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
        }

        // Radio buttons get an id when added (as Android gives them); one checked in the layout becomes the group's.
        internal override void OnChildAdded(View child)
        {
            if (!(child is RadioButton b)) return;
            if (b.Id == NoId) b.Id = GenerateViewId();
            if (b.Checked) ChildChecked(b);
        }

        /// <summary>
        /// Carries nothing, whereas Mono.Android's CheckedChangeEventArgs give the group and the
        /// checked id; handlers here have to read CheckedRadioButtonId.
        /// </summary>
        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public enum ScaleType { CenterInside, FitXy }

        // What the view shows: a Bitmap or a resource id; null when none.
        internal object Image { get; private set; }

        internal void SetImage(object image) => Image = image;
        public void SetImageBitmap(Bitmap bm) => Image = bm;
        public void SetImageResource(int resId) => Image = resId == 0 ? null : (object)resId;
        /// <summary>
        /// Scale type and view bounds are ignored here; Android uses both to size and place the
        /// image.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }
        public void SetAdjustViewBounds(bool adjustViewBounds) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        int progress, max = 100;

        public ProgressBar(Context context) : base(context) { }

        public bool Indeterminate { get; set; }
        public int Max { get => max; set { max = Math.Max(0, value); if (progress > max) Progress = max; } }

        public int Progress
        {
            get => progress;
            set => SetProgress(value, false);
        }

        internal virtual void SetProgress(int value, bool fromUser)
        {
            value = Math.Max(0, Math.Min(max, value));
            if (value == progress) return;
            progress = value;
            OnProgressChanged(fromUser);
        }

        internal virtual void OnProgressChanged(bool fromUser) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// fromUser is dropped: the args carry only Progress, whereas Mono.Android's also give
        /// FromUser and the SeekBar, so a Drag and a set Progress look alike to handlers.
        /// </summary>
        internal override void OnProgressChanged(bool fromUser) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));

        // A person's drag of the thumb to that value.
        internal void Drag(int value)
        {
            SetProgress(value, true);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(int progress) { Progress = progress; }
            public int Progress { get; }
        }
    }

    // Plays nothing on the headless device.
    public class VideoView : SurfaceView
    {
        public VideoView(Context context) : base(context) { }

        public void StopPlayback() { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }
}

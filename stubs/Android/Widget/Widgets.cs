// Stand-in for Android.Widget's views (Mono.Android): text views, buttons, check boxes and radio groups, images,
// progress and seek bars, the video view and the layouts, each keeping its state and raising its events.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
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
        public ITransformationMethod TransformationMethod { get; set; }
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public float TextSize { get; private set; } = 14;
        public Color CurrentTextColor { get; private set; } = Color.Black;

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        // Setting the text tells the watchers, as Android's setText does.
        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                var now = value ?? "";
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, now.Length));
                text = now;
                TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(now)));
            }
        }

        public void Append(string more) => Text = text + more;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        // The IME's action key (Done, Send, ...): the EditorAction handlers.
        public void OnEditorAction(ImeAction actionCode)
        {
            var e = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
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

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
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

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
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

        public void Check(int id)
        {
            if (id == NoId) ClearCheck();
            else if (FindViewById(id) is RadioButton b) b.Checked = true;
        }

        public void ClearCheck()
        {
            if (CheckedRadioButtonId == NoId) return;
            if (FindViewById(CheckedRadioButtonId) is RadioButton b) b.Checked = false;
            SetChecked(NoId);
        }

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
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, id));
        }

        // Radio buttons get an id when added (as Android gives them); one checked in the layout becomes the group's.
        internal override void OnChildAdded(View child)
        {
            if (!(child is RadioButton b)) return;
            if (b.Id == NoId) b.Id = GenerateViewId();
            if (b.Checked) ChildChecked(b);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(RadioGroup group, int checkedId) { Group = group; CheckedId = checkedId; }
            public RadioGroup Group { get; }
            public int CheckedId { get; }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitEnd, FitStart, FitXy, Matrix }

        // What the view shows: a Bitmap, a Drawable or a resource id; null when none.
        internal object Image { get; private set; }
        public Bitmap Bitmap => Image as Bitmap;
        public Drawable Drawable => Image as Drawable;
        public int ImageResource => Image is int id ? id : 0;
        public ScaleType Scale { get; private set; } = ScaleType.FitCenter;
        public bool AdjustViewBounds { get; private set; }

        internal void SetImage(object image) => Image = image;
        public void SetImageBitmap(Bitmap bm) => Image = bm;
        public void SetImageDrawable(Drawable drawable) => Image = drawable;
        public void SetImageResource(int resId) => Image = resId == 0 ? null : (object)resId;
        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;
        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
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
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        internal override void OnProgressChanged(bool fromUser) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));

        // A person's drag of the thumb to that value.
        internal void Drag(int value)
        {
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            SetProgress(value, true);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }
    }

    // Plays nothing on the headless device: it keeps its path and whether it plays.
    public class VideoView : SurfaceView
    {
        public VideoView(Context context) : base(context) { }

        public string VideoPath { get; private set; }
        public bool IsPlaying { get; private set; }
        public void SetVideoPath(string path) => VideoPath = path;
        public void Start() => IsPlaying = VideoPath != null;
        public void Pause() => IsPlaying = false;
        public void StopPlayback() => IsPlaying = false;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public GravityFlags Gravity { get; set; }
            public float Weight { get; set; }
        }
    }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }
}

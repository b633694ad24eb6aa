/*
 * A Xamarin.Forms control that shows an image and a label, picks its background colour, label
 * colour and image source from its IsSelected and IsEnabled state, and passes taps to a bound
 * command. The state and appearance settings are stored as bindable properties. The constructor
 * applies the starting look from their defaults and attaches a tap handler. OnPropertyChanged
 * reapplies the look whenever IsEnabled or IsSelected changes, and shows or hides the label when
 * ButtonText changes. OnTap runs TapCommand with TapCommandParameter only while the control is
 * enabled.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomImageButton : StackLayout
    {
        #region BindableProperties

        /// <summary>
        /// ImageSrc has no default, so it starts as null. OnPropertyChanged overwrites it on every
        /// IsEnabled or IsSelected change, so a value set directly only lasts until the next state
        /// change.
        /// </summary>
        public static readonly BindableProperty ImageSrcProperty =
            BindableProperty.Create(nameof(ImageSrc), typeof(string), typeof(CustomImageButton),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(CustomImageButton), string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default is written as 12.0 because a bindable property's default must match its
        /// declared type. An int literal here would not match double.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
           BindableProperty.Create(nameof(TextSize), typeof(double), typeof(CustomImageButton), 12.0, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The f suffix is needed for the same reason: the declared type is float.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(CustomImageButton), 23.0f, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ButtonHeightProperty =
           BindableProperty.Create(nameof(ButtonHeight), typeof(double), typeof(CustomImageButton), 60.0, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ButtonWidthProperty =
           BindableProperty.Create(nameof(ButtonWidth), typeof(double), typeof(CustomImageButton), 60.0, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// This property has the same name as the IsEnabled inherited from VisualElement. The
        /// accessor below reads and writes this property, and OnPropertyChanged checks its name.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty =
          BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(CustomImageButton), true, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default is true, so a new button starts selected and uses SelectedBackgroundColor
        /// and SelectedImageSrc until IsSelected is set to false.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
          BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CustomImageButton), true, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The three colours are only read when the visuals are applied. Changing one takes effect
        /// at construction or at the next IsEnabled or IsSelected change, not at once.
        /// </summary>
        public static readonly BindableProperty EnabledBackgroundColorProperty =
          BindableProperty.Create(nameof(EnabledBackgroundColor), typeof(Color), typeof(CustomImageButton),
          Color.FromHex("#EAEAEA"), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SelectedBackgroundColorProperty =
          BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(CustomImageButton),
          Color.FromHex("#F39C93"), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DisabledBackgroundColorProperty =
          BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(CustomImageButton),
          Color.FromHex("#F0F0F0"), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The three image sources have no default and start as null. They are copied into ImageSrc
        /// according to state rather than shown directly.
        /// </summary>
        public static readonly BindableProperty UnselectedImageSrcProperty =
         BindableProperty.Create(nameof(UnselectedImageSrc), typeof(string), typeof(CustomImageButton), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SelectedImageSrcProperty =
         BindableProperty.Create(nameof(SelectedImageSrc), typeof(string), typeof(CustomImageButton), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DisabledImageSrcProperty =
         BindableProperty.Create(nameof(DisabledImageSrc), typeof(string), typeof(CustomImageButton), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(CustomImageButton), defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty TapCommandParameterProperty =
       BindableProperty.Create(nameof(TapCommandParameter), typeof(object), typeof(CustomImageButton), defaultBindingMode: BindingMode.OneWay);

        #endregion

        #region Properties
        public object TapCommandParameter
        {
            get { return GetValue(TapCommandParameterProperty); }
            set { SetValue(TapCommandParameterProperty, value); }
        }
        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set { SetValue(TapCommandProperty, value); }
        }
        public Color DisabledBackgroundColor
        {
            get { return (Color)GetValue(DisabledBackgroundColorProperty); }
            set { SetValue(DisabledBackgroundColorProperty, value); }
        }

        public Color EnabledBackgroundColor
        {
            get { return (Color)GetValue(EnabledBackgroundColorProperty); }
            set { SetValue(EnabledBackgroundColorProperty, value); }
        }

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public double ButtonWidth
        {
            get { return (double)GetValue(ButtonWidthProperty); }
            set { SetValue(ButtonWidthProperty, value); }
        }

        public double ButtonHeight
        {
            get { return (double)GetValue(ButtonHeightProperty); }
            set { SetValue(ButtonHeightProperty, value); }
        }

        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public string ImageSrc
        {
            get { return (string)GetValue(ImageSrcProperty); }
            set { SetValue(ImageSrcProperty, value); }
        }

        public string SelectedImageSrc
        {
            get { return (string)GetValue(SelectedImageSrcProperty); }
            set { SetValue(SelectedImageSrcProperty, value); }
        }

        public string UnselectedImageSrc
        {
            get { return (string)GetValue(UnselectedImageSrcProperty); }
            set { SetValue(UnselectedImageSrcProperty, value); }
        }

        public string DisabledImageSrc
        {
            get { return (string)GetValue(DisabledImageSrcProperty); }
            set { SetValue(DisabledImageSrcProperty, value); }
        }

        #endregion


        public CustomImageButton()
        {
            InitializeComponent();
            
            // Selected wins over enabled. For example, IsSelected true and IsEnabled false gives
            // SelectedBackgroundColor, and only false and false gives DisabledBackgroundColor.
            rootFrame.BackgroundColor = IsSelected ? SelectedBackgroundColor : IsEnabled ? EnabledBackgroundColor : DisabledBackgroundColor;

            // This runs before any property set from markup, so ImageSrc takes whatever
            // UnselectedImageSrc holds at that moment. Later changes to the image properties are
            // only picked up when IsEnabled or IsSelected next changes.
            ImageSrc = UnselectedImageSrc;

            // When the button is disabled, the label is painted in DisabledBackgroundColor rather
            // than a separate text colour. IsSelected has no effect here.
            ButtonTextLabel.TextColor = IsEnabled ? Color.Gray : DisabledBackgroundColor;

            // The Command wraps OnTap, so the enabled check happens at tap time rather than when
            // the recognizer is built.
            var tapRecognizer = new TapGestureRecognizer
            {
                Command = new Command(OnTap)
            };
            // The recognizer goes on root, so a tap anywhere on that element counts as a tap on
            // the button.
            root.GestureRecognizers.Add(tapRecognizer);

        }




        /// <summary>
        /// This is called once for each property change, with that property's name. The base call
        /// comes first so normal change notifications still go out.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(ButtonText))
            {
                // Null or empty text hides the label. ButtonText starts as string.Empty but only
                // triggers this when it is assigned, so an untouched button keeps whatever label
                // visibility the markup gives it.
                ButtonTextLabel.IsVisible = !string.IsNullOrEmpty(ButtonText);
            }
            if (propertyName == nameof(IsEnabled) || propertyName == nameof(IsSelected))
            {
                // This uses the same order as the constructor: selected, then enabled, then
                // disabled.
                rootFrame.BackgroundColor = IsSelected ? SelectedBackgroundColor : IsEnabled ? EnabledBackgroundColor : DisabledBackgroundColor;
                ButtonTextLabel.TextColor = IsEnabled ? Color.Gray : DisabledBackgroundColor;
                // The image order is the same: SelectedImageSrc if selected, otherwise
                // UnselectedImageSrc if enabled, otherwise DisabledImageSrc. Assigning ImageSrc
                // re-enters this method with the name ImageSrc, which matches neither branch, so
                // no loop starts.
                ImageSrc = IsSelected ? SelectedImageSrc : IsEnabled ? UnselectedImageSrc : DisabledImageSrc;
            }
        }

        private void OnTap()
        {
            // Taps made while IsEnabled is false are dropped, and a null TapCommand is skipped by
            // the null-conditional call.
            if (IsEnabled)
                TapCommand?.Execute(TapCommandParameter);
        }
    }
}

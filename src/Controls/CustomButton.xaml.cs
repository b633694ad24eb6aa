/*
 * Button whose colours and border follow a boolean active state. Five bindable properties hold the
 * state and two colour pairs. The constructor paints the active pair, and OnPropertyChanged
 * repaints whenever IsActive changes. Colours changed afterwards take effect only at the next
 * IsActive change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomButton : Button
    {
        /// <summary>
        /// Defaults to true and, like the colour properties below, binds two-way by default, so a
        /// binding can write a changed state back to its source.
        /// </summary>
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(
            nameof(IsActive),
            typeof(bool),
            typeof(CustomButton),
            true,
            BindingMode.TwoWay);

        public static readonly BindableProperty ActiveBackgroundColorProperty = BindableProperty.Create(
            nameof(ActiveBackgroundColor),
            typeof(Color),
            typeof(CustomButton),
            Color.FromHex("#F39C93"),
            BindingMode.TwoWay);

        public static readonly BindableProperty ActiveTextColorProperty = BindableProperty.Create(
            nameof(ActiveTextColor),
            typeof(Color),
            typeof(CustomButton),
            Color.White,
            BindingMode.TwoWay);

        public static readonly BindableProperty InactiveTextColorProperty = BindableProperty.Create(
            nameof(InactiveTextColor),
            typeof(Color),
            typeof(CustomButton),
            Color.Gray,
            BindingMode.TwoWay);

        public static readonly BindableProperty InactiveBackgroundColorProperty = BindableProperty.Create(
            nameof(InactiveBackgroundColor),
            typeof(Color),
            typeof(CustomButton),
            Color.White,
            BindingMode.TwoWay);

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public Color ActiveBackgroundColor
        {
            get { return (Color)GetValue(ActiveBackgroundColorProperty); }
            set { SetValue(ActiveBackgroundColorProperty, value); }
        }

        public Color ActiveTextColor
        {
            get { return (Color)GetValue(ActiveTextColorProperty); }
            set { SetValue(ActiveTextColorProperty, value); }
        }

        public Color InactiveBackgroundColor
        {
            get { return (Color)GetValue(InactiveBackgroundColorProperty); }
            set { SetValue(InactiveBackgroundColorProperty, value); }
        }

        public Color InactiveTextColor
        {
            get { return (Color)GetValue(InactiveTextColorProperty); }
            set { SetValue(InactiveTextColorProperty, value); }
        }

        /// <summary>
        /// Applies the active colours right after InitializeComponent using the property defaults,
        /// because values a consumer sets on the instance arrive only after construction;
        /// BorderWidth stays untouched until IsActive changes.
        /// </summary>
        public CustomButton()
        {
            InitializeComponent();

            BackgroundColor = ActiveBackgroundColor;
            TextColor = ActiveTextColor;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only an IsActive change repaints. For example, setting IsActive to false gives
            // InactiveTextColor (gray by default) on InactiveBackgroundColor (white) with a border
            // width of 1, and setting it back to true restores the active colours with no border.
            if (propertyName == nameof(IsActive))
            {
                TextColor = IsActive ? ActiveTextColor : InactiveTextColor;
                BackgroundColor = IsActive ? ActiveBackgroundColor : InactiveBackgroundColor;
                BorderWidth = IsActive ? 0 : 1;
            }
        }
    }
}

/*
 * Bindable row for a shopping list entry with code, name, quantity, unit and checked state; its
 * text style follows Checked.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class ShoppingListItemBindingModel : BindableBase
    {
        private string _code;
        private string _name;
        private string _quantity;
        private string _mu;
        private bool _checked;

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public string MU
        {
            get => _mu;
            set => SetProperty(ref _mu, value);
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                SetProperty(ref _checked, value);
                // TextStyle has no backing field, so its change is raised by hand each time
                // Checked is set, even when the value is unchanged.
                RaisePropertyChanged(nameof(TextStyle));
            }
        }

        /// <summary>
        /// Checked gives Strikethrough; unchecked gives None.
        /// </summary>
        public TextDecorations TextStyle => Checked ? TextDecorations.Strikethrough : TextDecorations.None;
    }
}

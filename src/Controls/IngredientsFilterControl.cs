/*
 * A Grid that shows one tappable image button for each PlanIngredient in ItemsSource. Assigning a
 * non-null list clears the grid, works out the rows and columns from the list size, and fills the
 * cells in row-major order. A tap runs ItemSelectedCommand with the tapped ingredient. It then
 * copies every item's IsSelected and IsEnabled back onto the button with the same Code, so changes
 * the command makes to those items show on the buttons.
 */
using Zalvidex.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Controls
{
    public class IngredientsFilterControl : Grid
    {
        /// <summary>
        /// The default binding mode is TwoWay.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(List<PlanIngredient>), typeof(IngredientsFilterControl), null, BindingMode.TwoWay);

        public static BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(IngredientsFilterControl), null, BindingMode.TwoWay);

        private int _rows;
        private int _columns;
        /// <summary>
        /// Holds the buttons from the last build, in ItemsSource order. OnItemSelected searches
        /// this list by ingredient Code.
        /// </summary>
        private List<CustomImageButton> _buttonsList;

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        public List<PlanIngredient> ItemsSource
        {
            get => (List<PlanIngredient>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The grid is built anew whenever ItemsSource is assigned a non-null list. Changing items
        /// inside the same list does not rebuild it.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A null assignment skips the rebuild, so the previous buttons stay on screen.
            if (propertyName == nameof(ItemsSource) && ItemsSource != null)
            {
                InitializeView();
            }
        }

        private void InitializeView()
        {
            // Clearing first removes the old buttons and row and column definitions, so a new list
            // never stacks onto the previous layout.
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            CalculateLayout();
            AppendButtons();
        }

        private void OnItemSelected(PlanIngredient ingredient)
        {
            ItemSelectedCommand?.Execute(ingredient);

            // Buttons are matched by Code, not by reference. If two items share a Code, both
            // update the first matching button.
            ItemsSource.ForEach(item =>
            {
                var button = _buttonsList?.FirstOrDefault(x => (x.TapCommandParameter as PlanIngredient)?.Code == item.Code);

                if (button is null) return;

                button.IsSelected = item.IsSelected;
                button.IsEnabled = item.IsEnabled;
            });
        }

        private void CalculateLayout()
        {
            // An even count uses two columns: 6 items give 3 rows × 2. An odd count uses three
            // columns: 7 items give ceil(7/3m) = 3 rows × 3. The decimal 3m keeps the division
            // from truncating. An empty list gives 0 rows and 2 columns.
            _rows = ItemsSource.Count % 2 == 0 ? ItemsSource.Count / 2 : (int)Math.Ceiling(ItemsSource.Count / 3m);
            _columns = ItemsSource.Count % 2 == 0 ? 2 : 3;

            for (var i = 0; i < _rows; i++)
            {
                RowDefinitions.Add(new RowDefinition());
            }

            for (var i = 0; i < _columns; i++)
            {
                // 100/_columns is integer division, giving 50 or 33. Because every column gets the
                // same star weight, the width is split evenly.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100 / _columns, GridUnitType.Star) });
            }
        }


        private void AppendButtons()
        {
            _buttonsList = GenerateButtons();
            var index = 0;

            for (var i = 0; i < _rows; i++)
            {
                for (var j = 0; j < _columns; j++)
                {
                    // Skips the cells after the last button, for example cells 8 and 9 when there
                    // are 7 items.
                    if (_buttonsList.Count >= index + 1)
                    { 
                        Children.Add(_buttonsList[index], j, i);
                    }

                    index++;
                }
            }
        }

        private List<CustomImageButton> GenerateButtons()
        {
            return ItemsSource.Select(GenerateButton).ToList();
        }

        private CustomImageButton GenerateButton(PlanIngredient ingredient)
        {
            // Each button gets its own DelegateCommand bound to OnItemSelected. It carries its
            // ingredient as TapCommandParameter, which is how OnItemSelected matches the button
            // back to an item.
            return new CustomImageButton
            {
                SelectedBackgroundColor = Color.FromHex("#F39C93"),
                EnabledBackgroundColor = Color.FromHex("#EAEAEA"),
                DisabledBackgroundColor = Color.FromHex("#FAFAFA"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ButtonHeight = 60,
                ButtonWidth = 60,
                ButtonText = ingredient.Name,
                ImageSrc = GetImageSource(ingredient),
                UnselectedImageSrc = GetImageSource(ingredient),
                SelectedImageSrc = GetSelectedImageSource(ingredient),
                DisabledImageSrc = GetDisabledImageSource(ingredient),
                TextSize = 13,
                TapCommand = new DelegateCommand<PlanIngredient>(OnItemSelected),
                TapCommandParameter = ingredient,
                IsEnabled = ingredient.IsEnabled,
                IsSelected = ingredient.IsSelected,
                CornerRadius = 23
            };
        }

        private string GetImageSource(PlanIngredient ingredient)
        {
            // The icon's resource name is built from the ingredient Code. The sibling methods add
            // _white for the selected state and _gray for the disabled state.
            return $"resource://Zalvidex.Mobile.Resources.Images.Ingredients.{ingredient.Code}_black.svg";
        }

        private string GetSelectedImageSource(PlanIngredient ingredient)
        {
            return $"resource://Zalvidex.Mobile.Resources.Images.Ingredients.{ingredient.Code}_white.svg";
        }

        private string GetDisabledImageSource(PlanIngredient ingredient)
        {
            return $"resource://Zalvidex.Mobile.Resources.Images.Ingredients.{ingredient.Code}_gray.svg";
        }
    }
}

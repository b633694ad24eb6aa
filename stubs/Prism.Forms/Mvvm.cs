// Stand-in for Prism.Forms (not served): bindable base class and view-model location.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref storage, value, null, propertyName);
        }

        /// <summary>
        /// Runs onChanged only when the value changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            onChanged?.Invoke();
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// AutowireViewModel gives a view the view model registered for it, else the one named by
    /// convention (.Views. → .ViewModels., …Page → …ViewModel), made by the application's container.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        internal static readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();

        private static readonly ConditionalWeakTable<Page, object> _viewModels = new ConditionalWeakTable<Page, object>();

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        /// <summary>
        /// The view model made for the page, not one it inherits from its parent.
        /// </summary>
        public static object GetViewModel(Page page)
        {
            return page != null && _viewModels.TryGetValue(page, out var viewModel) ? viewModel : null;
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a page gets a view model here, while Prism also wires any other view that sets
            // this property.
            if ((bool?)newValue == true && bindable is Page page)
            {
                var viewModelType = GetViewModelType(page.GetType());
                if (viewModelType != null)
                {
                    var viewModel = ((PrismApplication)Application.Current).CreateViewModel(viewModelType, page);
                    _viewModels.Add(page, viewModel);
                    page.BindingContext = viewModel;
                }
            }
        }

        private static Type GetViewModelType(Type viewType)
        {
            if (ViewModels.TryGetValue(viewType, out var registered))
            {
                return registered;
            }

            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            // The ending Page is dropped before ViewModel is added, so LoginPage maps to
            // LoginViewModel, while Prism's default keeps the full view name (LoginPageViewModel)
            // and adds only Model after a name ending in View.
            name = (name.EndsWith("Page") ? name.Substring(0, name.Length - 4) : name) + "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}

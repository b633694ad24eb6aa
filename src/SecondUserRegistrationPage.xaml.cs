using Prism.Navigation;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using IdentityModel.Client;
using Zalvidex.Mobile.Utils;
using Zalvidex.Mobile.Dto;
using Zalvidex.Mobile.Resources;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Xamarin.Forms;
using Zalvidex.Mobile;
using Zalvidex.Mobile.Views;
using Zalvidex.Mobile.Views.Templates;
using Microsoft.AppCenter.Analytics;
using Zalvidex.Mobile.ViewModels;
using Zalvidex.Mobile.Stores;
using Zalvidex.Mobile.Events;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SecondUserRegistrationPage : BaseContentPage
{
    /// <summary>
    /// Builds the page from its XAML, which is compiled ahead of time because of the
    /// XamlCompilation attribute, so markup errors show up at build rather than when the page
    /// opens.
    /// </summary>
    public SecondUserRegistrationPage()
    {
        InitializeComponent();
    }
}

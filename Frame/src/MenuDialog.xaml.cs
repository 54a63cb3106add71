/*
 * Builds a popup menu from a MenuDialogParameter: an optional centered title with a thin gray
 * separator, then one transparent button per action sheet option, all stacked in StackLayout_Item.
 * The constructor adds up the height requests of everything it adds and sizes the view to match.
 * When a button is clicked, its text is matched against the options; each matching option closes
 * the dialog through Service_界面跳转.CloseDialog before its Action runs.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDialog : ContentView
    {
        public Type _parentWindowType;
        public Type parentWindowType { get => _parentWindowType; set => _parentWindowType = value; }

        public MenuDialogParameter _menuDialogParameter;
        public MenuDialogParameter menuDialogParameter { get => _menuDialogParameter; set => _menuDialogParameter = value; }

        public MenuDialog(MenuDialogParameter menuDialogParameter, Type t)
        {
            InitializeComponent();

            parentWindowType = t;

            // With a null parameter, no items are added, HeightRequest keeps its default, and
            // menuDialogParameter is left unset.
            if (menuDialogParameter == null) { return; }
            double menuDialogHeight = 0;

            this.menuDialogParameter = menuDialogParameter;
            // The separator is added only when a title is shown.
            if (!string.IsNullOrEmpty(this.menuDialogParameter.title))
            {
                Label titleLabel = new Label();
                titleLabel.FontSize = 13;
                titleLabel.Text = this.menuDialogParameter.title;
                titleLabel.VerticalTextAlignment = TextAlignment.Center;
                titleLabel.HorizontalTextAlignment = TextAlignment.Center;
                titleLabel.HeightRequest = 40;

                BoxView boxView = new BoxView();
                boxView.Color = Color.LightGray;
                boxView.HorizontalOptions = LayoutOptions.FillAndExpand;
                boxView.HeightRequest = 0.5;

                StackLayout_Item.Children.Add(titleLabel);
                StackLayout_Item.Children.Add(boxView);

                menuDialogHeight += titleLabel.HeightRequest;
                menuDialogHeight += boxView.HeightRequest;
            }

            if (this.menuDialogParameter.actionSheetOptions != null && this.menuDialogParameter.actionSheetOptions.Count > 0)
            {
                foreach (ActionSheetOption option in this.menuDialogParameter.actionSheetOptions)
                {
                    Button btn = new Button();
                    btn.Text = option.Text;
                    btn.Clicked += Button_Clicked;
                    btn.BackgroundColor = Color.Transparent;
                    btn.HeightRequest = 40;
                    // Reads this view's WidthRequest as it stands during construction, so a width
                    // set later does not reach the buttons.
                    btn.WidthRequest = this.WidthRequest;
                    btn.FontSize = 15;

                    btn.HorizontalOptions =  LayoutOptions.StartAndExpand;

                    menuDialogHeight += btn.HeightRequest;

                    StackLayout_Item.Children.Add(btn);
                }
            }

            // The extra 10 is padding. For example, a title plus three options gives 40 + 0.5 + 3
            // × 40 + 10 = 170.5.
            this.HeightRequest = (menuDialogHeight + 10);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (menuDialogParameter.actionSheetOptions != null && menuDialogParameter.actionSheetOptions.Count > 0)
            {
                foreach (ActionSheetOption option in menuDialogParameter.actionSheetOptions)
                {
                    // Options are matched by display text, so if two options share a text,
                    // clicking either button closes the dialog and runs the action once per match.
                    if (option.Text == btn.Text)
                    {
                        await Service_界面跳转.CloseDialog();
                        if (option.Action != null) { option.Action(); }
                    }
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Carries the optional title and the options that the constructor renders as buttons.
        /// </summary>
        public class MenuDialogParameter
        {
            public string title { get; set; }
            public IList<ActionSheetOption> actionSheetOptions { get; set; }

        }
    }
}

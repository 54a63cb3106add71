/*
 * Purchase-return line view. Leaving the quantity entry runs the bound view model's command that
 * makes the quantity negative.
 */
using System;
using Xamarin.Forms;

namespace Stock
{
    public partial class EditZhangInTuiHuoView : ContentView
    {
        public EditZhangInTuiHuoView()
        {
            InitializeComponent();
        }

        //退货数量取负
        void Entry_数量_Unfocused(object sender, FocusEventArgs e)
        {
            ((EditZhangInTuiHuoViewModel)BindingContext).Dec数量Changed_Command.Execute(null);
        }
    }
}

/*
 * Minimal view model for the reorder page; its only addition is Close, which closes the current
 * window through Service_界面跳转.
 */
using System;
using Xamarin.Forms;
using Frame;

namespace Stock 
{
    public class ReorderViewModel : ViewModelBase
    {                    
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
        }

        public async void Close()
        {
            await Service_界面跳转.CloseWindows();
        }
    }
}

/*
 * Takes a list of QueryPanDianDetail items passed at initialization and exposes a copy as an
 * observable collection whose replacement raises change notification.
 */
using Frame;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using System.Collections.ObjectModel;

namespace Stock
{
    public class PanDianDetailQueryListViewModel : ViewModelBase
    {
        private ObservableCollection<QueryPanDianDetail> _PanDianDeails;

        public ObservableCollection<QueryPanDianDetail> PanDianDeails
        {
            get { return _PanDianDeails; }
            set { _PanDianDeails = value; OnPropertyChanged("PanDianDeails"); }
        }


        public override void InitializeAsync(object obj)
        {
            try
            {
                if (obj != null)
                {
                    // A non-null argument that is not this list type throws here; the catch shows
                    // its message and leaves the collection unchanged.
                    IList<QueryPanDianDetail> ls = (IList<QueryPanDianDetail>)obj;
                    PanDianDeails = new ObservableCollection<QueryPanDianDetail>(ls);
                }
            }
            catch (Exception ex)
            {
                Toast(ex.Message);
            }
            finally
            {
                // This runs after success, null input and failure alike.
                IsBusy = false;
            }
        }

    }
}

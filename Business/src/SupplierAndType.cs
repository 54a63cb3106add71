/*
 * Pairs a Supplier with a SupplierType as one bindable object. Each setter raises PropertyChanged
 * only when the whole reference is replaced; changes inside either object are reported by that
 * object's own PropertyChanged.
 */
namespace Business
{
    public class SupplierAndType: Xamarin.Forms.BindableObject
    {
        private Supplier _supplier;

        public Supplier supplier 
        {
            get => _supplier;
            set
            {
                _supplier = value;
                OnPropertyChanged(nameof(supplier));
            }
        }
        private SupplierType _supplierType;

        public SupplierType supplierType { get => _supplierType;
            set
            {
                _supplierType = value;
                OnPropertyChanged(nameof(supplierType));
            }
        }
    }
}

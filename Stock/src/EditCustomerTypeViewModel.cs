/*
 * Edits one Business.CustomerType in a dialog, or starts a new one when no object is passed in.
 * InitializeAsync copies the given record into bindable properties, turns its discount into a
 * percentage, and shows the delete button only for an existing record. Save builds a CustomerType
 * from those properties and passes it to the business layer. Save and delete each stop with a
 * toast on an error message; otherwise they send "RefreshCustomerType" through MessagingCenter and
 * close the dialog.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditCustomerTypeViewModel : ViewModelBase
    {
        public ICommand SaveCustomerType_Command
        {
            // Each read of this property builds a new Command. Returning after the error toast
            // keeps the dialog open so the input can be corrected.
            get { return new Command( async ( obj ) =>
            {
                Business.CustomerType customerType = new Business.CustomerType();
                customerType.备注 = Str备注;
                // Converts the displayed percentage back to a fraction, so 85 becomes 0.85. This
                // undoes the ×100 in InitializeAsync.
                customerType.折扣 = dec折扣 / 100;
                customerType.类型名称 = Str类型名称;
                customerType.顾客类型ID = Int顾客类型ID;
                var result = Business.Biz_所有业务.doc_顾客.Save_CustomerType( customerType );
                if ( ! string.IsNullOrEmpty( result.ErrorMessage ) )
                {
                    Toast( result.ErrorMessage );
                    return;
                }
                Toast( "保存顾客类型成功" );
                // Sent before the dialog closes so subscribers to this message can reload their
                // customer types.
                MessagingCenter.Send( this , "RefreshCustomerType" );
                await Service_界面跳转.CloseDialog();
            } ); }
        }

        public ICommand DeleteCustomerType_Command
        {
            get { return new Command( async ( obj ) =>
            {
                // Nothing is deleted unless the user picks the confirm button.
                if ( ! await ShowConfirmAsync( "确认删除顾客类型吗?" , "提示" , "确认" , "取消" ) )
                    return;
                var result = Business.Biz_所有业务.doc_顾客.Delete_CustomerType( Int顾客类型ID );
                if ( !string.IsNullOrEmpty( result.ErrorMessage ) )
                {
                    Toast( result.ErrorMessage );
                    return;
                }
                Toast( "删除顾客类型成功" );
                MessagingCenter.Send( this , "RefreshCustomerType" );
                await Service_界面跳转.CloseDialog();
            } ); }
        }

        public ICommand TextChanged_Command
        {
            get
            { return new Command( async ( obj ) =>
            {
                // Caps the entered percentage: typing 1200 shows a toast and resets the value to
                // 1000, which saves as 10. No lower bound is checked here.
                if ( dec折扣 > 1000 )
                {
                    Toast( "折扣不能大于1000%" );
                    dec折扣 = 1000;
                }
            } ); }
        }

        #region 属性

        private bool _IsShowDelete;
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set
            {
                _IsShowDelete = value;
                OnPropertyChanged( nameof(IsShowDelete) );
            }
        }
        
        private int _Int顾客类型ID;
        public int Int顾客类型ID
        {
            get { return _Int顾客类型ID; }
            set
            {
                _Int顾客类型ID = value;
                OnPropertyChanged( nameof(Int顾客类型ID) );
            }
        }

        private string _Str类型名称;
        public string Str类型名称
        {
            get { return _Str类型名称; }
            set
            {
                _Str类型名称 = value;
                OnPropertyChanged( nameof(Str类型名称) );
            }
        }

        private string _Str备注;
        public string Str备注
        {
            get { return _Str备注; }
            set
            {
                _Str备注 = value;
                OnPropertyChanged( nameof(Str备注) );
            }
        }

        private decimal _dec折扣;
        /// <summary>
        /// Holds the discount as a percentage for display, while the business object stores it as a
        /// fraction.
        /// </summary>
        public decimal dec折扣
        {
            get { return _dec折扣; }
            set
            {
                _dec折扣 = value;
                OnPropertyChanged( nameof(dec折扣) );
            }
        }
        #endregion

        public override void InitializeAsync( object obj )
        {
            if ( obj != null )
            {
                Str备注 = (obj as Business.CustomerType).备注;
                Str类型名称 = (obj as Business.CustomerType).类型名称;
                // A stored 0.85 shows as 85.
                dec折扣 = (obj as Business.CustomerType).折扣 * 100;
                Int顾客类型ID = (obj as Business.CustomerType).顾客类型ID;
                IsShowDelete = true;
            }
            else
            {
                Business.CustomerType customerType = new Business.CustomerType();
                // A new type starts at 100, which saves as a discount of 1.
                this.dec折扣 = 100;
                IsShowDelete = false;
            }
        }
    }
}

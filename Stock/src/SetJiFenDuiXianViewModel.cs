/*
 * Keeps an observable list of JiFenDuiXian_Query rows, loaded from Biz_所有业务.libOut_查询.Query_JiFen
 * with an empty argument. Commands open EditSetJiFenDuiXianViewModel as a dialog, either with a
 * selected row or with none. InitializeAsync subscribes to the "RefreshSetJiFen" message from that
 * editor and loads the list, and OnEvent_关闭页 unsubscribes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SetJiFenDuiXianViewModel : ViewModelBase
    {
        private ObservableCollection<JiFenDuiXian_Query> _SetJiFens;

        /// <summary>
        /// Each get returns a new Command. The collection is created once and then cleared in
        /// place, so bindings keep the same instance.
        /// </summary>
        public ICommand RefreshJifen_Command
        {
            get
            {
                return new Command((obj) => {
                    //查询数据
                    if (SetJiFens == null)
                    {
                        SetJiFens = new ObservableCollection<JiFenDuiXian_Query>();
                    }
                    SetJiFens.Clear();
                    var result = Biz_所有业务.libOut_查询.Query_JiFen("");
                    // On an error the toast is shown and the cleared list stays empty.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange(SetJiFens, result.Result_Data);
                    }
                });
            }
        }


        /// <summary>
        /// Each get returns a new Command.
        /// </summary>
        public ICommand QueryJiFenDetail_Command
        {
            get
            {
                return new Command(obj => {
                    // A null parameter does nothing; any other parameter must be a
                    // JiFenDuiXian_Query or the cast throws.
                    if (obj == null)
                    {
                        return;
                    }
                    JiFenDuiXian_Query jifen = (JiFenDuiXian_Query)obj;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditSetJiFenDuiXianViewModel), jifen, "修改积分设置");
                });
            }
        }

        public ICommand CreateJiFen_Command
        {
            get
            {
                return new Command(obj => {
                    // Opens the same dialog as editing, but passes null instead of a row.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditSetJiFenDuiXianViewModel), null, "新增积分设置");
                });
            }
        }




        public ObservableCollection<JiFenDuiXian_Query> SetJiFens
        {
            get
            {
                return _SetJiFens;
            }

            set
            {

                _SetJiFens = value;
                // Only replacing the collection raises this notification; Clear and AddRange
                // notify through the collection itself.
                OnPropertyChanged("SetJiFens");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            do_注册消息();
            RefreshJifen_Command.Execute(null);
        }

        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditSetJiFenDuiXianViewModel >(this, "RefreshSetJiFen");
        }

        public void do_注册消息()
        {
            MessagingCenter.Subscribe<EditSetJiFenDuiXianViewModel>(this, "RefreshSetJiFen", async (sender) =>
            {
                // Any "RefreshSetJiFen" message sent by an EditSetJiFenDuiXianViewModel reloads
                // the list.
                RefreshJifen_Command.Execute(null);
            });
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing first keeps messages from reaching this instance once its page is
            // closed.
            do_注销消息();
            return base.OnEvent_关闭页();
        }


    }
}

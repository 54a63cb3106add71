/*
 * Backs a page that lists 经营分类 records of one JingYingFenLeiType, loaded through Query_经营分类 into
 * an observable collection that the view binds to. InitializeAsync reads the requested type, sets
 * the IsShouRu and IsZhiChu display flags, and runs the refresh command. The create and edit
 * commands open an EditJingYingFenLeiViewModel dialog, and the dialog's close event runs the
 * refresh again. JYFLType is shared state: the refresh command writes it, and the create command
 * and the close handler read it.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Stock
{
    public class JingYingFenLeiViewModel : ViewModelBase
    {
        private ObservableCollection<JingYingFenLei> _JYFLitemlist;
        private JingYingFenLeiType _JYFLType;
        private bool _IsShouRu;
        private bool _IsZhiChu;
        private string _str名称;

        public ICommand Refresh收入_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // 查询经营分类信息
                    JYFLType = (JingYingFenLeiType)obj;
                    // 经营分类 (both kinds) is stored and queried as 收入分类, so later creates and
                    // refreshes use the income type. For example, InitializeAsync(null) shows both
                    // flags, but JYFLType ends as 收入分类.
                    if (JYFLType == JingYingFenLeiType.经营分类)
                        JYFLType = JingYingFenLeiType.收入分类;

                    if (JYFLitemlist == null)
                        JYFLitemlist = new ObservableCollection<JingYingFenLei>();

                    // The list is cleared before the query, so on an error or an empty result the
                    // page shows no items rather than stale ones.
                    JYFLitemlist.Clear();
                    // The current str名称 is passed along with the type, so a refresh repeats the
                    // last name value.
                    BizResult<IList<JingYingFenLei>> brJYFL = Biz_所有业务.finance_资金管理.Query_经营分类(JYFLType, str名称);
                    // Any non-empty ErrorMessage counts as failure, even if data came back; the
                    // message is toasted and the list stays empty.
                    if (!string.IsNullOrEmpty(brJYFL.ErrorMessage))
                    {
                        Toast(brJYFL.ErrorMessage);
                        return;
                    }

                    if (brJYFL.Result_Data != null && brJYFL.Result_Data.Count > 0)
                    {
                        // 注入JYFLitemlist
                        ToolHepler.AddRange(JYFLitemlist, brJYFL.Result_Data);
                    }
                });
            }
        }
        public ICommand Edit经营分类_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    JingYingFenLei jyfl = (JingYingFenLei)obj;
                    // The tapped item is the dialog argument. Each opening adds its own close
                    // handler to the returned dialog.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditJingYingFenLeiViewModel), jyfl, "修改经营分类资料", false)
                        .Event_CloseWindow += Event_RefreshJingYing;
                });
            }
        }
        public ICommand Create经营分类_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // The current type is passed instead of an item, so the dialog receives the
                    // category type for a new record.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditJingYingFenLeiViewModel), JYFLType, "新增经营分类资料", false)
                        .Event_CloseWindow += Event_RefreshJingYing;
                });
            }
        }

        /// <summary>
        /// 经营分类集合
        /// </summary>
        public ObservableCollection<JingYingFenLei> JYFLitemlist
        {
            get { return _JYFLitemlist; }
            set
            {
                _JYFLitemlist = value;
                this.OnPropertyChanged(nameof(JYFLitemlist));
            }
        }

        /// <summary>
        /// 经营分类类型
        /// </summary>
        public JingYingFenLeiType JYFLType
        {
            get { return _JYFLType; }
            set
            {
                _JYFLType = value;
                this.OnPropertyChanged(nameof(JYFLType));
            }
        }

        /// <summary>
        /// 是否显示收入分类
        /// </summary>
        public bool IsShouRu
        {
            get { return _IsShouRu; }
            set
            {
                _IsShouRu = value;
                this.OnPropertyChanged(nameof(IsShouRu));
            }
        }

        /// <summary>
        /// 是否显示支出分类
        /// </summary>
        public bool IsZhiChu
        {
            get { return _IsZhiChu; }
            set
            {
                _IsZhiChu = value;
                this.OnPropertyChanged(nameof(IsZhiChu));
            }
        }

        /// <summary>
        /// 经营分类名称
        /// </summary>
        public string str名称
        {
            get { return _str名称; }
            set
            {
                _str名称 = value;
                this.OnPropertyChanged(nameof(str名称));
            }
        }

        public JingYingFenLeiViewModel()
        {
            // Adds a plus-icon menu button bound to the create command.
            MenubtnLists.Add(new Menubtn("jiahao.png", true, Create经营分类_Command));
        }

        /// <summary>
        /// Any non-null obj must be a boxed JingYingFenLeiType, or the casts below throw.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            // 传null则显示所有分类
            if (obj == null)
                obj = JingYingFenLeiType.经营分类;

            // 显示经营分类中的选项
            if ((JingYingFenLeiType)obj == JingYingFenLeiType.经营分类)
            {
                IsShouRu = IsZhiChu = true;
            }
            else
            {
                IsShouRu = (JingYingFenLeiType)obj == JingYingFenLeiType.收入分类;
                IsZhiChu = (JingYingFenLeiType)obj == JingYingFenLeiType.支出分类;

                // The ShowZhiChu message goes out only for 支出分类, before the list is loaded.
                if (IsZhiChu)
                {
                    // 如果显示支出分类则刷新支出信息
                    MessagingCenter.Send<JingYingFenLeiViewModel>(this, "ShowZhiChu");
                }
            }

            // The original obj is passed, so the command itself maps 经营分类 to 收入分类.
            Refresh收入_Command.Execute(obj);

            IsShowCreate = true;
        }

        /// <summary>
        /// 打开新增页面
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            // The create command ignores its argument and uses JYFLType, so null is enough here.
            Create经营分类_Command.Execute(null);
        }

        /// <summary>
        /// 新增或修改经营分类后重新刷信息
        /// </summary>
        /// <param name="obj"></param>
        private void Event_RefreshJingYing(object obj)
        {
            // 不保存就关闭时没有返回值：按当前类型刷新
            Refresh收入_Command.Execute(obj ?? JYFLType);
        }

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            return base.OnEvent_关闭页();
        }
    }
}

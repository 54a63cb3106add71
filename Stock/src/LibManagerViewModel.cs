/*
 * Backs a warehouse list screen. It loads warehouses that match the selected state and the name
 * text into Libs. It opens an edit dialog to view or create a warehouse, and reloads the list when
 * that dialog raises event_refreshLib. InitializeAsync must run first: it fills the state choices,
 * selects one and triggers the first load. Closing the page replaces a shared cache with the
 * active warehouses.
 */
using Business;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class LibManagerViewModel : Frame.ViewModelBase
    {
        private ObservableCollection<Lib> _Libs;
        /// <summary>
        /// Only broadcasts a "LibSearch" message from this instance; the search itself is left to
        /// whatever subscribes to that message.
        /// </summary>
        public ICommand SearchLib_Command => new Command<object>(async (info) =>
        {
            MessagingCenter.Send(this, "LibSearch");
        });

        // 刷新仓库信息
        public ICommand RefreshLib_Command => new Command<object>(async (obj) =>
        {
            if (this.Libs == null)
            {
                this.Libs = new ObservableCollection<Lib>();
            }
            // Clearing before the query means a failed query leaves an empty list rather than
            // stale rows.
            Libs.Clear();
            var temp = Biz_所有业务.doc_仓库.Query_仓库(libState_Now, 仓库名称);
            if (!string.IsNullOrEmpty(temp.ErrorMessage))
            {
                this.Toast(temp.ErrorMessage);
                return;
            }
            if (temp.Result_Data != null && temp.Result_Data.Count > 0)
            {
                Frame.ToolHepler.AddRange(Libs, temp.Result_Data);
            }
        });

        // 查看仓库信息
        public ICommand QueryLibDetail_Command => new Command<object>(
            obj =>
            {
                if (obj == null) return;

                var p = (Lib)obj;

                // The chosen Lib is passed as the dialog's data, so the dialog edits that record;
                // the returned view model is cast to EditLibViewModel.
                var vm = (Stock.EditLibViewModel)Frame.Service_界面跳转.ShowDialog(this.TitleView, typeof(EditLibViewModel), p, "修改仓库资料", false);
                // Each open subscribes anew, so the list reloads whenever that dialog signals a
                // change.
                vm.event_refreshLib += Vm_event_refreshLib;
            });

        private void Vm_event_refreshLib()
        {
            RefreshLib_Command.Execute(null);
        }

        // 新增仓库信息
        public ICommand CreateLib_Command => new Command<object>(async (obj) =>
        {
            // Passing null instead of a Lib opens the same dialog for a new record, under a
            // different title.
            var vm = (Stock.EditLibViewModel)Frame.Service_界面跳转.ShowDialog(this.TitleView, typeof(EditLibViewModel), null, "新增仓库资料", false);
            vm.event_refreshLib += Vm_event_refreshLib;
        });

        public LibManagerViewModel()
        {
            // Adds a toolbar button that runs the create command.
            MenubtnLists.Add(new Frame.Menubtn("jiahao.png", true, CreateLib_Command));
        }
        private ObservableCollection<Lib_State> _libStates;
        private Lib_State _libState_Now;
        private string _仓库名称;

        public ObservableCollection<Lib> Libs
        {
            get => _Libs;
            set
            {
                _Libs = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<Lib_State> libStates
        {
            get => _libStates;
            set { _libStates = value; OnPropertyChanged(); }
        }
        public Lib_State libState_Now
        {
            get => _libState_Now;
            set { _libState_Now = value; OnPropertyChanged(); }
        }
        public string 仓库名称
        {
            get => _仓库名称;
            set
            {
                _仓库名称 = value;
                OnPropertyChanged();
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            this.IsShowCreate = true;
            libStates = new ObservableCollection<Lib_State>() { Lib_State.启用中, Lib_State.停止使用, Lib_State.全部 };
            // Index 0 makes 启用中 the default filter before the first load.
            libState_Now = this.libStates[0];
            RefreshLib_Command.Execute(null); //显示数据列表
        }
        public override bool OnEvent_关闭页()
        {
            // Ignores the screen's filter and always caches 启用中 warehouses with an empty name; on
            // error it toasts and returns false without calling the base close handler.
            var temp = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.启用中, "");
            if (!string.IsNullOrEmpty(temp.ErrorMessage))
            {
                this.Toast(temp.ErrorMessage);
                return false;
            }
            Biz_缓存资料.libList = temp.Result_Data;
            return base.OnEvent_关闭页();
        }
        public override void OnEvent_执行新增命令()
        {
            // The framework's create action reuses the same command as the toolbar button.
            CreateLib_Command.Execute(null);
        }
    }
}

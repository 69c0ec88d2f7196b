/*
 * Shows a preview window for one reserve master record. The model constructor loads the cash user
 * list for Var.SID, then InitData stores the record as Master and fills its servename from the
 * user whose ID equals serveid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalroDex.Entity;
using ZalroDex.Controls;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main.ReserveManage
{
    /// <summary>
    /// ReservePreview.xaml 的交互逻辑
    /// </summary>
    public partial class ReservePreview : NewWindow
    {   
        private t_reserve_master_Model _master;
        public t_reserve_master_Model Master
        {
            get { return this._master; }
            // Raises a change notification so bindings on Master refresh when the record is
            // replaced.
            set { this._master = value; this.NotifyPropertyChanged("Master"); }
        }

        private IList<userInfo> _userList;
        public IList<userInfo> UserList
        {
            get { return this._userList; }
            set { this._userList = value; }
        }

        public ReservePreview()
        {
            InitializeComponent();           

        }

        public ReservePreview(t_reserve_master_Model model)
        {
            InitializeComponent();
            // Must run before InitData, which searches UserList by ID.
            this.UserList =DbService.GetCashUserList(Var.SID);
            this.InitData(model);
        }
        

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void InitData(t_reserve_master_Model model)
        {
            this.Master=model;
            // A serveid of zero or less skips the lookup, and a serveid with no matching user also
            // leaves servename as it was.
            if (this.Master.serveid > 0)
            {               
                userInfo user = UserList.FirstOrDefault(p => p.ID == this.Master.serveid);
                if (user != null)
                {
                    this.Master.servename = user.Name;
                }
            }
        }

    }
}

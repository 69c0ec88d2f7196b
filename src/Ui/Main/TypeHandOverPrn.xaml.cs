/*
 * Edits one yes/no handover-print setting: for the Type value it is the print-all-categories flag,
 * and for any other value the print-all-products flag. The check box starts checked only when the
 * stored flag reads "1". Saving writes "1" or "0" under the chosen key for the current store.
 */
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 交班单打印设置：按类别打印时是否打印全部类别，按商品打印时是否打印全部商品
    /// </summary>
    public partial class TypeHandOverPrn : NewWindow
    {
        private string keyid;

        public TypeHandOverPrn(EnumTypeHandOverPrn type)
        {
            InitializeComponent();
            if (type == EnumTypeHandOverPrn.Type)
            {
                keyid = Constants.HandOverPrintALLType;
                chkAll.Content = "打印全部类别";
                chkAll.IsChecked = BaseService.GetHandOverPrintALLTypeFlag() == "1";
            }
            else
            {
                keyid = Constants.HandOverPrintALLProduct;
                chkAll.Content = "打印全部商品";
                chkAll.IsChecked = BaseService.GetHandOverPrintALLProductFlag() == "1";
            }
        }

        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so only an explicit true stores "1".
            DbService.InsertSysParams(new Sysparms(GlobalData.SID, keyid, chkAll.IsChecked == true ? "1" : "0"));
            DialogResult = true;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}

/*
 * Shows a list of reasons under the given title and records the chosen reason's name.
 * Double-clicking an entry and pressing OK go through the same check, which shows a prompt and
 * keeps the dialog open when nothing is selected. On cancel, SelectReason stays empty.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 选择原因（退菜、赠送、退单、打折）
    /// </summary>
    public class SelectSOReason : MainDialog
    {
        /// <summary>
        /// 选中的原因
        /// </summary>
        public string SelectReason = "";

        public SelectSOReason(IEnumerable<SOReasonInfo> list, string title) : base(title)
        {
            ListBox reasons = AddList(list, "Name");
            // Setting DialogResult closes the dialog when it was opened with ShowDialog.
            reasons.MouseDoubleClick += (s, e) => { if (Choose(reasons)) DialogResult = true; };
            AddOkCancel(() => Choose(reasons));
        }

        private bool Choose(ListBox reasons)
        {
            SOReasonInfo reason = reasons.SelectedItem as SOReasonInfo;
            if (reason == null)
            {
                CMessageBox.Show("请选择原因");
                return false;
            }
            SelectReason = reason.Name;
            return true;
        }
    }
}

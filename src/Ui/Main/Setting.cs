/*
 * Handles the report-setting part of a settings window for four receipt kinds, numbered 1 to 4 in
 * CurrRepType (CDD, KTD, JZD, BQD), and also packages and uploads recent data files. Each kind
 * takes the same path: PrnRepService loads that kind's items into its Prn*AllItem collection for
 * the chosen template name. LptControl.GetWidthPixesByFont then turns a page width in characters
 * into pixels, which is applied to the preview column and the canvas, and the kind's preview
 * method draws the items. The Show*Setting handlers also swap the visible settings panel,
 * BtnCDDSet_Click refreshes one kind by button name, and the SelectionChanged handlers reload
 * after a template pick and toggle the delete and restore buttons. UploadDataFiles is separate: it
 * gathers dated .sql files into a zip and sends it through FTPService and BaseService.
 */
namespace ZalroDex.Ui.Main
{
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Service;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Setting : NewWindow
    {
        /// <summary>
        /// Refreshes the preview for one kind, chosen by the Name of the Button that raised the
        /// event; a source that is not a Button does nothing. The four name checks are separate ifs
        /// but test distinct names, so at most one branch runs. Each branch sets CurrRepType and
        /// reloads items even when the width text is blank; only the resize and the preview need a
        /// width.
        /// </summary>
        private void BtnCDDSet_Click(object sender, RoutedEventArgs e)
        {
            Button originalSource = e.OriginalSource as Button;
            if (originalSource != null)
            {
                string name = originalSource.Name;
                string widthText = "";
                // This starting value is overwritten whenever a branch parses, because
                // int.TryParse sets pageWidth to 0 when the text is not a whole number.
                int pageWidth = 0x20;
                if (name == "BtnCDDSet")
                {
                    this.CurrRepType = 1;
                    PrnRepService.LoadPrnCDDItem(this.PrnCDDAllItem, this.ComboCDDRepName.Text);
                    if (!string.IsNullOrWhiteSpace(this.ComboCDDWidth.Text))
                    {
                        widthText = this.ComboCDDWidth.Text;
                        int.TryParse(widthText, out pageWidth);
                        // The same pixel width goes to grid column 2 and to the canvas, so the
                        // preview column fits the canvas exactly, and ClipToBounds then hides
                        // anything a preview draws past that width. Width text such as "abc"
                        // parses to 0, so both receive whatever GetWidthPixesByFont returns for 0.
                        this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                        this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                        this.RepCanvasPreview.ClipToBounds = true;
                        this.ShowCDDRepItems(this.PrnCDDAllItem, this.ComboCDDRepName.Text);
                        this.TxtRepCurrItem.Text = "当前项目:收银签购小票";
                    }
                }
                if (name == "BtnKTDSet")
                {
                    this.CurrRepType = 2;
                    PrnRepService.LoadPrnKTDItem(this.PrnKTDAllItem, this.ComboKTDRepName.Text);
                    if (!string.IsNullOrWhiteSpace(this.ComboKTDWidth.Text))
                    {
                        widthText = this.ComboKTDWidth.Text;
                        int.TryParse(widthText, out pageWidth);
                        this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                        this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                        this.RepCanvasPreview.ClipToBounds = true;
                        this.ShowKTDRepItems(this.PrnKTDAllItem, this.ComboKTDRepName.Text);
                        this.TxtRepCurrItem.Text = "当前项目:客退单小票";
                    }
                }
                if (name == "BtnJZDSet")
                {
                    this.CurrRepType = 3;
                    PrnRepService.LoadPrnJZDItem(this.PrnJZDAllItem, this.ComboJZDRepName.Text);
                    if (!string.IsNullOrWhiteSpace(this.ComboJZDWidth.Text))
                    {
                        widthText = this.ComboJZDWidth.Text;
                        int.TryParse(widthText, out pageWidth);
                        this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                        this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                        this.RepCanvasPreview.ClipToBounds = true;
                        this.PrintRepPreview(this.PrnJZDAllItem, this.ComboJZDRepName.Text);
                        this.TxtRepCurrItem.Text = "当前项目:交易结账单小票";
                    }
                }
                if (name == "BtnBQDSet")
                {
                    this.CurrRepType = 4;
                    PrnRepService.LoadPrnBQDItem(this.PrnBQDAllItem, this.ComboBQDRepName.Text);
                    // Unlike the other three branches, the BQD width comes from info.RepWidth
                    // rather than from a combo box.
                    if (!string.IsNullOrWhiteSpace(this.info.RepWidth))
                    {
                        // Scales RepWidth by 46/80 with integer division, which truncates: "80"
                        // gives 80*46/80 = 46 characters, and "60" gives 2760/80 = 34. RepWidth
                        // must be whole-number text, because Convert.ToInt32 throws a
                        // FormatException otherwise. The int.TryParse that follows reads back the
                        // integer's own text, so it always succeeds.
                        widthText = (Convert.ToInt32(this.info.RepWidth) * 0x2e / 80).ToString();
                        int.TryParse(widthText, out pageWidth);
                        this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                        this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                        this.RepCanvasPreview.ClipToBounds = true;
                        this.DbgPrintReportPreviewBQD(this.PrnBQDAllItem, this.ComboBQDRepName.Text);
                        this.TxtRepCurrItem.Text = "当前项目:标签打印单小票";
                    }
                }
            }
        }

        /// <summary>
        /// Finds a non-public instance method named "ends" on the Button type by reflection and
        /// invokes it on Btn, passing EventArgs.Empty as its single argument.
        /// </summary>
        private void CallMethodends(Button Btn)
        {
            MethodInfo method = typeof(Button).GetMethod("ends", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] parameters = new object[] { EventArgs.Empty };
            method.Invoke(Btn, parameters);
        }

        /// <summary>
        /// Opens the CDD settings: it sets flag1, the caption and BtnOK's visibility, and sets
        /// CurrRepType to 1. It then swaps panels and draws the preview as the CDD branch of
        /// BtnCDDSet_Click does, and ends by focusing BtnCDDSet. The other three Show*Setting
        /// handlers take the same steps with their own panel, combo box, loader and preview.
        /// </summary>
        private void ShowCddSetting(object sender, RoutedEventArgs e)
        {
            this.flag1 = true;
            this.TxtRepCurrItem.Text = "当前项目:收银签购小票";
            this.BtnOK.Visibility = Visibility.Visible;
            this.CurrRepType = 1;
            List<StackPanel> panels = VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(this.main, "PanelRepSet");
            // Collapses every StackPanel that GetChildsByBlueName finds for "PanelRepSet" under
            // main before the target is shown, so the panel of the kind opened earlier does not
            // stay visible beside it.
            foreach (StackPanel panel in panels)
            {
                panel.Visibility = Visibility.Collapsed;
            }
            string panelName = "PanelCDDSet";
            StackPanel currPanel = VisualHelperTreeExtension.GetChildByName<StackPanel>(this.main, panelName);
            currPanel.Visibility = Visibility.Visible;
            string widthText = "";
            // As in BtnCDDSet_Click, 0x20 (32) is only a starting value. Blank width text skips
            // the resize and the preview, but the items are still loaded.
            int pageWidth = 0x20;
            PrnRepService.LoadPrnCDDItem(this.PrnCDDAllItem, this.ComboCDDRepName.Text);
            if (!string.IsNullOrWhiteSpace(this.ComboCDDWidth.Text))
            {
                widthText = this.ComboCDDWidth.Text;
                int.TryParse(widthText, out pageWidth);
                this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                this.RepCanvasPreview.ClipToBounds = true;
                this.ShowCDDRepItems(this.PrnCDDAllItem, this.ComboCDDRepName.Text);
            }
            this.BtnCDDSet.Focus();
        }

        /// <summary>
        /// KTD version of ShowCddSetting, with CurrRepType 2, PanelKTDSet and ShowKTDRepItems.
        /// </summary>
        private void ShowKtdSetting(object sender, RoutedEventArgs e)
        {
            this.flag1 = true;
            this.TxtRepCurrItem.Text = "当前项目:客退单小票";
            this.BtnOK.Visibility = Visibility.Visible;
            this.CurrRepType = 2;
            List<StackPanel> panels = VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(this.main, "PanelRepSet");
            foreach (StackPanel panel in panels)
            {
                panel.Visibility = Visibility.Collapsed;
            }
            string panelName = "PanelKTDSet";
            StackPanel currPanel = VisualHelperTreeExtension.GetChildByName<StackPanel>(this.main, panelName);
            currPanel.Visibility = Visibility.Visible;
            string widthText = "";
            int pageWidth = 0x20;
            PrnRepService.LoadPrnKTDItem(this.PrnKTDAllItem, this.ComboKTDRepName.Text);
            if (!string.IsNullOrWhiteSpace(this.ComboKTDWidth.Text))
            {
                widthText = this.ComboKTDWidth.Text;
                int.TryParse(widthText, out pageWidth);
                this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                this.RepCanvasPreview.ClipToBounds = true;
                this.ShowKTDRepItems(this.PrnKTDAllItem, this.ComboKTDRepName.Text);
            }
            this.BtnKTDSet.Focus();
        }

        /// <summary>
        /// JZD version, with CurrRepType 3, PanelJZDSet and PrintRepPreview as its preview.
        /// </summary>
        private void ShowJzdSetting(object sender, RoutedEventArgs e)
        {
            this.flag1 = true;
            this.TxtRepCurrItem.Text = "当前项目:交易结账单小票";
            this.BtnOK.Visibility = Visibility.Visible;
            this.CurrRepType = 3;
            List<StackPanel> panels = VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(this.main, "PanelRepSet");
            foreach (StackPanel panel in panels)
            {
                panel.Visibility = Visibility.Collapsed;
            }
            string panelName = "PanelJZDSet";
            StackPanel currPanel = VisualHelperTreeExtension.GetChildByName<StackPanel>(this.main, panelName);
            currPanel.Visibility = Visibility.Visible;
            string widthText = "";
            int pageWidth = 0x20;
            PrnRepService.LoadPrnJZDItem(this.PrnJZDAllItem, this.ComboJZDRepName.Text);
            if (!string.IsNullOrWhiteSpace(this.ComboJZDWidth.Text))
            {
                widthText = this.ComboJZDWidth.Text;
                int.TryParse(widthText, out pageWidth);
                this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                this.RepCanvasPreview.ClipToBounds = true;
                this.PrintRepPreview(this.PrnJZDAllItem, this.ComboJZDRepName.Text);
            }
            this.BtnJZDSet.Focus();
        }

        /// <summary>
        /// BQD version, with CurrRepType 4 and PanelBQDSet.
        /// </summary>
        private void ShowBqdSetting(object sender, RoutedEventArgs e)
        {
            this.flag1 = true;
            this.TxtRepCurrItem.Text = "当前项目:标签打印单小票";
            this.BtnOK.Visibility = Visibility.Visible;
            this.CurrRepType = 4;
            List<StackPanel> panels = VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(this.main, "PanelRepSet");
            foreach (StackPanel panel in panels)
            {
                panel.Visibility = Visibility.Collapsed;
            }
            string panelName = "PanelBQDSet";
            StackPanel currPanel = VisualHelperTreeExtension.GetChildByName<StackPanel>(this.main, panelName);
            currPanel.Visibility = Visibility.Visible;
            string widthText = "";
            int pageWidth = 0x20;
            PrnRepService.LoadPrnBQDItem(this.PrnBQDAllItem, this.ComboBQDRepName.Text);
            // The width comes from info.RepWidth scaled by 46/80, as in the BQD branch of the
            // click handler, so the same whole-number precondition on RepWidth applies here.
            if (!string.IsNullOrWhiteSpace(this.info.RepWidth))
            {
                widthText = (Convert.ToInt32(this.info.RepWidth) * 0x2e / 80).ToString();
                int.TryParse(widthText, out pageWidth);
                this.GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(pageWidth, 9, 0), GridUnitType.Pixel);
                this.RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(pageWidth, 9, 0);
                this.RepCanvasPreview.ClipToBounds = true;
                this.DbgPrintReportPreviewBQD(this.PrnBQDAllItem, this.ComboBQDRepName.Text);
            }
            this.BtnBQDSet.Focus();
        }

        /// <summary>
        /// After a template pick, reloads the BQD items for the selected value, or for an empty
        /// string when nothing is selected, and redraws the preview. It reads
        /// PrnRepCurrItemInfo.iLineHeight only after those calls.
        /// </summary>
        private void ComboBQDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cmbValue = "";
            if (this.ComboBQDRepName.SelectedValue != null)
            {
                cmbValue = this.ComboBQDRepName.SelectedValue.ToString();
            }
            PrnRepService.LoadPrnBQDItem(this.PrnBQDAllItem, cmbValue);
            this.DbgPrintReportPreviewBQD(this.PrnBQDAllItem, cmbValue);
            int? iLineHeight = this.PrnRepCurrItemInfo.iLineHeight;
            int num = 0x1e;
            // The delete button shows and the restore-default button hides only when iLineHeight
            // is exactly 30 and the selected name differs from this kind's base template name;
            // otherwise the two buttons swap. Because HasValue is also required, a null never
            // matches. Each handler exempts its own name: CDD exempts "基本模板1", KTD and BQD exempt
            // "基本模板2", and JZD exempts "基本模板3".
            if (((iLineHeight.GetValueOrDefault() == num) && iLineHeight.HasValue) && (cmbValue != "基本模板2"))
            {
                this.BtnDelRep.Visibility = Visibility.Visible;
                this.BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.BtnDelRep.Visibility = Visibility.Collapsed;
                this.BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// CDD version of the BQD handler above, using ShowCDDRepItems for the preview.
        /// </summary>
        private void ComboCDDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cmbValue = "";
            if (this.ComboCDDRepName.SelectedValue != null)
            {
                cmbValue = this.ComboCDDRepName.SelectedValue.ToString();
            }
            PrnRepService.LoadPrnCDDItem(this.PrnCDDAllItem, cmbValue);
            this.ShowCDDRepItems(this.PrnCDDAllItem, cmbValue);
            int? iLineHeight = this.PrnRepCurrItemInfo.iLineHeight;
            int num = 0x1e;
            if (((iLineHeight.GetValueOrDefault() == num) && iLineHeight.HasValue) && (cmbValue != "基本模板1"))
            {
                this.BtnDelRep.Visibility = Visibility.Visible;
                this.BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.BtnDelRep.Visibility = Visibility.Collapsed;
                this.BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// JZD version, using PrintRepPreview for the preview.
        /// </summary>
        private void ComboJZDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cmbValue = "";
            if (this.ComboJZDRepName.SelectedValue != null)
            {
                cmbValue = this.ComboJZDRepName.SelectedValue.ToString();
            }
            PrnRepService.LoadPrnJZDItem(this.PrnJZDAllItem, cmbValue);
            this.PrintRepPreview(this.PrnJZDAllItem, cmbValue);
            int? iLineHeight = this.PrnRepCurrItemInfo.iLineHeight;
            int num = 0x1e;
            if (((iLineHeight.GetValueOrDefault() == num) && iLineHeight.HasValue) && (cmbValue != "基本模板3"))
            {
                this.BtnDelRep.Visibility = Visibility.Visible;
                this.BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.BtnDelRep.Visibility = Visibility.Collapsed;
                this.BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// KTD version, using ShowKTDRepItems for the preview.
        /// </summary>
        private void ComboKTDRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cmbValue = "";
            if (this.ComboKTDRepName.SelectedValue != null)
            {
                cmbValue = this.ComboKTDRepName.SelectedValue.ToString();
            }
            PrnRepService.LoadPrnKTDItem(this.PrnKTDAllItem, cmbValue);
            this.ShowKTDRepItems(this.PrnKTDAllItem, cmbValue);
            int? iLineHeight = this.PrnRepCurrItemInfo.iLineHeight;
            int num = 0x1e;
            if (((iLineHeight.GetValueOrDefault() == num) && iLineHeight.HasValue) && (cmbValue != "基本模板2"))
            {
                this.BtnDelRep.Visibility = Visibility.Visible;
                this.BtnRepDefault.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.BtnDelRep.Visibility = Visibility.Collapsed;
                this.BtnRepDefault.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds a zip of recent daily .sql files and uploads it. It returns 1 only when the FTP
        /// upload and BaseService.UpLoadDataBase both report a positive result, and -1 on every
        /// other path.
        /// </summary>
        private int UploadDataFiles()
        {
            // Sets the day window. The loop below runs i from 0 to dayWindow - 2, so with 10 it copies
            // today's file and the eight days before it, nine files in all.
            int dayWindow = 10;
            string dirPath = AppDomain.CurrentDomain.BaseDirectory + "pkgs";
            // Clears any earlier pkgs folder so the zip holds only this run's copies. A failed
            // delete is ignored, and CreateDirectory then reuses the folder that is still there.
            if (Directory.Exists(dirPath))
            {
                try
                {
                    Directory.Delete(dirPath, true);
                }
                catch
                {
                }
            }
            Directory.CreateDirectory(dirPath);
            string path = AppDomain.CurrentDomain.BaseDirectory + @"data\";
            if (Directory.Exists(path))
            {
                for (int i = 0; i < (dayWindow - 1); i++)
                {
                    // Each file name is that day's date as yyyy-MM-dd plus .sql. A day with no
                    // file, or any copy error, is skipped silently, so the zip can hold fewer
                    // files or none at all.
                    string fileName = DateTime.Now.AddDays(i * -1).ToString("yyyy-MM-dd") + ".sql";
                    string destFileName = dirPath + @"\" + fileName;
                    try
                    {
                        File.Copy(path + fileName, destFileName);
                    }
                    catch
                    {
                    }
                }
            }
            // The zip name joins a yyyyMMddHHmmss timestamp, the login account, the store id and
            // the device code for ShiftManage.SID with dots. The file is written inside the pkgs
            // folder itself.
            string zipFileName = string.Concat(new object[] { dirPath, @"\", DateTime.Now.ToString("yyyyMMddHHmmss"), ".", BaseService.LoginAccount, ".", BaseService.GetLoginStoreId(), ".", BaseService.GetDeviceCode(ShiftManage.SID), ".zip" });
            try
            {
                ZipHelper.ZipFileDirectory(dirPath, zipFileName);
            }
            catch
            {
            }
            // Errors from compression are swallowed above, so checking that the zip file exists is
            // the only sign that compression worked.
            if (!File.Exists(zipFileName))
            {
                TransitoryClass.NotesToFile("下载文件失败 压缩文件异常");
                return -1;
            }
            try
            {
                FTPService service = new FTPService("203.0.113.10:2121", "<FTP_USER>", "<FTP_PASSWORD>");
                // The database upload runs only after the file upload has returned a positive
                // count.
                if (service.Upload(zipFileName) > 0)
                {
                    if (BaseService.UpLoadDataBase() > 0)
                    {
                        return 1;
                    }
                    return -1;
                }
                return -1;
            }
            catch (Exception exception)
            {
                // Exceptions from the upload steps are logged with their message and then fall
                // through to return -1.
                TransitoryClass.NotesToFile("第五步 上传文件失败:" + exception.Message);
            }
            return -1;
        }
    }
}

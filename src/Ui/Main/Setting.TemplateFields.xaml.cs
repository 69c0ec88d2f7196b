/*
 * Handles a click on a print-field checkbox in the Setting window. Ticking adds a field to the
 * chosen print template and a TextBlock to the preview canvas, and unticking removes both.
 * CurrRepType (1 to 4) picks which name, width and port combos fill PrnRepCurrItemInfo, the shared
 * field record that is filled in, inserted through DbService and then partly reset. On a tick,
 * CheckedText is matched against a long chain of table strings to set the field's value, area (1,
 * 2 or 3) and flags, and the area then picks the max-sort query that numbers it. After either
 * path, the item list for the current type is reloaded and redrawn.
 */
using ZalroDex.Controls;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    public partial class Setting : ZalroDex.Controls.NewWindow
    {
        /// <summary>
        /// By the time Click is raised, the checkbox has already toggled, so IsChecked true means
        /// the user has just ticked it. Each validation failure unticks the box and returns before
        /// any database write, so a rejected tick leaves neither a stored row nor a preview block
        /// behind.
        /// </summary>
        private void UserPrnCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // OriginalSource is used rather than sender, so the handler can sit on a container and
            // still find the checkbox. When the click did not come from a UserPrnCheckBox, the
            // cast gives null and the whole body is skipped.
            ZalroDex.Controls.UserPrnCheckBox checkBox = e.OriginalSource as ZalroDex.Controls.UserPrnCheckBox;
            string fieldKey = "";
            // Filled only by whichever CurrRepType block runs. With CurrRepType outside 1 to 4 it
            // stays empty, and the int.Parse below throws FormatException on it.
            string currItemWidth = "";
            if (checkBox != null)
            {
                // The four type blocks are separate ifs, but none of them changes CurrRepType, so
                // at most one runs. Each block checks the name combo, asks the database whether
                // that template exists, then copies name, port index and width into
                // PrnRepCurrItemInfo.
                if (CurrRepType == 1)
                {
                    // A blank name, or a name equal to either of two table strings, is rejected
                    // here, before any database lookup.
                    if (
                        ComboCDDRepName.Text == ""
                        || ComboCDDRepName.Text
                        == StringRes.Table.Get(-503318854 ^ -503578530)
                        || ComboCDDRepName.Text
                        == StringRes.Table.Get(-1685348000 ^ -1685088920)
                    )
                    {
                        // Shows a table message, unticks the box and stops. Nothing has been
                        // written yet, so there is nothing to undo.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(-2005952033 ^ -2006374725)
                        );
                        // Setting IsChecked from code raises Checked and Unchecked but not Click,
                        // so this does not call the handler again.
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    // Only a negative result from RepExist counts as a missing template for report
                    // type 1. Zero and positive results pass through.
                    if (
                        ZalroDex.Service.DbService.RepExist(ComboCDDRepName.Text, 1)
                        < 0
                    )
                    {
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(unchecked(-139142657 + 299401010) ^ 160163513)
                        );
                        // Besides unticking, the name combo text is replaced with a table string,
                        // so the rejected name does not stay in the box.
                        ComboCDDRepName.Text = StringRes.Table.Get(unchecked(-1901888068 - -1873848578) ^ -27799462);
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    // TxtRepCurrItem is set to a table string for this type before the record is
                    // filled.
                    TxtRepCurrItem.Text = StringRes.Table.Get(783437531 ^ 783609999);
                    // For type 1, the width applied later is this raw combo text. For example,
                    // "58" ends up as iSumWidth 58 unless it equals the special table string that
                    // maps to 80.
                    currItemWidth = ComboCDDWidth.Text;
                    // The template name stored here is the one later used for delete, max-sort
                    // lookup and reload, on both the tick and the untick path.
                    PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                    // SelectedIndex is -1 when nothing is selected, and that -1 is stored as the
                    // port type unchanged.
                    PrnRepCurrItemInfo.iPrnType = new System.Nullable<int>(
                        comboCDDPrnPortType.SelectedIndex
                    );
                    // Non-numeric width text leaves the previous value here. The value set here is
                    // overwritten further down by the width taken from currItemWidth.
                    int cddWidth;
                    PrnRepCurrItemInfo.iSumWidth = int.TryParse(ComboCDDWidth.Text, out cddWidth)
                        ? new System.Nullable<int>(cddWidth)
                        : PrnRepCurrItemInfo.iSumWidth;
                }
                // Type 2 repeats the type 1 steps with the KTD controls and passes 2 to RepExist,
                // so a name that exists only under another type is rejected.
                if (CurrRepType == 2)
                {
                    if (
                        ComboKTDRepName.Text == ""
                        || ComboKTDRepName.Text
                        == StringRes.Table.Get(-1357550151 ^ -1357472931)
                        || ComboKTDRepName.Text
                        == StringRes.Table.Get(~-245955654 ^ 246204493)
                    )
                    {
                        // Same reject path as type 1: message, untick, return.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(-275751573 ^ -275324401)
                        );
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    if (
                        ZalroDex.Service.DbService.RepExist(ComboKTDRepName.Text, 2)
                        < 0
                    )
                    {
                        // A negative RepExist result for type 2 shows a message, resets
                        // ComboKTDRepName to a table string and unticks.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(260099690 ^ 260469162)
                        );
                        ComboKTDRepName.Text = StringRes.Table.Get(-1237288466 ^ -1237086454);
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    TxtRepCurrItem.Text = StringRes.Table.Get(-904818320 ^ -904450290);
                    // As with type 1, the KTD width text is what reaches iSumWidth in the end.
                    currItemWidth = ComboKTDWidth.Text;
                    PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = new System.Nullable<int>(
                        comboKTDPrnPortType.SelectedIndex
                    );
                    int ktdWidth;
                    // TryParse keeps the old iSumWidth on non-numeric text, but the value applied
                    // after the type blocks replaces it either way.
                    PrnRepCurrItemInfo.iSumWidth = int.TryParse(ComboKTDWidth.Text, out ktdWidth)
                        ? new System.Nullable<int>(ktdWidth)
                        : PrnRepCurrItemInfo.iSumWidth;
                }
                // Type 3 repeats the same steps with the JZD controls and passes 3 to RepExist.
                if (CurrRepType == 3)
                {
                    if (
                        ComboJZDRepName.Text == ""
                        || ComboJZDRepName.Text
                        == StringRes.Table.Get(-1028686033 << 4 ^ 720634900)
                        || ComboJZDRepName.Text
                        == StringRes.Table.Get(74391441 << 2 ^ 297290316)
                    )
                    {
                        // Same reject path: message, untick, return before any write.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(-904818320 ^ -904450540)
                        );
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    if (
                        ZalroDex.Service.DbService.RepExist(ComboJZDRepName.Text, 3)
                        < 0
                    )
                    {
                        // A negative RepExist result for type 3 shows a message, resets
                        // ComboJZDRepName and unticks.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(-2099596578 ^ -2099507928)
                        );
                        ComboJZDRepName.Text = StringRes.Table.Get(-2099596578 ^ -2099690438);
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    TxtRepCurrItem.Text = StringRes.Table.Get(1730708764 ^ -2123649635 ^ -431647193);
                    // JZD width text feeds the iSumWidth applied below.
                    currItemWidth = ComboJZDWidth.Text;
                    PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = new System.Nullable<int>(
                        comboJZDPrnPortType.SelectedIndex
                    );
                    int jzdWidth;
                    PrnRepCurrItemInfo.iSumWidth = int.TryParse(ComboJZDWidth.Text, out jzdWidth)
                        ? new System.Nullable<int>(jzdWidth)
                        : PrnRepCurrItemInfo.iSumWidth;
                }
                // Type 4 checks its name the same way, but takes its applied width from
                // info.RepWidth instead of the width combo.
                if (CurrRepType == 4)
                {
                    if (
                        ComboBQDRepName.Text == ""
                        || ComboBQDRepName.Text
                        == StringRes.Table.Get(32247355 ^ 32504031)
                        || ComboBQDRepName.Text
                        == StringRes.Table.Get(unchecked(-(1899834594)) ^ -1899567338)
                    )
                    {
                        // Same reject path: message, untick, return.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(unchecked(-(-1447002794)) ^ 1446591950)
                        );
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    if (
                        ZalroDex.Service.DbService.RepExist(ComboBQDRepName.Text, 4)
                        < 0
                    )
                    {
                        // A negative RepExist result for type 4 shows a message, resets
                        // ComboBQDRepName and unticks.
                        ZalroDex.Controls.CMessageBox.Show(
                            StringRes.Table.Get(258866693 ^ -2012454401 ^ -2023268396)
                        );
                        ComboBQDRepName.Text = StringRes.Table.Get(-177202488 ^ -176952276);
                        checkBox.IsChecked = new System.Nullable<bool>(
                            false
                        );
                        return;
                    }
                    TxtRepCurrItem.Text = StringRes.Table.Get(2137961983 ^ 172226751 ^ 1965814672);
                    // The width is RepWidth scaled by 46/80 with integer division. RepWidth 80
                    // gives 80*46/80 = 46, and 58 gives 2668/80 = 33 after truncation.
                    // Convert.ToInt32 throws if RepWidth cannot be converted.
                    currItemWidth =
                        (System.Convert.ToInt32(info.RepWidth) * 46 / 80).ToString();
                    PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                    PrnRepCurrItemInfo.iPrnType = new System.Nullable<int>(
                        comboBQDPrnPortType.SelectedIndex
                    );
                    int bqdWidth;
                    // For type 4, the assignment after these blocks replaces this with the
                    // RepWidth-derived width, so ComboBQDWidth never reaches the stored iSumWidth.
                    PrnRepCurrItemInfo.iSumWidth = int.TryParse(ComboBQDWidth.Text, out bqdWidth)
                        ? new System.Nullable<int>(bqdWidth)
                        : PrnRepCurrItemInfo.iSumWidth;
                }
                // These window fields are cleared on every handled click, before either the tick
                // or the untick path runs.
                selectedItemName = "";
                selectedItemMemo = "";
                // Tag must be non-null here. Its text is the key that links the checkbox, the
                // preview TextBlock name, the stored sMemo and both delete calls.
                fieldKey = checkBox.Tag.ToString();
                // Width text equal to a table string maps to a fixed 80. Any other text must parse
                // as an integer or int.Parse throws.
                if (currItemWidth == StringRes.Table.Get(451824431 ^ 451574951)) {
                    PrnRepCurrItemInfo.iSumWidth = new System.Nullable<int>(80);
                }
                else {
                    // For example, type 1 with ComboCDDWidth "58" stores 58, and type 4 with
                    // RepWidth 80 stores 46.
                    PrnRepCurrItemInfo.iSumWidth = new System.Nullable<int>(
                        int.Parse(currItemWidth)
                    );
                }
                // Both are used only on the tick path to build the preview block.
                double textBlockWidth;
                System.Windows.Controls.TextBlock textBlock;
                // IsChecked is bool?, so comparing it to true sends null (indeterminate) down the
                // untick path along with false.
                if (checkBox.IsChecked == true) {
                    PrnRepCurrItemInfo.sItemName = checkBox.CheckedText;
                    textBlockWidth = 0;
                    textBlock = new System.Windows.Controls.TextBlock();
                    // The base width is the pixel width of 58 mm from LptControl, fixed here
                    // whatever width the template itself has.
                    textBlockWidth = ZalroDex.Service.LptControl.MillimetersToPixelsWidth(
                        58
                    );
                    // Width is base × iItemWidth × iPrnFontNo / 288. With base P, item width 12
                    // and font 12, this is P×144/288 = P/2. Both values come from
                    // PrnRepCurrItemInfo as left by earlier code and must hold values: a null
                    // makes the product null, and the cast to double then throws
                    // InvalidOperationException.
                    textBlock.Width = (double)(
                        textBlockWidth * PrnRepCurrItemInfo.iItemWidth * PrnRepCurrItemInfo.iPrnFontNo / (double)288
                    );
                    // Height is LineHeightRatio × font / 72, so font 12 gives LineHeightRatio / 6
                    // and font 24 gives LineHeightRatio / 3.
                    textBlock.Height = (double)(
                        AppGlobal.LineHeightRatio * PrnRepCurrItemInfo.iPrnFontNo / (double)72
                    );
                    textBlock.Text = checkBox.CheckedText;
                    // The font number is used directly as the WPF FontSize, which is in
                    // device-independent units. Value throws if iPrnFontNo is null.
                    textBlock.FontSize =
                        PrnRepCurrItemInfo.iPrnFontNo.Value;
                    textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    textBlock.TextAlignment = System.Windows.TextAlignment.Left;

                    // The lookup name is a table prefix plus the key. Only when nothing is found
                    // is the new TextBlock added. Otherwise the block just built is discarded and
                    // the canvas keeps the one it has, so one click never adds two blocks for the
                    // same found name.
                    if ((
                        RepCanvasPreview.FindName(
                            StringRes.Table.Get(unchecked(1005210203 - -1317596438) ^ -1972008873) + fieldKey
                        ) as System.Windows.Controls.TextBlock
                    ) == null) {
                        RepCanvasPreview.Children.Add(textBlock);
                        // RegisterName puts the block in the canvas's name scope under a table
                        // prefix plus the key, which is how a FindName with that name reaches it
                        // later.
                        RepCanvasPreview.RegisterName(
                            StringRes.Table.Get(451824431 ^ 451474441) + fieldKey,
                            textBlock
                        );
                        // Each new block is placed at previewItemLeft and previewItemTop as they
                        // stand at this moment.
                        System.Windows.Controls.Canvas.SetLeft(
                            textBlock,
                            previewItemLeft
                        );
                        System.Windows.Controls.Canvas.SetTop(textBlock, previewItemTop);
                        // Tag repeats the key on the block itself. The mouse handler is attached
                        // only when the block is first added, so it is never attached twice to the
                        // same block here.
                        textBlock.Tag = fieldKey;
                        textBlock.MouseLeftButtonDown += CanvasPreviewClicl;
                    }

                    // Store id and report type are stamped on the shared record before the
                    // item-specific fields, so the inserted row carries the current AppGlobal.SID
                    // and CurrRepType.
                    PrnRepCurrItemInfo.sStoreID =
                        AppGlobal.SID.ToString();
                    PrnRepCurrItemInfo.iRepType = new System.Nullable<int>(
                        CurrRepType
                    );
                    PrnRepCurrItemInfo.sItemName = checkBox.CheckedText;
                    // itemName is compared with table strings in order, and the first equal one
                    // sets sItemValue, iAreaSort, iItemValueType and iItemNamePrnYN. A name that
                    // matches none leaves sItemValue empty and keeps the other three from whatever
                    // the record last held.
                    string itemName = checkBox.CheckedText;
                    // Type 4 has its own chain, and every matching branch in it sets area 1, so
                    // all type 4 fields are numbered from the head-area maximum.
                    if (CurrRepType == 4)
                    {
                        if (itemName == StringRes.Table.Get(unchecked(-(1863142102)) ^ -1862915940))
                        {
                            // This first type 4 item is the only fixed-value item in its chain
                            // with name flag 0, so its name is not copied into sUserDefStr before
                            // the insert.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-91352728 + 1410979662) ^ 1319184408);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(349566984 ^ 349267410))
                        {
                            // From here the fixed type 4 items store a table string, area 1 and
                            // name flag 1, so the insert step copies the checkbox name into
                            // sUserDefStr. Value type is 0 unless a branch says otherwise.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-899077481 ^ -898635217);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(152882073 - 827726992) ^ -675138835))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-346378035 ^ -346149341);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-2082827164 ^ 1635740240 ^ -492739622))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-665091925 ^ -664977297);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1755853253 ^ -1756147611))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1932186767 ^ 1932268639);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(1391775453 - 215707134) ^ 1176370763))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(897941220 ^ 897826326);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1357550151 ^ -1357787149))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1447002794)) ^ 1446593104);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(730917450 ^ 730861696))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619376082);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1028686033 << 4 ^ 720589410))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1995282544 ^ -1995135354);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(-1393282815)) ^ 1393044329))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(1660839907 - -2132043019) ^ -502002258);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~-967877185 ^ 967858230))
                        {
                            // Value type 1 here, unlike its neighbours. Three more type 4 items
                            // below also set 1, and the rest of the chain uses 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(48625501 ^ 48622661);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1657744694 ^ -1657516578))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(32247355 ^ 32016211);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-546624155 ^ -546337365))
                        {
                            // Value type 1 again, with name flag 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~1223423606 ^ -1223505725);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-163186110 - 818411546) ^ -981600182))
                        {
                            // Value type 1, name flag 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1245345175 << 5 ^ 1195930556);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-970110377 ^ -970171099))
                        {
                            // Last of the four type 4 items with value type 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1639355269 ^ -1638945497);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-139142657 + 299401010) ^ 160277271))
                        {
                            // Last fixed-value type 4 item: value type 0 and name flag 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-463017529 << 1 ^ -926215456);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1393908339 ^ -342608648 ^ 1199067411))
                        {
                            // From here the type 4 items store whatever sUserDefStr holds when the
                            // click arrives, with name flag 0. sUserDefStr is emptied after every
                            // insert, so unless it is set again before the next tick, such an item
                            // stores an empty value.
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-2082827164 ^ 1635740240 ^ -492618170))
                        {
                            // Same user-defined pattern: sUserDefStr as value, area 1, flags 0.
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1987583447 ^ 1988025769))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(919037772 ^ 918661062))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1932186767 ^ 1932268569))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(730917450 ^ 731261672))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else
                        {
                            // No match in the type 4 chain: only sItemValue is reset, and area and
                            // flags keep their earlier values.
                            PrnRepCurrItemInfo.sItemValue = "";
                        }
                    }
                    else
                    {
                        // Types 1, 2 and 3 share this chain, while type 4 never reaches it. Areas
                        // here are 1, 2 or 3 depending on the matched item, which decides the
                        // max-sort query used below.
                        if (itemName == StringRes.Table.Get(558801887 ^ 558513769))
                        {
                            // This item picks its stored value by report type, giving three
                            // different table strings for types 1, 2 and 3 under the same item
                            // name.
                            if (CurrRepType == 1)
                            {
                                PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1497953819 ^ -1498315469);
                            }
                            if (CurrRepType == 2)
                            {
                                PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1619068812 ^ -1619371962);
                            }
                            if (CurrRepType == 3)
                            {
                                PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1548958500 ^ -1549138684);
                            }
                            // Area 1 with name flag 0, the same as the next three items.
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1201275610 ^ 1201577736))
                        {
                            // Fixed table value, area 1, value type 0, name flag 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(1863142102)) ^ -1863027512);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(-1447002794)) ^ 1446715156))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(438055886 ^ 437973562);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1927668741 ^ 1927379395))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1357550151 ^ -1357664329);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~-221757819 ^ 221469856))
                        {
                            // From here the area 1 items set name flag 1, so the checkbox name
                            // travels in sUserDefStr into the inserted row.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1893371979 ^ 1893487185);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-904818320 ^ -904590178))
                        {
                            // Area 1, value type 0, name flag 1, with a fixed table value.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-515757550 >> 5 ^ -15936650);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1548958500 ^ -1549248220))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-275751573 ^ -275341479);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1752539932 ^ -1752251672))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-979574087 ^ 979754876);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(783437531 ^ 783732955))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-1798343430 - 553916424) ^ 1942855348);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1052746822 ^ 1052457472))
                        {
                            // The value is the current time formatted with a table format string
                            // when the box is ticked. The row stores that text as it was at that
                            // moment.
                            PrnRepCurrItemInfo.sItemValue = System.DateTime.Now.ToString(StringRes.Table.Get(-2082827164 ^ 1635740240 ^ -492451002));
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1755853253 ^ -1756147607))
                        {
                            // Same as above with a different table format string: the time text is
                            // fixed into the row at tick time.
                            PrnRepCurrItemInfo.sItemValue = System.DateTime.Now.ToString(StringRes.Table.Get(unchecked(-(-1536781661)) ^ 1536776239));
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-2099596578 ^ -2099368844))
                        {
                            // A third time-formatted value, again captured once when the box is
                            // ticked.
                            PrnRepCurrItemInfo.sItemValue = System.DateTime.Now.ToString(StringRes.Table.Get(-595522639 ^ -595509565));
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1465673322 ^ -1465448504))
                        {
                            // Back to fixed table values for area 1, with name flag 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-503318854 ^ -503761688);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(846165523 ^ 845928073))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1572586717 ^ 1572669091);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1014093560 ^ 1014319262))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1995282544 ^ -1995135692);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(2113564 - 1349080554) ^ -1347269996))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(572543690 ^ -117857758 ^ -622900200);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(74391441 << 2 ^ 297328368))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(1789250806 + 1077110418) ^ -1428164296);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-79274683 ^ -2018818130 ^ 2095692329))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-904818320 ^ -904440888);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-231619338 - -573989263) ^ 342669557))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-499796386 ^ -499944210);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1987583447 ^ 1987871659))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-967877185 ^ 968253572);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1631943242 ^ -1631708354))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1609293630 ^ 1609375196);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-2123160014 ^ -778929430 ^ 1357234764))
                        {
                            // Area 1, but with name flag 0, so no name goes into sUserDefStr for
                            // this item.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-979574087 ^ 979754930);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(272304374 + -1430059478) ^ -1158099130))
                        {
                            // User-defined area 1 items for types 1 to 3 take sUserDefStr as their
                            // value, with name flag 0, the same as the user-defined type 4 items.
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~1827200324 ^ -1827544375))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(427746888 ^ 427304502))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~1223423606 ^ -1223505661))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(194991111 ^ 194614417))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(-1670387989)) ^ 1670830519))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(720064197 ^ 720359485))
                        {
                            // If sUserDefStr is null, empty or whitespace, it is replaced with a
                            // table string, and that result is written back to sUserDefStr before
                            // being copied into sItemValue.
                            PrnRepCurrItemInfo.sUserDefStr = string.IsNullOrWhiteSpace(PrnRepCurrItemInfo.sUserDefStr) ? StringRes.Table.Get(1245345175 << 5 ^ 1195930084) : PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~170015733 ^ -170304762))
                        {
                            // Area 2 starts here, and these items are numbered from the
                            // middle-area maximum. Every area 2 item in this chain sets name flag
                            // 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-79274683 ^ -2018818130 ^ 2095831497);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-1293099474 ^ -1292944456))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-2082827164 ^ 1635740240 ^ -492617868);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(74391441 << 2 ^ 297567282))
                        {
                            // Area 2 with value type 1. The next item goes back to 0, and the six
                            // after it use 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(955375710 ^ 955382598);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-715587513 << 6 ^ 1447333588))
                        {
                            // Area 2, value type 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-904818320 ^ -904587240);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-2005952033 ^ -2006162499))
                        {
                            // Area 2, value type 1, like the five items after it.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(919037772 ^ 918660624);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~1827200324 ^ -1827260983))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(1391775453 - 215707134) ^ 1176478709);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(~170015733 ^ -170302268))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~1362267712 ^ -1362382187);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1893371979 ^ 1893609621))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1927668741 ^ 1927489327);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(493905581 ^ 493917235))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-899077481 ^ -898635331);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(955375710 ^ 955315882))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(553515579 + 1642175732) ^ -2099686381);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-1465673322 ^ -1465687120))
                        {
                            // The last two area 2 items use value type 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1231295656 ^ 616302344 ^ 1843319502);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1987583447 ^ 1987886397))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-346378035 ^ -346262653);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(2);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-1901888068 - -1873848578) ^ -27796268))
                        {
                            // Area 3 starts here, numbered from the end-area maximum. The items
                            // from here through the next block all set value type 1 and name flag
                            // 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(32247355 ^ 32165219);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1052746822 ^ 1052457932))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1536781661)) ^ 1536797517);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(919037772 ^ 918800318))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1536781661)) ^ 1537191429);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1231295656 ^ 616302344 ^ 1843180266))
                        {
                            // Area 3, value type 1, name flag 1, fixed table value.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-904818320 ^ -904760118);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-163186110 - 818411546) ^ -981818590))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(897941220 ^ 898014046);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(572543690 ^ -117857758 ^ -623029776))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-899077481 ^ -898635267);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1759092418 << 4 ^ 1919061110))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1171221285 << 6 ^ 1943612666);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1572586717 ^ 1572824099))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~152060431 ^ -152469848);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(1863142102)) ^ -1862921204))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1293099474 ^ -1293279996);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~900177986 ^ -899891169))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1171221285 << 6 ^ 1943800376);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-148279062 ^ 514179842 ^ -376958246))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(553515579 + 1642175732) ^ -2099686235);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~-2059977829 ^ 2060215642))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-904818320 ^ -904441094);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619125266))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1670387989)) ^ 1670830751);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~-245955654 ^ 246178795))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1301378855 ^ -1301787837);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(-1393282815)) ^ 1393364871))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-595522639 ^ -595081173);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(245842632 ^ 245620014))
                        {
                            // Area 3 with both flags 0, breaking the run of value type 1 items.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(897941220 ^ 897826120);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(451824431 ^ 451603021))
                        {
                            // The default value is a table string. When info.VipPrivateProtect
                            // equals another table string, the value is replaced by
                            // LptControl.GetxxxString of a third one.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1726033777)) ^ 1726451777);
                            if (
                                info.VipPrivateProtect
                                == StringRes.Table.Get(-1657744694 ^ -1657746990)
                            )
                            {
                                PrnRepCurrItemInfo.sItemValue = ZalroDex.Service.LptControl.GetxxxString(StringRes.Table.Get(unchecked(553515579 + 1642175732) ^ -2099697633));
                            }
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1505313199 ^ -792637446 ^ 1988317381))
                        {
                            // Same pattern, but the replacement comes from
                            // BaseService.GetFormatString when VipPrivateProtect matches.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(677100924 ^ -908260886 ^ -511702058);
                            if (
                                info.VipPrivateProtect
                                == StringRes.Table.Get(194991111 ^ 194989855)
                            )
                            {
                                PrnRepCurrItemInfo.sItemValue = ZalroDex.Service.BaseService.GetFormatString(StringRes.Table.Get(~-1437464442 ^ 1437288505));
                            }
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~-245955654 ^ 246177087))
                        {
                            // Again a table default that BaseService.GetFormatString replaces when
                            // VipPrivateProtect matches a table string.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~152060431 ^ -152501574);
                            if (
                                info.VipPrivateProtect
                                == StringRes.Table.Get(-1301378855 ^ -1301376063)
                            )
                            {
                                PrnRepCurrItemInfo.sItemValue = ZalroDex.Service.BaseService.GetFormatString(StringRes.Table.Get(unchecked(-(1899834594)) ^ -1899729836));
                            }
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-84318665 ^ 569175192 ^ -619631833))
                        {
                            // Area 3, value type 0, name flag 1, with no VipPrivateProtect check.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~900177986 ^ -899769223);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1245345175 << 5 ^ 1196036980))
                        {
                            // Area 3 returns to value type 1 and name flag 1 for the next three
                            // items.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-163186110 - 818411546) ^ -981941768);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1572586717 ^ 1572824445))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1657744694 ^ -1657401072);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(272304374 + -1430059478) ^ -1157976436))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(152882073 - 827726992) ^ -675255065);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619122870))
                        {
                            // Area 3 with both flags 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1052746822 ^ 1052457916);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-595522639 ^ -595080651))
                        {
                            // User-defined area 3 items copy sUserDefStr as their value, with name
                            // flag 0.
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(-148279062 ^ 514179842 ^ -376802694))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(1391775453 - 215707134) ^ 1176478079))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(493905581 ^ 494315267))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-(-1447002794)) ^ 1446593302))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(1789250806 + 1077110418) ^ -1428164030))
                        {
                            PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(1391775453 - 215707134) ^ 1176354907))
                        {
                            // The chain returns to area 1 here. An item's area comes only from its
                            // own branch, not from where it sits in the chain.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-967139017 ^ 967023920);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(~-979574087 ^ 979862390))
                        {
                            // Area 1, value type 0, name flag 1, fixed table value.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1995282544 ^ -1995121824);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-2082827164 ^ 1635740240 ^ -492740594))
                        {
                            // Time-formatted value for area 1, captured when the box is ticked.
                            PrnRepCurrItemInfo.sItemValue = System.DateTime.Now.ToString(StringRes.Table.Get(956755755 ^ 956750425));
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(797571752 ^ 797795336))
                        {
                            // Fixed table value for area 1 with name flag 1, like the items that
                            // follow up to the next area change.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1231295656 ^ 616302344 ^ 1843320736);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(730917450 ^ 730861696))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1028686033 << 4 ^ 720451322);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(877966167 ^ 877669711))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(931777023 ^ 932122093);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(897941220 ^ 897704134))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-499796386 ^ -499944884);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-515757550 >> 5 ^ -15822974))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(778854616 ^ 778740930);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1301378855 ^ -1301670343))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(853602643 ^ 853947769);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(349566984 ^ 349267646))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-967139017 ^ 967041592);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1639355269 ^ -1639058753))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-346378035 ^ -346262915);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1788918407 ^ -1239425108 ^ -591660399))
                        {
                            // Area 3 again, with value type 1 and name flag 1 for the next four
                            // items.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-322483279 ^ -322482007);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(956755755 ^ 956461293))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1755544455 ^ 1755692993);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1014093560 ^ 1014319402))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-2123160014 ^ -778929430 ^ 1356941248);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(-1657744694 ^ -1657516778))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(-1685348000 ^ -1685232346);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(unchecked(-163186110 - 818411546) ^ -981818858))
                        {
                            // Area 3 with both flags 0.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-(-1393282815)) ^ 1393520321);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(0);
                        }
                        else if (itemName == StringRes.Table.Get(1932186767 ^ 1932144151))
                        {
                            // Area 3, value type 0, name flag 1.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(~-638688398 ^ 639066051);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(0);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(1201275610 ^ 1201578850))
                        {
                            // Area 3, value type 1, name flag 1, as for the last item in the
                            // chain.
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(1223298926 ^ 1223592472);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else if (itemName == StringRes.Table.Get(74391441 << 2 ^ 297328518))
                        {
                            PrnRepCurrItemInfo.sItemValue = StringRes.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619231008);
                            PrnRepCurrItemInfo.iAreaSort = new System.Nullable<int>(3);
                            PrnRepCurrItemInfo.iItemValueType = new System.Nullable<int>(1);
                            PrnRepCurrItemInfo.iItemNamePrnYN = new System.Nullable<int>(1);
                        }
                        else
                        {
                            // No match for types 1 to 3: sItemValue is emptied, and area and flags
                            // keep their earlier values.
                            PrnRepCurrItemInfo.sItemValue = "";
                        }
                    }
                    // sMemo takes the key, which is what lets the untick path find this field's
                    // stored row by comparing sMemo with the key.
                    PrnRepCurrItemInfo.sMemo = fieldKey;
                    // Called with template name, key and chosen area before the insert and before
                    // the max lookup, so a row removed here is not counted when the next sort
                    // number is worked out. iAreaSort.Value needs an area to be set, so a name
                    // that matched no branch relies on the area left by an earlier field.
                    ZalroDex.Service.DbService.DeletePrintItemSetInfo(PrnRepCurrItemInfo.sRepName, fieldKey, PrnRepCurrItemInfo.iAreaSort.Value);
                    // Area 1 is numbered from the head maximum, area 2 from the middle maximum,
                    // and any other value, in practice 3, from the end maximum. For example, if
                    // GetPrnMaxHeadAreaNo returns 4, the new head item gets sort number 5.
                    if (PrnRepCurrItemInfo.iAreaSort == 1) {
                        PrnRepCurrItemInfo.iPrnSortNo = new System.Nullable<int>(
                            ZalroDex.Service.PrnRepService.GetPrnMaxHeadAreaNo(PrnRepCurrItemInfo.sRepName) + 1
                        );
                    }
                    else if (PrnRepCurrItemInfo.iAreaSort == 2) {
                        PrnRepCurrItemInfo
                            .iPrnSortNo = new System.Nullable<int>(
                            ZalroDex.Service.PrnRepService.GetPrnMaxMiddleAreaNo(
                                PrnRepCurrItemInfo.sRepName
                            ) + 1
                        );
                    }
                    else {
                        PrnRepCurrItemInfo.iPrnSortNo = new System.Nullable<int>(
                            ZalroDex.Service.PrnRepService.GetPrnMaxEndAreaNo(PrnRepCurrItemInfo.sRepName) + 1
                        );
                    }
                    // Only items with name flag 1 carry their display name in sUserDefStr into the
                    // row. User-defined items have already copied sUserDefStr into sItemValue
                    // before this point.
                    if (PrnRepCurrItemInfo.iItemNamePrnYN == 1) {
                        PrnRepCurrItemInfo.sUserDefStr = PrnRepCurrItemInfo.sItemName;
                    }
                    // The whole shared record is inserted, so any field this handler does not set
                    // goes in with whatever value it already held.
                    ZalroDex.Service.DbService.InsertPrintItemSetInfo(PrnRepCurrItemInfo);
                    // Emptied after every insert so the next ticked field does not pick up this
                    // one's text.
                    PrnRepCurrItemInfo.sUserDefStr = "";
                }
                else
                {
                    // Unticking deletes by template name and checkbox key. The area whose sort
                    // numbers close up is taken from this field's stored row.
                    PrnRepCurrItemInfo.sItemName = checkBox.Text;
                    // The template's item list is read, and the first item whose sMemo equals the
                    // key is taken. With no match, the delete is skipped but the preview block is
                    // still removed.
                    ZalroDex.Entity.PrnItemSet storedItem = System.Linq.Enumerable.FirstOrDefault(
                        ZalroDex.Service.PrnRepService.UpLoadPrnRepItemSetList(PrnRepCurrItemInfo.sRepName),
                        i => i.sMemo == fieldKey
                    );
                    if (storedItem != null)
                    {
                        // GetValueOrDefault turns a null stored area into 0 for the delete call.
                        ZalroDex.Service.DbService.DeletePrintItemSetInfo(
                            PrnRepCurrItemInfo.sRepName,
                            fieldKey,
                            storedItem.iAreaSort.GetValueOrDefault()
                        );
                    }
                    // Looks up the preview block by a table prefix plus the key. When none is
                    // found, nothing on the canvas changes.
                    System.Windows.Controls.TextBlock existingText = RepCanvasPreview.FindName(
                        StringRes.Table.Get(260099690 ^ 260469068) + fieldKey
                    )
                        as System.Windows.Controls.TextBlock;
                    if (existingText != null)
                    {
                        // The block is removed and its name unregistered together, so the same
                        // name can be registered again the next time the field is ticked.
                        RepCanvasPreview.Children.Remove(existingText);
                        RepCanvasPreview.UnregisterName(
                            StringRes.Table.Get(1893371979 ^ 1893478253) + fieldKey
                        );
                    }
                }
                // Both paths end here. The item list for the current type is reloaded from the
                // template name and redrawn, so the list and preview follow the stored rows after
                // every tick or untick.
                if (CurrRepType == 1)
                {
                    // LoadPrnCDDItem fills PrnCDDAllItem for the template, and ShowCDDRepItems
                    // then displays that collection.
                    ZalroDex.Service.PrnRepService.LoadPrnCDDItem(
                        PrnCDDAllItem,
                        PrnRepCurrItemInfo.sRepName
                    );
                    ShowCDDRepItems(PrnCDDAllItem, PrnRepCurrItemInfo.sRepName);
                }
                if (CurrRepType == 2)
                {
                    // Type 2 reloads PrnKTDAllItem and shows it with ShowKTDRepItems.
                    ZalroDex.Service.PrnRepService.LoadPrnKTDItem(
                        PrnKTDAllItem,
                        PrnRepCurrItemInfo.sRepName
                    );
                    ShowKTDRepItems(
                        PrnKTDAllItem,
                        PrnRepCurrItemInfo.sRepName
                    );
                }
                if (CurrRepType == 3)
                {
                    // Type 3 reloads PrnJZDAllItem and passes it to PrintRepPreview.
                    ZalroDex.Service.PrnRepService.LoadPrnJZDItem(
                        PrnJZDAllItem,
                        PrnRepCurrItemInfo.sRepName
                    );
                    PrintRepPreview(PrnJZDAllItem, PrnRepCurrItemInfo.sRepName);
                }
                if (CurrRepType == 4)
                {
                    // Type 4 reloads PrnBQDAllItem and passes it to DbgPrintReportPreviewBQD.
                    ZalroDex.Service.PrnRepService.LoadPrnBQDItem(
                        PrnBQDAllItem,
                        PrnRepCurrItemInfo.sRepName
                    );
                    DbgPrintReportPreviewBQD(PrnBQDAllItem, PrnRepCurrItemInfo.sRepName);
                }
            }
        }
    }

}

namespace ZalroDex.Controls
{
    /// <summary>
    /// 模板打印项勾选框：Text 为项目名，CheckedText 为勾选后写入模板的项目名
    /// </summary>
    public class UserPrnCheckBox : System.Windows.Controls.CheckBox
    {
        /// <summary>
        /// A plain CLR property, not a dependency property, so XAML can set it as a literal but
        /// cannot bind it as a target. It does not change what the box shows, which still comes
        /// from Content. The click handler reads it only on untick, as sItemName.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Read on tick, where it becomes sItemName, the preview text and the name matched against
        /// the value chains. A value equal to none of those table strings stores an empty value and
        /// keeps the previous area and flags.
        /// </summary>
        public string CheckedText { get; set; }
    }
}

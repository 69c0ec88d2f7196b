/*
 * Keeps the on-screen remaining counts and the sold counts of stock-warned dishes in step as bill
 * lines are added or taken back. GetProductWarnData is the shared list of warn entries, each keyed
 * by productid and specid and carrying leftOqty and saleqty. ShowPanel holds the product tiles,
 * whose productInfo Content shows leftOqty. leftOqtyRemove checks and spends stock when a line is
 * scanned or its quantity raised. leftOqtyAdd gives stock back, and both lower IsUpdateGQ while
 * they work.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using log4net;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Threading;
using System.Speech.Synthesis;
using NPOI.HSSF.UserModel;
using Lierda.WPFHelper;
using ZalroDex.Common;


namespace ZalroDex.Ui.Main
{
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Returns false, and changes nothing, when the warn entry for bm with a matching tile
        /// already has leftOqty of zero or less; isshow only decides whether the message box
        /// appears. Otherwise it lowers the tile's leftOqty, raises the entry's saleqty and returns
        /// true. t of zero means one scan, and any other value is the quantity added.
        /// </summary>
        public bool leftOqtyRemove(billItemInfo bm, decimal t = 0m, bool isshow = true)
        {
            // IsUpdateGQ stays false while counts are being changed, and every return below sets
            // it back to true.
            IsUpdateGQ = false;
            #region 保质提醒
            bool accepted = true;
            // With no warn entries the whole check is skipped and the method returns true.
            if (GetProductWarnData.Count() > 0)
            {
                // MoreGq turns true when a spec of the current item has its own warn entry; tile
                // counts are then left alone and only saleqty moves.
                bool MoreGq = false;
                List<productSpecInfo> specList = new List<productSpecInfo>();
                // The spec list is read for CurrentBillItem.ID, not for bm.ID, so MoreGq follows
                // whichever item is current.
                DbService.GetProductSpecListWithName(CurrentBillItem.ID, specList);
                // MoreGq is worked out only when MoreSpecRateGuQing is not "1". In "1" mode it
                // stays false, so the tile is always decremented.
                if (GlobalData.SysParainfo.MoreSpecRateGuQing != "1")
                {
                    if (specList.Count() > 0)
                    {
                        foreach (var p in specList)
                        {
                            if (GetProductWarnData.Where(x => x.specid == p.ID).Count() > 0)
                            {
                                MoreGq = true;
                            }
                        }
                    }


                }
                // Each tile is visited, so a tile whose productInfo ID equals bm.ID gets the
                // change. If no tile matches, the stop check is skipped and only saleqty is
                // updated after the loop.
                foreach (UserControl ucProductPanel in ShowPanel.Children)
                {

                    if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                    {
                        // Only tiles tagged "商品" hold a productInfo in Content, so the cast below
                        // is done only after this tag check.
                        if ((string)ucProductPanel.Tag == "商品" && GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).Count() > 0)
                        {
                            // The entry is the one of this dish and spec, so the tile matched is
                            // the dish's own.
                            if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().productid == ((productInfo)ucProductPanel.Content).ID)
                            {
                                // The stop is decided by the warn entry's own leftOqty, not by the
                                // tile's copy. It happens before any count is touched.
                                if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().leftOqty <= 0)
                                {
                                    if (isshow)
                                    {
                                        CMessageBox.Show("该商品已达到保质提醒数量！请更换商品！");
                                    }
                                    accepted = false;
                                    IsUpdateGQ = true;
                                    return false;

                                }
                                // On a scan with a price-set spec whose StockQty is -3, the tile
                                // drops by Math.Abs(-3) = 3; without such a spec it drops by one.
                                if (t == 0)     //扫条码
                                {
                                    if (!MoreGq)
                                    {
                                        if (bm.prodSpecList != null && bm.prodSpecList.Count() > 0)
                                        {
                                            // Only the first spec with IsPriceSet equal to 1 is
                                            // used as the multiplier.
                                            productSpecInfo priceSetSpec = bm.prodSpecList.Where(a => a.IsPriceSet == 1).FirstOrDefault();
                                            if (priceSetSpec != null)
                                            {
                                                ((productInfo)ucProductPanel.Content).leftOqty -= Math.Abs(priceSetSpec.StockQty);
                                            }
                                            else
                                            {
                                                ((productInfo)ucProductPanel.Content).leftOqty--;
                                            }
                                        }
                                        else
                                        {
                                            ((productInfo)ucProductPanel.Content).leftOqty--;
                                        }
                                    }
                                }
                                else         //更改数量
                                {
                                    // A quantity change multiplies t by StockQty as it stands,
                                    // with no Math.Abs: t = 2 and StockQty 3 take 6 off the tile.
                                    if (!MoreGq)
                                    {
                                        if (bm.prodSpecList != null && bm.prodSpecList.Count() > 0)
                                        {
                                            productSpecInfo priceSetSpec = bm.prodSpecList.Where(a => a.IsPriceSet == 1).FirstOrDefault();
                                            if (priceSetSpec != null)
                                            {
                                                ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty - t * priceSetSpec.StockQty;
                                            }
                                            else
                                            {
                                                ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty - t;
                                            }
                                        }
                                        else
                                        {
                                            ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty - t;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the setting is not "1", warnings are kept per dish, so only the
                        // entry with specid 0 is looked at and spec quantities play no part.
                        if ((string)ucProductPanel.Tag == "商品" && GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).Count() > 0)
                        {
                            if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().productid == ((productInfo)ucProductPanel.Content).ID)
                            {
                                if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().leftOqty <= 0)
                                {
                                    if (isshow)
                                    {
                                        CMessageBox.Show("该商品已达到保质提醒数量！请更换商品！");
                                    }
                                    accepted = false;
                                    IsUpdateGQ = true;
                                    return false;

                                }
                                // Here one scan takes exactly one unit and a change takes t units,
                                // whatever spec is chosen.
                                if (t == 0)     //扫条码
                                {
                                    if (!MoreGq)
                                    {
                                        ((productInfo)ucProductPanel.Content).leftOqty--;
                                    }

                                }
                                else         //更改数量
                                {
                                    if (!MoreGq)
                                    {
                                        ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty - t;
                                    }
                                }
                            }
                        }
                    }

                }
                // saleqty is raised after the tile loop in every mode and whether or not MoreGq is
                // set, so sold counts move even when the tile count does not.
                if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                {
                    if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).Count() > 0)
                    {
                        if (t == 0)     //扫条码
                        {
                            if (bm.prodSpecList != null && bm.prodSpecList.Count() > 0)
                            {
                                productSpecInfo priceSetSpec = bm.prodSpecList.Where(a => a.IsPriceSet == 1).FirstOrDefault();
                                if (priceSetSpec != null)
                                {
                                    // A scan of a price-set spec with StockQty -3 adds
                                    // Math.Abs(-3) = 3 to saleqty, matching the 3 taken off the
                                    // tile above.
                                    GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty += Math.Abs(priceSetSpec.StockQty);
                                }
                                else
                                {
                                    GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty++;
                                }
                            }
                            else
                            {
                                GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty++;
                            }

                        }
                        else         //更改数量
                        {
                            if (bm.prodSpecList != null && bm.prodSpecList.Count() > 0)
                            {
                                productSpecInfo priceSetSpec = bm.prodSpecList.Where(a => a.IsPriceSet == 1).FirstOrDefault();
                                if (priceSetSpec != null)
                                {
                                    // The same t * StockQty that left the tile is added here: t =
                                    // 2, StockQty 3 gives saleqty + 6.
                                    GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty + t * priceSetSpec.StockQty;
                                }
                                else
                                {
                                    GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty + t;
                                }
                            }
                            else
                            {
                                GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == bm.SpecID).First().saleqty + t;
                            }
                        }

                    }

                }
                else
                {

                    // In per-dish mode the specid 0 entry takes one unit per scan or t per change.
                    if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).Count() > 0)
                    {
                        if (t == 0)     //扫条码
                        {

                            GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty++;


                        }
                        else         //更改数量
                        {

                            GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty + t;

                        }
                    }

                }

            }

            #endregion
            // accepted is only ever set to false just before the early returns, so reaching this
            // point always returns true.
            IsUpdateGQ = true;
            return accepted;
        }

        /// <summary>
        /// Undoes leftOqtyRemove for per-dish warnings only: only entries with specid 0 are used,
        /// whatever MoreSpecRateGuQing holds. t of zero gives back one unit. Otherwise ZDSL is
        /// given back when it is non-zero, else the absolute value of bm.GoodsNum.
        /// </summary>
        public void leftOqtyAdd(billItemInfo bm, int t = 0, int ZDSL = 0)
        {
            // Lowered for the length of the update and raised again at the end.
            IsUpdateGQ = false;

            #region 库存提醒

            // With no warn entries nothing is changed.
            if (GetProductWarnData.Count > 0)
            {
                bool MoreGq = false;
                List<productSpecInfo> specList = new List<productSpecInfo>();
                DbService.GetProductSpecListWithName(CurrentBillItem.ID, specList);
                // Unlike leftOqtyRemove, MoreGq is computed here without checking
                // MoreSpecRateGuQing. A spec-level entry for CurrentBillItem therefore always
                // stops the tile being raised.
                if (specList.Count() > 0)
                {
                    foreach (var p in specList)
                    {
                        if (GetProductWarnData.Where(x => x.specid == p.ID).Count() > 0)
                        {
                            MoreGq = true;
                        }
                    }
                }

                foreach (UserControl ucProductPanel in ShowPanel.Children)
                {

                    // Only tiles tagged "商品" whose product has a specid 0 entry are looked at.
                    if ((string)ucProductPanel.Tag == "商品" && GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).Count() > 0)
                    {
                        if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().productid == ((productInfo)ucProductPanel.Content).ID)
                        {
                            // t is only tested against zero; its own value never enters the sums.
                            if (t == 0)
                            {
                                if (!MoreGq)
                                {
                                    ((productInfo)ucProductPanel.Content).leftOqty++;
                                }

                            }
                            else         //更改数量
                            {
                                if (!MoreGq)
                                {
                                    // With ZDSL = 0 and GoodsNum = -4 the tile gains 4. With ZDSL
                                    // = 2 it gains 2, whatever GoodsNum holds.
                                    if (ZDSL == 0)
                                    {
                                        ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty + Math.Abs(bm.GoodsNum);
                                    }
                                    else
                                    {
                                        ((productInfo)ucProductPanel.Content).leftOqty = ((productInfo)ucProductPanel.Content).leftOqty + ZDSL;
                                    }

                                }

                            }
                        }
                    }

                }


                // saleqty is lowered by the same amount the tile gained, whether or not a tile was
                // found or MoreGq was set.
                if (GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).Count() > 0)
                {
                    if (t == 0)     //扫条码
                    {

                        GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty--;


                    }
                    else         //更改数量
                    {
                        // ZDSL = 2 takes 2 off saleqty. With ZDSL = 0 and GoodsNum = -4, 4 is
                        // taken off.
                        if (ZDSL == 0)
                        {
                            GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty - Math.Abs(bm.GoodsNum); ;
                        }
                        else
                        {
                            GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty = GetProductWarnData.Where(x => x.productid == bm.ID && x.specid == 0).First().saleqty - ZDSL; ;
                        }

                    }
                }
            }
            #endregion
            // Raised again only when the method ends normally.
            IsUpdateGQ = true;
        }
    }
}

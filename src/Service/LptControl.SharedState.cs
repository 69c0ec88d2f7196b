/*
 * Holds the static state shared by LptControl's printing code, plus small helper classes that
 * carry captured values into delegates. PrintPreGetHandle loads the three sections of a named
 * report layout and keeps them, together with copies of the printer and user settings, in static
 * fields before building ticket lines from them. The state classes bundle a sale's master, details
 * and payment list so that a parameterless method can open the cash drawer when any payment way
 * has OpenFlag above zero, and can then print a payment slip from either the built-in layout or a
 * user layout. LambdaCache creates each predicate or selector delegate on first use and keeps it
 * in a static field. The types b, f, cu and cv carry grouping keys and per-group totals for detail
 * and type summaries. Because every field is static, all callers in the process share one set of
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public partial class LptControl
    {
        /// <summary>
        /// Returns ticket lines for report sRepName, or null when the name is blank or equals a
        /// fixed looked-up value. It also overwrites prePrinterInfo, the three pre*ItemSetList
        /// fields and prePrnUserDefInfo, so later readers see whatever the most recent call stored.
        /// </summary>
        public static List<PrnTicketInfo> PrintPreGetHandle(string sRepName, PrnUserDefInfo tmpPrnInfo, printInfo tmpPrinterInfo)
        {
            // This runs before the name check, so prePrinterInfo is replaced even when the method
            // returns null. A null tmpPrinterInfo stores null rather than keeping the previous
            // value.
            prePrinterInfo = tmpPrinterInfo != null ? ObjectCopierExtensions.DeepClone<printInfo>(tmpPrinterInfo) : null;

            // String == accepts null operands, so testing equality before IsNullOrWhiteSpace
            // cannot throw. Either test ends the method with null, and then no layout lists are
            // replaced.
            if (sRepName == B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74035529) || string.IsNullOrWhiteSpace(sRepName))
            {
                return null;
            }

            // Every call to GetRepDBItemSetList passes 2 as the second argument, the same value
            // later passed to MakeTickInfo. The third argument picks the section: 1, 2 and 3 fill
            // the head, detail and foot lists.
            UserPrnDynamic prnDynamic = new UserPrnDynamic();
            List<PrnItemSet> headItems = prnDynamic.GetRepDBItemSetList(sRepName, 2, 1);
            List<PrnItemSet> detailItems = prnDynamic.GetRepDBItemSetList(sRepName, 2, 2);
            List<PrnItemSet> footItems = prnDynamic.GetRepDBItemSetList(sRepName, 2, 3);
            // The same list instances go into the static fields and into MakeTickInfo, replacing
            // any lists kept from an earlier call.
            preHeadItemSetList = headItems;
            preDetailItemSetList = detailItems;
            preFootItemSetList = footItems;

            // The stored copy is kept for later use, but MakeTickInfo below receives tmpPrnInfo
            // itself, not this copy.
            prePrnUserDefInfo = tmpPrnInfo != null ? ObjectCopierExtensions.DeepClone<PrnUserDefInfo>(tmpPrnInfo) : null;

            // ticketPreFlag is read at call time and is false unless other code has set it.
            return PrnRepService.MakeTickInfo(headItems, detailItems, footItems, null, tmpPrnInfo, 2, 0, ticketPreFlag);
        }

        public static void PrintTicketList(List<PrnTicketInfo> PrnLineList)
        {
        }

        public static string printerName = string.Empty;
        /// <summary>
        /// The cdd, jzd and bqd groups each hold head, middle and end item sets. They start as
        /// null, so code that reads them must allow for that.
        /// </summary>
        private static List<PrnItemSet> cddHeadItemSetList = null;
        private static List<PrnItemSet> cddMiddleItemSetList = null;
        private static List<PrnItemSet> cddEndItemSetList = null;
        private static List<PrnItemSet> jzdHeadItemSetList = null;
        private static List<PrnItemSet> jzdMiddleItemSetList = null;
        private static List<PrnItemSet> jzdEndItemSetList = null;
        private static List<PrnItemSet> bqdHeadItemSetList = null;
        private static List<PrnItemSet> bqdMiddleItemSetList = null;
        private static List<PrnItemSet> bqdEndItemSetList = null;
        /// <summary>
        /// Written only by PrintPreGetHandle in this code.
        /// </summary>
        private static List<PrnItemSet> preHeadItemSetList = null;
        private static List<PrnItemSet> preDetailItemSetList = null;
        private static List<PrnItemSet> preFootItemSetList = null;
        private static string repName = string.Empty;
        private static bool discountAuthFlag = false;
        private static bool printFlag2 = false;
        private static bool ticketPreFlag = false;
        private static string printerText = string.Empty;
        /// <summary>
        /// These printer and user settings start as empty instances rather than null.
        /// prePrinterInfo and prePrnUserDefInfo can still become null after PrintPreGetHandle
        /// receives null arguments.
        /// </summary>
        private static printInfo cddNetPrinterInfo = new printInfo();
        private static printInfo ktdDriverPrinterInfo = new printInfo();
        private static printInfo prePrinterInfo = new printInfo();
        private static printInfo cddDriverPrinterInfo = new printInfo();
        private static PrnUserDefInfo prnUserDefInfo = new PrnUserDefInfo();
        private static PrnUserDefInfo prePrnUserDefInfo = new PrnUserDefInfo();
        private static PrnUserDefReceiptInfo jzdReceiptInfo = new PrnUserDefReceiptInfo();
        private static PrnUserDefReceiptInfo bqdReceiptInfo = new PrnUserDefReceiptInfo();
        /// <summary>
        /// A public object meant for lock statements. Being static, it is one instance for the
        /// whole process.
        /// </summary>
        public static object DriverPrintLocker = new object();
        /// <summary>
        /// A single shared builder, so text appended by one caller stays until something clears it.
        /// </summary>
        private static StringBuilder printstring = new StringBuilder();
        private static string title = string.Empty;
        private static int BillType = 0;
        private static string billNo = string.Empty;
        /// <summary>
        /// printCount and labelSerialNo start at 1, while the other counters start at 0.
        /// </summary>
        private static int printCount = 1;
        private static string tableno = string.Empty;
        private static string toGoInfo = string.Empty;
        private static string noteText2 = string.Empty;
        private static string labelPriceText = string.Empty;
        private static string labelProductName = string.Empty;
        /// <summary>
        /// sbNoteHeader and noteHeaderCount are public, so code outside this class can change them
        /// too.
        /// </summary>
        public static StringBuilder sbNoteHeader = new StringBuilder();
        public static int noteHeaderCount = 0;
        private static string labelMemoText = string.Empty;
        private static string labelTableText = string.Empty;
        private static string labelEndTitle = string.Empty;
        private static string labelTitle = string.Empty;
        private static string labelBillNoText = "";
        private static string labelDateText = "";
        private static int receiptLineCount = 0;
        private static int labelSerialNo = 1;
        private static string qrCodePath = string.Empty;
        private static string labelSerialText = string.Empty;
        private static string receiptHeading = string.Empty;

        /// <summary>
        /// Carries a payment list into OpenDrawerProc, which takes no arguments and can therefore
        /// be passed as a delegate. printTicketFlag is not read by this class's method.
        /// </summary>
        private sealed class DrawerOpenState
        {
            public List<salePayWayInfo> SalePayWayList;

            public bool printTicketFlag;

            internal void OpenDrawerProc()
            {
                try
                {
                    // SalePayWayList must be set first; if it is null, the NullReferenceException
                    // is caught and logged below. The predicate is built once and then reused from
                    // LambdaCache.
                    var tmpPayList = SalePayWayList.FindAll(LptControl.LambdaCache.OpenPayWayPredicate1 ?? (LptControl.LambdaCache.OpenPayWayPredicate1 = new Predicate<salePayWayInfo>(LptControl.LambdaCache.Instance.IsOpenPayWay1)));
                    // The drawer is pushed once no matter how many payment ways qualify. For
                    // example, one way with OpenFlag 1 and another with 0 gives a count of 1 and a
                    // single push.
                    if (tmpPayList.Count > 0)
                    {
                        LptControl.PushDrawerHandle();
                    }
                }
                catch (Exception es)
                {
                    // Logs a fixed looked-up prefix plus the full exception text, so a drawer
                    // failure never reaches the caller.
                    LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1201275610 ^ 1201504000) + es.ToString());
                }
            }
        }

        /// <summary>
        /// Instance supplies the instance methods that the static delegate fields wrap. Each field
        /// is filled the first time a caller finds it null (the ?? assignment) and is reused after
        /// that.
        /// </summary>
        [Serializable]
        private sealed class LambdaCache
        {
            public static readonly LambdaCache Instance = new LambdaCache();

            /// <summary>
            /// All three open-pay-way predicates wrap the same OpenFlag &gt; 0 test; each drawer or
            /// print path uses its own field.
            /// </summary>
            public static Predicate<salePayWayInfo> OpenPayWayPredicate1;

            public static Predicate<salePayWayInfo> OpenPayWayPredicate2;

            public static Predicate<salePayWayInfo> OpenPayWayPredicate3;

            /// <summary>
            /// DetailKeySelector1 and DetailKeySelector2 build identical keys from the same five
            /// detail fields.
            /// </summary>
            public static Func<saleDetailInfo, b<long, int, int, string, string>> DetailKeySelector1;

            public static Func<IGrouping<b<long, int, int, string, string>, saleDetailInfo>, saleDetailInfo> FirstOfGroupSelector;

            public static Func<saleDetailInfo, b<long, int, int, string, string>> DetailKeySelector2;

            public static Func<saleDetailInfo, decimal> QtySelector;

            public static Func<saleDetailInfo, decimal> AmtSelector;

            public static Func<saleDetailInfo, decimal> RRAmtSelector;

            public static Func<saleDetailInfo, decimal> AddAmtSelector;

            public static Func<saleDetailInfo, decimal> DscAmtSelector;

            public static Func<saleDetailInfo, decimal> PresentAmtSelector;

            public static Func<saleDetailInfo, decimal> OtherAmtSelector;

            public static Func<saleDetailInfo, decimal?> DecAmtSelector;

            public static Func<saleDetailInfo, decimal> MaxPriceSelector;

            public static Func<saleDetailInfo, decimal> MinPriceSelector;

            /// <summary>
            /// Turns one detail group into an f holding the key and ten totals, in the order given
            /// by SumDetailGroup.
            /// </summary>
            public static Func<IGrouping<b<long, int, int, string, string>, saleDetailInfo>, f<b<long, int, int, string, string>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal?, decimal, decimal>> DetailGroupSumSelector;

            /// <summary>
            /// TypeKeySelector and TypeGroupSumSelector group details by TypeID and total them into
            /// cv values.
            /// </summary>
            public static Func<saleDetailInfo, cu<int>> TypeKeySelector;

            public static Func<saleDetailInfo, int> TypeIDSelector;

            public static Func<saleDetailInfo, decimal> TypeRRAmtSelector;

            public static Func<IGrouping<cu<int>, saleDetailInfo>, cv<cu<int>, int, decimal>> TypeGroupSumSelector;

            public static Func<saleDetailInfo, bool> NoTypeFilter;

            public static Func<salePayWayInfo, bool> NotPointPayWayFilter;

            public static Func<salePayWayInfo, bool> PointPayWayFilter;

            public static Func<salePayWayInfo, decimal?> PayWayRRAmtSelector;

            public static Func<saleDetailInfo, bool> PointDetailFilter1;

            public static Func<saleDetailInfo, bool> PointDetailFilter2;

            public static Func<saleDetailInfo, decimal> PointDetailRRAmtSelector;

            public static Predicate<saleDetailInfo> EditNumPredicate1;

            public static Func<saleDetailInfo, bool> LabelFilter1;

            public static Func<saleDetailInfo, decimal> LabelQtySelector1;

            public static Predicate<saleDetailInfo> EditNumPredicate2;

            public static Func<saleDetailInfo, bool> LabelFilter2;

            public static Func<saleDetailInfo, decimal> LabelQtySelector2;

            public static Predicate<saleDetailInfo> EditNumPredicate3;

            public static Func<saleDetailInfo, bool> LabelFilter3;

            public static Func<saleDetailInfo, decimal> LabelQtySelector3;

            public static Predicate<saleDetailInfo> EditNumPredicate4;

            public static Func<saleDetailInfo, bool> LabelFilter4;

            public static Func<saleDetailInfo, decimal> LabelQtySelector4;

            public static Func<saleDetailInfo, bool> LabelFilter5;

            public static Func<saleDetailInfo, decimal> LabelQtySelector5;

            public static Predicate<saleDetailInfo> EditNumPredicate5;

            public static Func<saleDetailInfo, bool> LabelFilter6;

            public static Func<saleDetailInfo, decimal> LabelQtySelector6;

            /// <summary>
            /// Only strictly positive values count: OpenFlag 1 gives true, while 0 or any negative
            /// value gives false.
            /// </summary>
            internal bool IsOpenPayWay1(salePayWayInfo c)
            {
                return c.OpenFlag > 0;
            }
            internal bool IsOpenPayWay2(salePayWayInfo c)
            {
                return c.OpenFlag > 0;
            }
            internal bool IsOpenPayWay3(salePayWayInfo c)
            {
                return c.OpenFlag > 0;
            }
            /// <summary>
            /// Because b derives from Tuple, two keys are equal only when all five fields are
            /// equal. Rows that differ only in MemoDesc therefore land in separate groups.
            /// </summary>
            internal b<long, int, int, string, string> GetDetailKey2(saleDetailInfo c)
            {
                return new b<long, int, int, string, string>(c.ProductID, c.SpecID, c.PresentFlag, c.MemoDesc, c.ProductName);
            }
            /// <summary>
            /// A group produced by GroupBy always has at least one row, so First does not throw
            /// here.
            /// </summary>
            internal saleDetailInfo GetFirstOfGroup(IGrouping<b<long, int, int, string, string>, saleDetailInfo> g)
            {
                return g.First();
            }
            internal b<long, int, int, string, string> GetDetailKey1(saleDetailInfo c)
            {
                return new b<long, int, int, string, string>(c.ProductID, c.SpecID, c.PresentFlag, c.MemoDesc, c.ProductName);
            }
            /// <summary>
            /// Sums each amount over the group's rows and takes the highest and lowest Price. For
            /// example, rows with Qty 1 at Price 10 and Qty 2 at Price 12 give Qty 3, MaxPrice 12
            /// and MinPrice 10. For DecAmt, Sum over decimal? skips nulls and returns 0 when every
            /// row is null.
            /// </summary>
            internal f<b<long, int, int, string, string>, decimal
, decimal
, decimal
, decimal
, decimal
, decimal
, decimal
, decimal?
, decimal
, decimal> SumDetailGroup(IGrouping<b<long, int, int, string, string>, saleDetailInfo> g)
            {
                return new f<b<long, int, int, string, string>, decimal
, decimal
, decimal
, decimal
, decimal
, decimal
, decimal
, decimal?
, decimal
, decimal>(g.Key, g.Sum(QtySelector ?? (QtySelector = new Func<saleDetailInfo, decimal>(Instance.GetQty)))
, g.Sum(AmtSelector ?? (AmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetAmt)))
, g.Sum(RRAmtSelector ?? (RRAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetRRAmt)))
, g.Sum(AddAmtSelector ?? (AddAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetAddAmt)))
, g.Sum(DscAmtSelector ?? (DscAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetDscAmt)))
, g.Sum(PresentAmtSelector ?? (PresentAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetPresentAmt)))
, g.Sum(OtherAmtSelector ?? (OtherAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetOtherAmt)))
, g.Sum(DecAmtSelector ?? (DecAmtSelector = new Func<saleDetailInfo, decimal?>(Instance.GetDecAmt)))
, g.Max(MaxPriceSelector ?? (MaxPriceSelector = new Func<saleDetailInfo, decimal>(Instance.GetMaxPrice)))
, g.Min(MinPriceSelector ?? (MinPriceSelector = new Func<saleDetailInfo, decimal>(Instance.GetMinPrice))));
            }
            internal decimal GetQty(saleDetailInfo t)
            {
                return t.Qty;
            }
            internal decimal GetAmt(saleDetailInfo t)
            {
                return t.Amt;
            }
            internal decimal GetRRAmt(saleDetailInfo t)
            {
                return t.RRAmt;
            }
            internal decimal GetAddAmt(saleDetailInfo t)
            {
                return t.AddAmt;
            }
            internal decimal GetDscAmt(saleDetailInfo t)
            {
                return t.DscAmt;
            }
            internal decimal GetPresentAmt(saleDetailInfo t)
            {
                return t.PresentAmt;
            }
            internal decimal GetOtherAmt(saleDetailInfo t)
            {
                return t.OtherAmt;
            }
            internal decimal? GetDecAmt(saleDetailInfo t)
            {
                return t.DecAmt;
            }
            /// <summary>
            /// GetMaxPrice and GetMinPrice both return Price; the difference comes from pairing
            /// them with Max and Min in SumDetailGroup.
            /// </summary>
            internal decimal GetMaxPrice(saleDetailInfo t)
            {
                return t.Price;
            }
            internal decimal GetMinPrice(saleDetailInfo t)
            {
                return t.Price;
            }
            /// <summary>
            /// Wraps TypeID in cu so that GroupBy compares keys by value.
            /// </summary>
            internal cu<int> GetTypeKey(saleDetailInfo c)
            {
                return new cu<int>(c.TypeID);
            }
            /// <summary>
            /// All rows in a group share one TypeID, so Max simply returns that ID again. For
            /// example, TypeID 5 rows with RRAmt 3 and 4 give (key, 5, 7).
            /// </summary>
            internal cv<cu<int>, int, decimal> SumTypeGroup(IGrouping<cu<int>, saleDetailInfo> g)
            {
                return new cv<cu<int>, int, decimal>(g.Key, g.Max(TypeIDSelector ?? (TypeIDSelector = new Func<saleDetailInfo, int>(Instance.GetTypeID))), g.Sum(TypeRRAmtSelector ?? (TypeRRAmtSelector = new Func<saleDetailInfo, decimal>(Instance.GetTypeRRAmt))));
            }
            internal int GetTypeID(saleDetailInfo t)
            {
                return t.TypeID;
            }
            internal decimal GetTypeRRAmt(saleDetailInfo t)
            {
                return t.RRAmt;
            }
            /// <summary>
            /// TypeID 0 marks a detail row with no type.
            /// </summary>
            internal bool HasNoType(saleDetailInfo c)
            {
                return c.TypeID == 0;
            }
            /// <summary>
            /// Only exactly 1 counts as a point pay way; 0, 2 or any other value is treated as not
            /// point.
            /// </summary>
            internal bool IsNotPointPayWay(salePayWayInfo c)
            {
                return !(c.PointFlag == 1);
            }
            internal bool IsPointPayWay(salePayWayInfo c)
            {
                return c.PointFlag == 1;
            }
            /// <summary>
            /// Returns a nullable amount, so a Sum over it skips null entries.
            /// </summary>
            internal decimal? GetPayWayRRAmt(salePayWayInfo c)
            {
                return c.RRAmt;
            }
            /// <summary>
            /// Both point-detail tests require PointFlag exactly 1.
            /// </summary>
            internal bool IsPointDetail1(saleDetailInfo c)
            {
                return c.PointFlag == 1;
            }
            internal bool IsPointDetail2(saleDetailInfo c)
            {
                return c.PointFlag == 1;
            }
            internal decimal GetPointDetailRRAmt(saleDetailInfo c)
            {
                return c.RRAmt;
            }
            /// <summary>
            /// The numbered EditNum, Label and LabelQty members repeat the same tests: EditNumFlag
            /// == 1, LabelFlag == 1, and Qty.
            /// </summary>
            internal bool IsEditNum1(saleDetailInfo c)
            {
                return c.EditNumFlag == 1;
            }
            internal bool IsLabel1(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty1(saleDetailInfo c)
            {
                return c.Qty;
            }
            internal bool IsEditNum2(saleDetailInfo c)
            {
                return c.EditNumFlag == 1;
            }
            internal bool IsLabel2(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty2(saleDetailInfo c)
            {
                return c.Qty;
            }
            internal bool IsEditNum3(saleDetailInfo c)
            {
                return c.EditNumFlag == 1;
            }
            internal bool IsLabel3(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty3(saleDetailInfo c)
            {
                return c.Qty;
            }
            internal bool IsEditNum4(saleDetailInfo c)
            {
                return c.EditNumFlag == 1;
            }
            internal bool IsLabel4(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty4(saleDetailInfo c)
            {
                return c.Qty;
            }
            internal bool IsLabel5(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty5(saleDetailInfo c)
            {
                return c.Qty;
            }
            internal bool IsEditNum5(saleDetailInfo c)
            {
                return c.EditNumFlag == 1;
            }
            internal bool IsLabel6(saleDetailInfo a)
            {
                return a.LabelFlag == 1;
            }
            internal decimal GetLabelQty6(saleDetailInfo c)
            {
                return c.Qty;
            }
        }

        /// <summary>
        /// Works exactly like DrawerOpenState, but uses its own cached predicate and its own log
        /// prefix.
        /// </summary>
        private sealed class DrawerOpenState2
        {
            public List<salePayWayInfo> SalePayWayList;

            public bool printTicketFlag;

            internal void OpenDrawerProc()
            {
                try
                {
                    var tmpPayList = SalePayWayList.FindAll(LptControl.LambdaCache.OpenPayWayPredicate2 ?? (LptControl.LambdaCache.OpenPayWayPredicate2 = new Predicate<salePayWayInfo>(LptControl.LambdaCache.Instance.IsOpenPayWay2)));
                    if (tmpPayList.Count > 0)
                    {
                        LptControl.PushDrawerHandle();
                    }
                }
                catch (Exception es)
                {
                    LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(955375710 ^ 955686276) + es.ToString());
                }
            }
        }

        /// <summary>
        /// Holds everything PrintPaymentProc needs so that it can run without arguments. All fields
        /// must be set before the call.
        /// </summary>
        private sealed class PaymentPrintState
        {
            public List<salePayWayInfo> SalePayWayList;

            public bool printFlag;

            public saleMasterInfo SaleMaster;

            public List<saleDetailInfo> SaleDetailList;

            public bool isRePrint;

            public bool printerCheck;

            public bool isPrePrint;

            internal void PrintPaymentProc()
            {
                try
                {
                    // The drawer is handled first, inside the same try block as printing, so an
                    // exception while opening the drawer also skips printing.
                    var tmpPayList = SalePayWayList.FindAll(LptControl.LambdaCache.OpenPayWayPredicate3 ?? (LptControl.LambdaCache.OpenPayWayPredicate3 = new Predicate<salePayWayInfo>(LptControl.LambdaCache.Instance.IsOpenPayWay3)));
                    if (tmpPayList.Count > 0)
                    {
                        LptControl.PushDrawerHandle();
                    }
                    if (printFlag)
                    {
                        // A blank user report name, or one equal to the fixed looked-up value,
                        // selects the built-in payment print. Any other name selects the
                        // user-defined layout.
                        if (GlobalData.SysParainfo.JZDUserRepName == B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-148279062 ^ 514179842 ^ -376928288)
                      || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
                        {
                            if (printFlag)
                            {
                                // The last argument is null on this path.
                                LptControl.PrintPaymentInfoHandle(SaleMaster, SaleDetailList, SalePayWayList, isRePrint, printerCheck, isPrePrint, null);
                            }

                        }
                        else
                        {
                            LptControl.PrintUserJZDHandle(SaleMaster, SaleDetailList, SalePayWayList, isRePrint, printerCheck, isPrePrint);
                        }
                    }
                }
                catch (Exception es)
                {
                    // Any failure in the drawer or print steps is logged here and not rethrown.
                    LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1609293630 ^ 1609343716) + es.ToString());
                }
            }
        }

        /// <summary>
        /// Matches a table whose Code equals the sale's TableNo; SaleMaster must be set before use.
        /// </summary>
        private sealed class TableMatch
        {
            public saleMasterInfo SaleMaster;

            internal bool IsSaleTable(tableInfo c)
            {
                return c.Code == SaleMaster.TableNo;
            }
        }

        /// <summary>
        /// Finds the group totals for one detail row. It compares the same five fields that
        /// GetDetailKey1 and GetDetailKey2 use, so both places must change together.
        /// </summary>
        private sealed class DetailGroupMatch
        {
            public saleDetailInfo Detail;

            internal bool IsSameGroup(f<b<long, int, int, string, string>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal?, decimal, decimal> c)
            {
                return c.Key.ProductID == Detail.ProductID && c.Key.SpecID == Detail.SpecID
         && Detail.PresentFlag == c.Key.PresentFlag && Detail.MemoDesc == c.Key.MemoDesc
         && Detail.ProductName == c.Key.ProductName;
            }
        }

        /// <summary>
        /// Links one type group to its typeInfo record and to its detail rows through
        /// TypeGroup.TypeID. TypeGroup must be set before either method runs.
        /// </summary>
        private sealed class TypeGroupMatch
        {
            public cv<cu<int>, int, decimal> TypeGroup;

            public Func<saleDetailInfo, bool> DetailFilter;

            internal bool IsSameType(typeInfo c)
            {
                return c.ID == TypeGroup.TypeID;
            }
            internal bool IsDetailOfType(saleDetailInfo c)
            {
                return c.TypeID == TypeGroup.TypeID;
            }
        }

        /// <summary>
        /// Finds the product record for Detail by ID; ProductMatch2 performs the identical test.
        /// </summary>
        private sealed class ProductMatch
        {
            public saleDetailInfo Detail;

            internal bool IsDetailProduct(productInfo c)
            {
                return c.ID == Detail.ProductID;
            }
        }

        private sealed class ProductMatch2
        {
            public saleDetailInfo Detail;

            internal bool IsDetailProduct(productInfo c)
            {
                return c.ID == Detail.ProductID;
            }
        }

        /// <summary>
        /// Selects the payment ways whose MemberID equals Member.ID; Member must be set before use.
        /// </summary>
        private sealed class MemberPayMatch
        {
            public memberInfo Member;

            internal bool IsMemberPayWay(salePayWayInfo c)
            {
                return c.MemberID == Member.ID;
            }
        }

        /// <summary>
        /// PrintLabelProc prints only when printLabelFlag is true, passing the stored sale and
        /// options through unchanged.
        /// </summary>
        private sealed class LabelPrintState
        {
            public bool printLabelFlag;

            public saleMasterInfo SaleMaster;

            public List<saleDetailInfo> SaleDetailList;

            public bool isCombULabel;

            public bool microFlag;

            public bool labelFlag;

            internal void PrintLabelProc()
            {
                if (printLabelFlag)
                {
                    LptControl.PrintLabelInfoHandle(SaleMaster, SaleDetailList, isCombULabel, microFlag, labelFlag);
                }
            }
        }

        private sealed partial class LabelPrintState2
        {
            /// <summary>
            /// Holds the same fields as LabelPrintState.
            /// </summary>
            public bool printLabelFlag;

            public saleMasterInfo SaleMaster;

            public List<saleDetailInfo> SaleDetailList;

            public bool isCombULabel;

            public bool microFlag;

            public bool labelFlag;
        }

        /// <summary>
        /// 明细分组键：商品、规格、赠送标志、备注、品名（按值比较）
        /// </summary>
        private sealed class b<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4, T5>
        {
            /// <summary>
            /// Properties are listed in constructor order, Item1 through Item5, and simply rename
            /// the Tuple items.
            /// </summary>
            public b(T1 ProductID, T2 SpecID, T3 PresentFlag, T4 MemoDesc, T5 ProductName) : base(ProductID, SpecID, PresentFlag, MemoDesc, ProductName) { }
            public T1 ProductID { get { return Item1; } }
            public T2 SpecID { get { return Item2; } }
            public T3 PresentFlag { get { return Item3; } }
            public T4 MemoDesc { get { return Item4; } }
            public T5 ProductName { get { return Item5; } }
        }

        /// <summary>
        /// 明细分组合计，顺序见 SumDetailGroup
        /// </summary>
        private sealed class f<TKey, TQty, TAmt, TRRAmt, TAddAmt, TDscAmt, TPresentAmt, TOtherAmt, TDecAmt, TMaxPrice, TMinPrice>
        {
            /// <summary>
            /// A plain holder with no equality override, so two instances compare by reference.
            /// Matching is therefore done field by field, as in DetailGroupMatch.
            /// </summary>
            public f(TKey Key, TQty Qty, TAmt Amt, TRRAmt RRAmt, TAddAmt AddAmt, TDscAmt DscAmt, TPresentAmt PresentAmt, TOtherAmt OtherAmt, TDecAmt DecAmt, TMaxPrice MaxPrice, TMinPrice MinPrice)
            {
                this.Key = Key; this.Qty = Qty; this.Amt = Amt; this.RRAmt = RRAmt; this.AddAmt = AddAmt; this.DscAmt = DscAmt;
                this.PresentAmt = PresentAmt; this.OtherAmt = OtherAmt; this.DecAmt = DecAmt; this.MaxPrice = MaxPrice; this.MinPrice = MinPrice;
            }
            public TKey Key { get; }
            public TQty Qty { get; }
            public TAmt Amt { get; }
            public TRRAmt RRAmt { get; }
            public TAddAmt AddAmt { get; }
            public TDscAmt DscAmt { get; }
            public TPresentAmt PresentAmt { get; }
            public TOtherAmt OtherAmt { get; }
            public TDecAmt DecAmt { get; }
            public TMaxPrice MaxPrice { get; }
            public TMinPrice MinPrice { get; }
        }

        /// <summary>
        /// 类别分组键（按值比较）
        /// </summary>
        private sealed class cu<T> : Tuple<T>
        {
            /// <summary>
            /// Through Tuple, two keys with the same TypeID are equal and share a hash code.
            /// </summary>
            public cu(T TypeID) : base(TypeID) { }
            public T TypeID { get { return Item1; } }
        }

        /// <summary>
        /// 类别分组合计：键、类别、金额
        /// </summary>
        private sealed class cv<TKey, TTypeID, TRRAmt>
        {
            /// <summary>
            /// A plain holder. TypeID comes from the group's Max and RRAmt from its Sum.
            /// </summary>
            public cv(TKey Key, TTypeID TypeID, TRRAmt RRAmt)
            {
                this.Key = Key; this.TypeID = TypeID; this.RRAmt = RRAmt;
            }
            public TKey Key { get; }
            public TTypeID TypeID { get; }
            public TRRAmt RRAmt { get; }
        }
    }
}

/*
 * Holds process-wide session and settings state as static fields and exposes static helpers over
 * it. Most getters read one Sysparms row through DbService.GetParams(storeid, key) and return its
 * Keyvalue. Many cache that value in a static field on the first call, so the storeid or value
 * seen first sticks until the field is reassigned; the Set* methods and SetRegistByInfo reassign
 * some of these fields directly. The rest of the class builds code/label lists for grids and
 * provides utilities: pinyin initials, rounding, QR images, image download, process control, and
 * closing payment orders. SetPaymentPlatform must run first, because CloseOrder and PingLeShuaURL
 * branch on PaymentPlatform, which starts as None.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using ZalroDex.Entity;
using ZalroDex.Utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ThoughtWorks.QRCode.Codec;

namespace ZalroDex.Service
{
    /// <summary>
    /// Every member in use is static. The class works as a global registry, and its fields at the
    /// bottom are the shared state that the getters fill lazily.
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// These are flag bits that InternetGetConnectedState can report through its dwFlag output:
        /// modem is 1 and LAN is 2, so a value of 3 would mean both bits are set.
        /// </summary>
        public const int INTERNET_CONNECTION_MODEM = 1;
        public const int INTERNET_CONNECTION_LAN = 2;

        /// <summary>
        /// This is a P/Invoke binding to WinINet. It returns whether Windows considers a connection
        /// present and writes connection bits into dwFlag. LocalConnectionStatus passes 0 for
        /// dwReserved and ignores the flags.
        /// </summary>
        [DllImport("winInet.dll", EntryPoint = "InternetGetConnectedState")]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        /// <summary>
        /// The value is cached in LoginUserId after the first successful read. A missing row leaves
        /// the field null, so the database is queried again on the next call. A stored blank value
        /// is cached as-is, and the pooled fallback is returned for it without being cached.
        /// </summary>
        public static string GetLoginUserId()
        {
            if (LoginUserId == null)
            {
                // Login-related keys are read with store id 0, so one value is shared across all
                // stores on this machine.
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_USER_ID);
                if (param != null)
                {
                    LoginUserId = param.Keyvalue;
                }
            }
            // A blank or whitespace id is replaced by the same pooled string that GetLastOrderNo
            // returns when the stored order date is older than today.
            return string.IsNullOrWhiteSpace(LoginUserId) ? StringPool.Get(797571752 ^ 797566898) : LoginUserId;
        }

        /// <summary>
        /// This can return null when neither a stored row nor SetLoginStoreId has supplied a value.
        /// GetTakeOutType passes the result straight to long.Parse, so a numeric id must already be
        /// present before it runs.
        /// </summary>
        public static string GetLoginStoreId()
        {
            if (LoginStoreId == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_STORE_ID);
                if (param != null)
                {
                    LoginStoreId = param.Keyvalue;
                }
            }
            return LoginStoreId;
        }

        /// <summary>
        /// Nothing is cached here. Each call resets TakeOutTypeFlag to 0, reads the setting for the
        /// logged-in store, and overwrites the flag, so a missing row yields 0. A non-integer
        /// stored value throws from int.Parse.
        /// </summary>
        public static int GetTakeOutType()
        {
            TakeOutTypeFlag = 0;
            Sysparms param = DbService.GetParams(long.Parse(GetLoginStoreId()), StringPool.Get(48625501 ^ 48554953));
            if (param != null)
            {
                TakeOutTypeFlag = int.Parse(param.Keyvalue);
            }
            return TakeOutTypeFlag;
        }

        /// <summary>
        /// The bill number is split on a pooled separator with empty pieces removed. The second
        /// piece is taken as the machine number, returned through sBillMachNo, and compared with
        /// this device's code. For a bill "A&lt;sep&gt;B&lt;sep&gt;C" the machine number is B. A
        /// bill number with fewer than two non-empty pieces throws IndexOutOfRangeException.
        /// </summary>
        public static bool JudgeLocalBill(string sBillNo, out string sBillMachNo)
        {
            string machNo = sBillNo.Split(new string[] { StringPool.Get(~900177986 ^ -900155065) }, StringSplitOptions.RemoveEmptyEntries)[1];
            sBillMachNo = machNo;
            string deviceCode = GetDeviceCode(AppGlobal.SID);
            return deviceCode == machNo;
        }

        /// <summary>
        /// Setting the field bypasses the database read in GetLoginStoreId for the rest of the run,
        /// even if a different value is stored.
        /// </summary>
        public static void SetLoginStoreId(string storeid)
        {
            LoginStoreId = storeid;
        }

        /// <summary>
        /// This getter caches the same way GetLoginUserId does, but it has no fallback, so it can
        /// return null.
        /// </summary>
        public static string GetLoginStoreName()
        {
            if (LoginStoreName == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_STORE_NAME);
                if (param != null)
                {
                    LoginStoreName = param.Keyvalue;
                }
            }
            return LoginStoreName;
        }

        public static string GetLoginStoreCode()
        {
            if (LoginStoreCode == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_STORE_CODE);
                if (param != null)
                {
                    LoginStoreCode = param.Keyvalue;
                }
            }
            return LoginStoreCode;
        }

        /// <summary>
        /// Authority checks use a list built once from the public static fields of EnumSysAuth, in
        /// the order reflection returns them. Each field's 1-based position in that list is the
        /// code stored in the CASHIER_AUTHORITY setting. The list is built only on the first call,
        /// so the storeid passed then decides the rights for every later call, whatever storeid
        /// those calls pass.
        /// </summary>
        public static bool GetSysAuth(long storeid, string Auth, ref int index)
        {
            if (authList.Count == 0)
            {
                // If EnumSysAuth had no public static fields, authList would stay empty, the list
                // would be rebuilt on every call, and every check would return true.
                FieldInfo[] fields = typeof(EnumSysAuth).GetFields(BindingFlags.Static | BindingFlags.Public);
                for (int i = 0; i < fields.Length; i++)
                {
                    authList.Add(new authinfo(fields[i].Name));
                }
                Sysparms param = DbService.GetParams(storeid, Constants.CASHIER_AUTHORITY);
                if (param != null)
                {
                    // When the stored list starts with the first pooled string, a second pooled
                    // string is prepended before splitting on commas.
                    if (param.Keyvalue.StartsWith(StringPool.Get(-899077481 ^ -899137991)))
                    {
                        param.Keyvalue = StringPool.Get(unchecked(-231619338 - -573989263) ^ 342438451) + param.Keyvalue;
                    }
                    // The value is a comma list of 1-based codes. For example, "2,5" marks
                    // authList[1] and authList[4] as granted. Empty pieces such as the middle of
                    // "2,,5" are skipped. A code that is not numeric, or that falls outside the
                    // list, throws.
                    string[] items = param.Keyvalue.Split(new char[] { ',' });
                    foreach (string item in items)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            authList[int.Parse(item) - 1].Auth = true;
                        }
                    }
                }
            }
            if (authList.Count > 0)
            {
                // Names are compared exactly, with case-sensitive string equality.
                authinfo info = authList.FirstOrDefault(x => x.Name == Auth);
                if (info == null)
                {
                    // An authority name that is not in EnumSysAuth is treated as granted, and
                    // index is left unchanged.
                    return true;
                }
                // index returns the 1-based code, so callers can report or store the same number
                // that appears in the setting.
                index = authList.IndexOf(info) + 1;
                return info.Auth;
            }
            return true;
        }

        /// <summary>
        /// Unlike most getters here, this one normalises a missing or blank value to "". After the
        /// first call the field is therefore never null, and the database is not read again even if
        /// nothing was stored.
        /// </summary>
        public static string GetDeviceCode(long storeid)
        {
            if (DeviceCode == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.DEVICE_CODE);
                if (param != null)
                {
                    DeviceCode = param.Keyvalue;
                }
            }
            // Because of this normalisation, callers that concatenate the device code into bill
            // numbers and ids never get the text "null".
            DeviceCode = string.IsNullOrWhiteSpace(DeviceCode) ? "" : DeviceCode;
            return DeviceCode;
        }

        /// <summary>
        /// This is cached on the first non-null read, and the storeid passed then decides the value
        /// for the rest of the run.
        /// </summary>
        public static string GetDeviceID(long storeid)
        {
            if (DeviceID == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.DEVICE_ID);
                if (param != null)
                {
                    DeviceID = param.Keyvalue;
                }
            }
            return DeviceID;
        }

        public static string GetLoginParentStoreId()
        {
            if (LoginParentStoreId == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_PARENT_STORE_ID);
                if (param != null)
                {
                    LoginParentStoreId = param.Keyvalue;
                }
            }
            return LoginParentStoreId;
        }

        public static void SetLoginParentStoreId(string storeid)
        {
            LoginParentStoreId = storeid;
        }

        public static string GetLoginUserCode()
        {
            if (LoginUserCode == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_USER_CODE);
                if (param != null)
                {
                    LoginUserCode = param.Keyvalue;
                }
            }
            return LoginUserCode;
        }

        public static string GetLoginUserName()
        {
            if (LoginUserName == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_USER_NAME);
                if (param != null)
                {
                    LoginUserName = param.Keyvalue;
                }
            }
            return LoginUserName;
        }

        /// <summary>
        /// Nothing is cached. Each call reads LAST_ORDER_NO and LAST_ORDER_DATE. With no stored
        /// order number, the pooled default is returned and the date row is not consulted.
        /// </summary>
        public static string GetLastOrderNo(long storeid, DateTime dtNow)
        {
            string orderNo = StringPool.Get(unchecked(-(-1670387989)) ^ 1670382607);
            Sysparms param = DbService.GetParams(storeid, Constants.LAST_ORDER_NO);
            if (param != null)
            {
                orderNo = param.Keyvalue;
                Sysparms dateParam = DbService.GetParams(storeid, Constants.LAST_ORDER_DATE);
                if (dateParam != null)
                {
                    string lastDate = dateParam.Keyvalue;
                    // Only the calendar date of dtNow is compared. A last date of yesterday resets
                    // the number to the pooled start value, while any time earlier today keeps the
                    // stored number. An unparseable date string throws from Convert.ToDateTime.
                    if (Convert.ToDateTime(lastDate) < dtNow.Date)
                    {
                        orderNo = StringPool.Get(797571752 ^ 797566898);
                    }
                }
            }
            return orderNo;
        }

        /// <summary>
        /// The id is read first from a value under HKEY_CURRENT_USER, and a hardware-derived id is
        /// used only when that value is absent or blank. The derived id is then written back, so
        /// later runs keep returning the stored id even if the hardware changes. Registry errors
        /// are swallowed on both the read and the write.
        /// </summary>
        public static string GetHWUniqueID()
        {
            if (HWUniqueID == null)
            {
                string uniqueId = "";
                string keyPath = StringPool.Get(-899077481 ^ -899138007);
                string valueName = StringPool.Get(-1237288466 ^ -1237226260);
                RegistryHelper registry = new RegistryHelper();
                try
                {
                    // Errors from the existence check or the read fall through to the empty-id
                    // path, which computes the id from hardware.
                    if (registry.IsRegeditKeyExist(Registry.CurrentUser, keyPath, valueName))
                    {
                        uniqueId = registry.GetRegistryData(Registry.CurrentUser, keyPath, valueName);
                    }
                }
                catch
                {
                }
                // A failed write still leaves the computed id cached in HWUniqueID for this run,
                // but the next run recomputes it.
                if (string.IsNullOrWhiteSpace(uniqueId))
                {
                    uniqueId = GetHWUniqueIDOrg();
                    try
                    {
                        registry.SetRegistryData(Registry.CurrentUser, keyPath, valueName, uniqueId);
                    }
                    catch
                    {
                    }
                }
                HWUniqueID = uniqueId;
            }
            return HWUniqueID;
        }

        /// <summary>
        /// The three hardware strings are concatenated in a fixed order, CPU then disk then MAC,
        /// and passed through EncryptHelper.Encrypt. The result is cached for the process lifetime.
        /// </summary>
        public static string GetHWUniqueIDOrg()
        {
            if (HWUniqueIDOrg == null)
            {
                // Changing the order of these parts would change every stored id, because the
                // registry copy made by GetHWUniqueID would no longer match a freshly computed
                // value.
                string hardwareId = HWUtil.GetCpuID() + HWUtil.GetDiskID() + HWUtil.GetMacAddress();
                hardwareId = EncryptHelper.Encrypt(hardwareId);
                HWUniqueIDOrg = hardwareId;
            }
            return HWUniqueIDOrg;
        }

        /// <summary>
        /// The local address is taken once from HWUtil and reused for the rest of the run. A
        /// network change after the first call is not reflected.
        /// </summary>
        public static string GetIPAddress()
        {
            if (HWIPAddress == null)
            {
                HWIPAddress = HWUtil.GetIPAddress();
            }
            return HWIPAddress;
        }

        /// <summary>
        /// 主机的主机设置（MAIN_MACHINE）值 "1"，与 GetMainMachine 比较即本机是否主机
        /// </summary>
        public static string GetPCCode()
        {
            // No database read happens here. The value is Constants.MainMach as it stands in
            // memory.
            return Constants.MainMach;
        }

        /// <summary>
        /// ipAddress must not be null, because the empty-string test passes for null and Trim then
        /// throws. Surrounding spaces are ignored only for the pattern match.
        /// </summary>
        public static bool ValidateIPAddress(string ipAddress)
        {
            Regex regex = new Regex(StringPool.Get(568956209 ^ 568885291));
            // The "" test runs before the regex, so an empty address fails without running the
            // match. A whitespace-only string still reaches the regex.
            return ipAddress != "" && regex.IsMatch(ipAddress.Trim());
        }

        /// <summary>
        /// Converts the SplitHour setting from decimal hours into text. The value is rounded to
        /// whole half-hours, and one of two pooled formats and suffixes is chosen depending on
        /// whether a half hour remains. The pooled default is used when no row exists, and a value
        /// that decimal.Parse cannot read throws.
        /// </summary>
        public static string GetStoreYingYeShiJian(long storeid)
        {
            string splitHour = StringPool.Get(~1827200324 ^ -1827192927);
            string result = "";
            Sysparms param = DbService.GetParams(storeid, Constants.SplitHour);
            if (param != null)
            {
                splitHour = param.Keyvalue;
            }
            // Math.Round on a decimal uses banker's rounding. For example, 5.25 gives 10.5, which
            // rounds to 10 (5 hours, no half), and 5.75 gives 11.5, which rounds to 12 (6 hours).
            int halfHours = (int)Math.Round(decimal.Parse(splitHour) * 2m);
            int remainder;
            // DivRem splits half-hour counts into hours and a remainder. For example, 11 becomes 5
            // remainder 1, which takes the half-hour branch, and 12 becomes 6 remainder 0. A
            // negative count such as -11 gives -5 remainder -1, which also takes the else branch.
            int hours = Math.DivRem(halfHours, 2, out remainder);
            if (remainder == 0)
            {
                result = hours.ToString(StringPool.Get(1223298926 ^ 1223367326)) + StringPool.Get(-2123160014 ^ -778929430 ^ 1356876064);
            }
            else
            {
                result = hours.ToString(StringPool.Get(568956209 ^ 568885441)) + StringPool.Get(258866693 ^ -2012454401 ^ -2023716360);
            }
            return result;
        }

        /// <summary>
        /// This and the next four getters are uncached and return "" when their row is missing.
        /// Each call costs one database query.
        /// </summary>
        public static string Getwxfacespno(long storeid)
        {
            string value = "";
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(unchecked(-1901888068 - -1873848578) ^ -27971406));
            if (param != null)
            {
                value = param.Keyvalue;
            }
            return value;
        }

        public static string Getwxfacespappid(long storeid)
        {
            string value = "";
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(2137961983 ^ 172226751 ^ 1965841252));
            if (param != null)
            {
                value = param.Keyvalue;
            }
            return value;
        }

        public static string Getwxfacespappkey(long storeid)
        {
            string value = "";
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(493905581 ^ 493973743));
            if (param != null)
            {
                value = param.Keyvalue;
            }
            return value;
        }

        public static string Getwxfaceaccount(long storeid)
        {
            string value = "";
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(-515757550 >> 5 ^ -16054478));
            if (param != null)
            {
                value = param.Keyvalue;
            }
            return value;
        }

        public static string Getwxfaceappid(long storeid)
        {
            string value = "";
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(32247355 ^ 32315579));
            if (param != null)
            {
                value = param.Keyvalue;
            }
            return value;
        }

        /// <summary>
        /// This reads on every call. When the row is missing, the field is left as it was, so a
        /// value from an earlier call, possibly for another store, is returned.
        /// </summary>
        public static string GetWoSaiTerminalSN(long storeid)
        {
            Sysparms param = DbService.GetParams(storeid, Constants.WOSAI_TERMINAL_SN);
            if (param != null)
            {
                WoSaiTerminalSn = param.Keyvalue;
            }
            return WoSaiTerminalSn;
        }

        public static string GetWoSaiTerminalKey(long storeid)
        {
            Sysparms param = DbService.GetParams(storeid, Constants.WOSAI_TERMINAL_KEY);
            if (param != null)
            {
                WoSaiTerminalKey = param.Keyvalue;
            }
            return WoSaiTerminalKey;
        }

        /// <summary>
        /// This simply forwards to GetLoginUserCode. The LoginCode field is neither read nor
        /// written here.
        /// </summary>
        public static string GetLoginCode()
        {
            return GetLoginUserCode();
        }

        /// <summary>
        /// This getter and the login flag getters that follow share the same lazy pattern. They
        /// read with store 0 and cache the first non-null value. A missing row leaves null, and the
        /// row is retried on the next call.
        /// </summary>
        public static string GetLoginPW()
        {
            if (PassWord == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_PW);
                if (param != null)
                {
                    PassWord = param.Keyvalue;
                }
            }
            return PassWord;
        }

        public static string GetLoginAdminFlag()
        {
            if (AdminFlag == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_ADMINFLAG);
                if (param != null)
                {
                    AdminFlag = param.Keyvalue;
                }
            }
            return AdminFlag;
        }

        public static string GetLoginSuperAdminFlag()
        {
            if (SuperAdminFlag == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_SUPERADMIN);
                if (param != null)
                {
                    SuperAdminFlag = param.Keyvalue;
                }
            }
            return SuperAdminFlag;
        }

        public static string GetLoginPermission()
        {
            if (LoginPermission == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_PERMISSION);
                if (param != null)
                {
                    LoginPermission = param.Keyvalue;
                }
            }
            return LoginPermission;
        }

        public static string GetLoginShort()
        {
            if (LoginShort == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_SHORT);
                if (param != null)
                {
                    LoginShort = param.Keyvalue;
                }
            }
            return LoginShort;
        }

        public static string GetLoginAccount()
        {
            if (LoginAccount == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.LAST_LOGIN_ACCOUNT);
                if (param != null)
                {
                    LoginAccount = param.Keyvalue;
                }
            }
            return LoginAccount;
        }

        /// <summary>
        /// The discount is read fresh each time and defaults to 0 when absent. The MinDiscount
        /// field, initialised to 100, is not consulted or updated here.
        /// </summary>
        public static decimal GetMinDiscount()
        {
            Sysparms param = DbService.GetParams(0L, Constants.MIN_DISCOUNT);
            decimal discount = default(decimal);
            if (param != null)
            {
                discount = decimal.Parse(param.Keyvalue);
            }
            return discount;
        }

        /// <summary>
        /// Makes a deep copy by a JSON round trip. Only members that Json.NET serialises are
        /// copied, and the result is always created as T, so the runtime type of a derived object
        /// is not preserved. Json.NET's default reference-loop handling applies, so an object graph
        /// that refers back to itself causes an exception.
        /// </summary>
        public static T Clone<T>(T RealObject)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // With Replace, deserialisation assigns new collections and objects instead of adding
            // into ones a constructor already created. Without it, list items initialised in T's
            // constructor would appear twice in the copy.
            settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
            string json = JsonConvert.SerializeObject(RealObject, settings);
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>
        /// Each list getter builds a new collection on every call, so a grid can bind or edit it
        /// without affecting other callers. The integer is the code, followed by two pooled
        /// strings, in display order.
        /// </summary>
        public static ObservableCollection<datagridStatusInfo> GetFlagStatusList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(-2005952033 ^ -2005958875), StringPool.Get(-1631943242 ^ -1631952052)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1014093560 ^ 1014022242), StringPool.Get(797571752 ^ 797502514)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetMemoAddPriceTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-346378035 ^ -346315155), StringPool.Get(~-967139017 ^ 967067748)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(~1362267712 ^ -1362335875), StringPool.Get(-970110377 ^ -970171239)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetMemberTypePerfeTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(~-967139017 ^ 967067690), StringPool.Get(~-2059977829 ^ 2060046988)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(-904818320 ^ -904886396), StringPool.Get(unchecked(-1901888068 - -1873848578) ^ -27971520)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-2082827164 ^ 1635740240 ^ -492508882), StringPool.Get(-473971603 ^ -474033333)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetMemberCardStatusList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            // Code 99 is listed first, ahead of 0 to 3, so it is the first entry a bound combo
            // shows.
            list.Add(new datagridStatusInfo(99, StringPool.Get(677100924 ^ -908260886 ^ -511204386), StringPool.Get(1201275610 ^ 1201345938)));
            list.Add(new datagridStatusInfo(0, StringPool.Get(-2099596578 ^ -2099534450), StringPool.Get(-856794977 ^ -856731697)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1014093560 ^ 1014022562), StringPool.Get(-1293099474 ^ -1293039244)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(unchecked(-1798343430 - 553916424) ^ 1942637456), StringPool.Get(~1827200324 ^ -1827260967)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(1201275610 ^ 1201345968), StringPool.Get(919037772 ^ 918974502)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetMemberReChargeType()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(48625501 ^ 48554031), StringPool.Get(unchecked(1005210203 - -1317596438) ^ -1972232189)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-1759092418 << 4 ^ 1919354010), StringPool.Get(258866693 ^ -2012454401 ^ -2023716736)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetToGoStatus()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(unchecked(-(-1536781661)) ^ 1536719583), StringPool.Get(unchecked(-(-1447002794)) ^ 1446941992)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-2082827164 ^ 1635740240 ^ -492508744), StringPool.Get(1893371979 ^ 1893435335)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(955375710 ^ 955316168), StringPool.Get(-1393908339 ^ -342608648 ^ 1199539939)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPrintType()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(1932186767 ^ 1932247855), StringPool.Get(558801887 ^ 558871679)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(1932186767 ^ 1932247847), StringPool.Get(-1755853253 ^ -1755915885)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(1526653169 ^ 1526724421), StringPool.Get(-1476663072 ^ 929248564 ^ -1868969376)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(-904818320 ^ -904886608), StringPool.Get(877966167 ^ 878027927)));
            list.Add(new datagridStatusInfo(5, StringPool.Get(-334522638 ^ -334593734), StringPool.Get(32247355 ^ 32315891)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPrintWay()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-595522639 ^ -595583899), StringPool.Get(-148279062 ^ 514179842 ^ -376593348)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-346378035 ^ -346314963), StringPool.Get(32247355 ^ 32315867)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetSaleTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-2123160014 ^ -778929430 ^ 1356876596), StringPool.Get(unchecked(-(-1536781661)) ^ 1536719537)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-1685348000 ^ -1685408108), StringPool.Get(-970110377 ^ -970170973)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPosEndTimeTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(unchecked(-231619338 - -573989263) ^ 342438265), StringPool.Get(-1619068812 ^ -1619005560)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1446293685 ^ 1446357181), StringPool.Get(568956209 ^ 568888633)));
            return list;
        }

        /// <summary>
        /// The codes here are deliberately descending, from 2 down to -1, so -1 is a valid status
        /// that must be handled as a real value.
        /// </summary>
        public static ObservableCollection<datagridStatusInfo> GetPrintLogStatus()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(2, StringPool.Get(-899077481 ^ -899138081), StringPool.Get(-2123160014 ^ -778929430 ^ 1356876688)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1526653169 ^ 1526724837), StringPool.Get(~-74286402 ^ 74227029)));
            list.Add(new datagridStatusInfo(0, StringPool.Get(846165523 ^ 846097933), StringPool.Get(730917450 ^ 730985044)));
            list.Add(new datagridStatusInfo(-1, StringPool.Get(1231295656 ^ 616302344 ^ 1842940808), StringPool.Get(unchecked(-163186110 - 818411546) ^ -981526016)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPrintSheetType()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(572543690 ^ -117857758 ^ -623318818), StringPool.Get(~-638688398 ^ 638616763)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(427746888 ^ 427818506), StringPool.Get(846165523 ^ 846098001)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-2080827907 ^ -2080895571), StringPool.Get(1932186767 ^ 1932250335)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(-1393908339 ^ -342608648 ^ 1199540527), StringPool.Get(~-74286402 ^ 74226971)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(853602643 ^ 853666107), StringPool.Get(~-74286402 ^ 74226985)));
            list.Add(new datagridStatusInfo(5, StringPool.Get(~1223423606 ^ -1223355909), StringPool.Get(unchecked(-(356217232)) ^ -356149758)));
            list.Add(new datagridStatusInfo(6, StringPool.Get(unchecked(-(-1393282815)) ^ 1393219203), StringPool.Get(unchecked(1391775453 - 215707134) ^ 1176008867)));
            list.Add(new datagridStatusInfo(7, StringPool.Get(-1755853253 ^ -1755916611), StringPool.Get(~1362267712 ^ -1362335431)));
            list.Add(new datagridStatusInfo(8, StringPool.Get(1927668741 ^ 1927609493), StringPool.Get(-1028686033 << 4 ^ 720824928)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetTakeOut()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(493905581 ^ 493977143), StringPool.Get(778854616 ^ 778926146)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(677100924 ^ -908260886 ^ -511202254), StringPool.Get(-473971603 ^ -474030903)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(1446293685 ^ 1446357017), StringPool.Get(1526653169 ^ 1526724701)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetTakeOutPayType()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(919037772 ^ 918978552), StringPool.Get(-2005952033 ^ -2006023829)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-7400616 ^ -7468136), StringPool.Get(1572586717 ^ 1572527133)));
            return list;
        }

        /// <summary>
        /// The codes are not contiguous: 10 and 12 follow 5. Anything that indexes this list by
        /// code instead of searching it would break.
        /// </summary>
        public static ObservableCollection<datagridStatusInfo> GetTakeOutOrderStatus()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(-1759092418 << 4 ^ 1919355692), StringPool.Get(unchecked(1391775453 - 215707134) ^ 1176008723)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(unchecked(-(356217232)) ^ -356149596), StringPool.Get(1755544455 ^ 1755472723)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-1759092418 << 4 ^ 1919355708), StringPool.Get(~-2059977829 ^ 2060049592)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(1526653169 ^ 1526724629), StringPool.Get(unchecked(-231619338 - -573989263) ^ 342441569)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(1927668741 ^ 1927609577), StringPool.Get(~1362267712 ^ -1362335405)));
            list.Add(new datagridStatusInfo(5, StringPool.Get(-205728044 ^ -205664736), StringPool.Get(438055886 ^ 438119226)));
            list.Add(new datagridStatusInfo(10, StringPool.Get(258866693 ^ -2012454401 ^ -2023717114), StringPool.Get(32247355 ^ 32315079)));
            list.Add(new datagridStatusInfo(12, StringPool.Get(~-638688398 ^ 638616969), StringPool.Get(-2123160014 ^ -778929430 ^ 1356875228)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetReportDate()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-595522639 ^ -595586371), StringPool.Get(-1791192739 ^ 967898168 ^ -1400013719)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(~-638688398 ^ 638616985), StringPool.Get(2137961983 ^ 172226751 ^ 1965839444)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(821117701 ^ 821058073), StringPool.Get(245842632 ^ 245783508)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(-515757550 >> 5 ^ -16054156), StringPool.Get(1026195506 ^ 1026267414)));
            list.Add(new datagridStatusInfo(5, StringPool.Get(1526653169 ^ 1526725085), StringPool.Get(~1362267712 ^ -1362335597)));
            list.Add(new datagridStatusInfo(6, StringPool.Get(-334522638 ^ -334590010), StringPool.Get(unchecked(152882073 - 827726992) ^ -674777539)));
            list.Add(new datagridStatusInfo(7, StringPool.Get(-2123160014 ^ -778929430 ^ 1356875236), StringPool.Get(846165523 ^ 846098223)));
            list.Add(new datagridStatusInfo(8, StringPool.Get(1223298926 ^ 1223366186), StringPool.Get(~-2059977829 ^ 2060049696)));
            list.Add(new datagridStatusInfo(9, StringPool.Get(1893371979 ^ 1893435655), StringPool.Get(1245345175 << 5 ^ 1196403628)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetStockAuditFlagList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(1026195506 ^ 1026267494), StringPool.Get(-334522638 ^ -334590042)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1423232281 ^ -1788620334 ^ -1045035627), StringPool.Get(260099690 ^ 260167476)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-79274683 ^ -2018818130 ^ 2095842179), StringPool.Get(-205728044 ^ -205664324)));
            return list;
        }

        /// <summary>
        /// Stock-out codes use the range 21 to 23, while GetStockInTypeList uses 11 to 13, so the
        /// two sets never overlap.
        /// </summary>
        public static ObservableCollection<datagridStatusInfo> GetStockOutTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(21, StringPool.Get(1927668741 ^ 1927609719), StringPool.Get(720064197 ^ 720000951)));
            list.Add(new datagridStatusInfo(22, StringPool.Get(unchecked(-139142657 + 299401010) ^ 160190149), StringPool.Get(~-1906676256 ^ 1906607595)));
            list.Add(new datagridStatusInfo(23, StringPool.Get(1755544455 ^ 1755472637), StringPool.Get(-899077481 ^ -899140627)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetStockInTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(11, StringPool.Get(1788918407 ^ -1239425108 ^ -591496023), StringPool.Get(349566984 ^ 349495690)));
            list.Add(new datagridStatusInfo(12, StringPool.Get(-665091925 ^ -665151195), StringPool.Get(1932186767 ^ 1932250369)));
            list.Add(new datagridStatusInfo(13, StringPool.Get(unchecked(-(-1536781661)) ^ 1536718023), StringPool.Get(unchecked(1660839907 - -2132043019) ^ -502016652)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetOriginalAccMethodList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-1497953819 ^ -1498017725), StringPool.Get(438055886 ^ 438119034)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(unchecked(-(-1670387989)) ^ 1670447327), StringPool.Get(~-967877185 ^ 967949208)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPromotionStatusList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(~-1437464442 ^ 1437392931), StringPool.Get(~170015733 ^ -170077360)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(2137961983 ^ 172226751 ^ 1965839532), StringPool.Get(unchecked(553515579 + 1642175732) ^ -2099343677)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(unchecked(-1470947981 + -148398779) ^ -1619284526), StringPool.Get(unchecked(1789250806 + 1077110418) ^ -1428675358)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetPromMasterTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-1505313199 ^ -792637446 ^ 1988552799), StringPool.Get(558801887 ^ 558873131)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-334522638 ^ -334590196), StringPool.Get(1927668741 ^ 1927609851)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetLeShuaServerTypes()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-334522638 ^ -334590726), StringPool.Get(783437531 ^ 783504595)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-1476663072 ^ 929248564 ^ -1868970048), StringPool.Get(1231295656 ^ 616302344 ^ 1842940340)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(-665091925 ^ -665150837), StringPool.Get(-2080827907 ^ -2080895011)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetTableServiceFlagList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(568956209 ^ 568886227), StringPool.Get(unchecked(-(1863142102)) ^ -1863081016)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(-503318854 ^ -503386986), StringPool.Get(1788918407 ^ -1239425108 ^ -591495417)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(-84318665 ^ 569175192 ^ -619409259), StringPool.Get(unchecked(1005210203 - -1317596438) ^ -1972228789)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(~-979574087 ^ 979502862), StringPool.Get(-1639355269 ^ -1639418317)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(unchecked(-1470947981 + -148398779) ^ -1619287826), StringPool.Get(1893371979 ^ 1893435933)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetTableMinSaleTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(unchecked(-(-1447002794)) ^ 1446942916), StringPool.Get(-665091925 ^ -665150779)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(unchecked(-1798343430 - 553916424) ^ 1942636168), StringPool.Get(-1639355269 ^ -1639418367)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetBillTypeList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(-856794977 ^ -856731689), StringPool.Get(unchecked(-1901888068 - -1873848578) ^ -27971082)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(1423232281 ^ -1788620334 ^ -1045035443), StringPool.Get(-1755853253 ^ -1755917123)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(~-638688398 ^ 638617119), StringPool.Get(1171221285 << 6 ^ 1943786450)));
            list.Add(new datagridStatusInfo(3, StringPool.Get(-463017529 << 1 ^ -926103280), StringPool.Get(1026195506 ^ 1026267820)));
            list.Add(new datagridStatusInfo(4, StringPool.Get(unchecked(-(-1447002794)) ^ 1446942726), StringPool.Get(-1357550151 ^ -1357613291)));
            return list;
        }

        public static ObservableCollection<datagridStatusInfo> GetFullDiscountTypes()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(1, StringPool.Get(-366018527 ^ -366077473), StringPool.Get(-503318854 ^ -503386300)));
            list.Add(new datagridStatusInfo(2, StringPool.Get(194991111 ^ 194924223), StringPool.Get(unchecked(272304374 + -1430059478) ^ -1157687912)));
            return list;
        }

        /// <summary>
        /// Only the first character's first two bytes in Encoding.Default, the system ANSI code
        /// page, are used, so longer input still yields a single letter. Single-byte input, such as
        /// ASCII, is returned unchanged. A two-byte code that falls in no range returns a pooled
        /// fallback.
        /// </summary>
        public static string getSpell(string cnChar)
        {
            // Results depend on the machine's ANSI code page, because Encoding.Default is used for
            // both encoding and decoding here.
            byte[] bytes = Encoding.Default.GetBytes(cnChar);
            if (bytes.Length > 1)
            {
                int high = bytes[0];
                int low = bytes[1];
                // The high byte is shifted left by 8 bits and the low byte added. For example,
                // bytes 176 and 161 give 176*256+161 = 45217.
                int code = (high << 8) + low;
                // There are 26 ascending start values, one per letter from A to Z. The upper bound
                // for index i is the next entry, or 55290 for the last one. Where an entry equals
                // the next one, at indexes 8, 20 and 21, the range is empty, so I, U and V are
                // never returned.
                int[] areaCodes = new int[] { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
                for (int i = 0; i < 26; i++)
                {
                    int max = 55290;
                    if (i != 25)
                    {
                        max = areaCodes[i + 1];
                    }
                    if (areaCodes[i] <= code && code < max)
                    {
                        // The result is the letter at 65+i. For example, 45217 matches index 0 and
                        // returns "A", and a code in [45253, 45761) returns "B".
                        return Encoding.Default.GetString(new byte[] { (byte)(65 + i) });
                    }
                }
                // Codes below 45217 or at or above 55290 end up here.
                return StringPool.Get(~-967139017 ^ 967066634);
            }
            // Input that encodes to a single byte comes back as it was passed in.
            return cnChar;
        }

        /// <summary>
        /// Unlike the local lookups in this class, this delegates to a server request through
        /// ClientSynRequest, so it depends on connectivity.
        /// </summary>
        public static Dictionary<string, string> GetChineseSpell(Dictionary<string, string> strText)
        {
            return ClientSynRequest.GetServerPYMList(strText);
        }

        public static string GetChineseSpell(string strText)
        {
            return ClientSynRequest.GetServerPYM(strText);
        }

        /// <summary>
        /// Builds an upper-case initials string one character at a time. Characters whose first
        /// ANSI byte is below 176 are copied as they are. Bytes 176 to 215 go through an ordered
        /// chain of comparisons. Higher bytes are looked up in two parallel pooled tables.
        /// </summary>
        public static string GetFirstPYLetter(string hz)
        {
            string letterTable = StringPool.Get(1052746822 ^ 1052688014);
            string hanziTable = StringPool.Get(-473971603 ^ -474027121);
            byte[] bytes = new byte[2];
            string letters = "";
            for (int i = 0; i < hz.Length; i++)
            {
                string ch = hz[i].ToString();
                bytes = Encoding.Default.GetBytes(ch);
                // Bytes under 176 cover ASCII and other single-byte characters, which are appended
                // unchanged and then upper-cased at the end.
                if (bytes[0] < 176)
                {
                    letters += ch;
                }
                else if (bytes[0] >= 176 && bytes[0] <= 215)
                {
                    // The chain compares from the highest pooled boundary downward, and the first
                    // boundary that ch sorts at or after decides the letter. A character below
                    // every boundary appends nothing. string.CompareTo is culture-sensitive, so
                    // the order follows the current culture.
                    if (ch.CompareTo(StringPool.Get(unchecked(-163186110 - 818411546) ^ -981514934)) >= 0) letters += StringPool.Get(-2082827164 ^ 1635740240 ^ -492521124);
                    else if (ch.CompareTo(StringPool.Get(1026195506 ^ 1026279260)) >= 0) letters += StringPool.Get(-205728044 ^ -205680224);
                    else if (ch.CompareTo(StringPool.Get(427746888 ^ 427794738)) >= 0) letters += StringPool.Get(783437531 ^ 783485275);
                    else if (ch.CompareTo(StringPool.Get(821117701 ^ 821036163)) >= 0) letters += StringPool.Get(-334522638 ^ -334573186);
                    else if (ch.CompareTo(StringPool.Get(-1657744694 ^ -1657694888)) >= 0) letters += StringPool.Get(349566984 ^ 349486992);
                    else if (ch.CompareTo(StringPool.Get(1987583447 ^ 1987664457)) >= 0) letters += StringPool.Get(919037772 ^ 918954216);
                    else if (ch.CompareTo(StringPool.Get(-2005952033 ^ -2006000011)) >= 0) letters += StringPool.Get(853602643 ^ 853653219);
                    else if (ch.CompareTo(StringPool.Get(1987583447 ^ 1987664481)) >= 0) letters += StringPool.Get(unchecked(2021651704 - -250700012) ^ -2022698408);
                    else if (ch.CompareTo(StringPool.Get(558801887 ^ 558883869)) >= 0) letters += StringPool.Get(877966167 ^ 878048415);
                    else if (ch.CompareTo(StringPool.Get(-1357550151 ^ -1357632905)) >= 0) letters += StringPool.Get(853602643 ^ 853653127);
                    else if (ch.CompareTo(StringPool.Get(-1685348000 ^ -1685395782)) >= 0) letters += StringPool.Get(1014093560 ^ 1014010136);
                    else if (ch.CompareTo(StringPool.Get(-715587513 << 6 ^ 1447122470)) >= 0) letters += StringPool.Get(unchecked(-139142657 + 299401010) ^ 160177885);
                    else if (ch.CompareTo(StringPool.Get(-473971603 ^ -474053729)) >= 0) letters += StringPool.Get(~-1906676256 ^ 1906628071);
                    else if (ch.CompareTo(StringPool.Get(~-979574087 ^ 979524280)) >= 0) letters += StringPool.Get(-515757550 >> 5 ^ -16033452);
                    else if (ch.CompareTo(StringPool.Get(1609293630 ^ 1609209652)) >= 0) letters += StringPool.Get(846165523 ^ 846085635);
                    else if (ch.CompareTo(StringPool.Get(783437531 ^ 783484621)) >= 0) letters += StringPool.Get(~170015733 ^ -170095594);
                    else if (ch.CompareTo(StringPool.Get(-1028686033 << 4 ^ 720812754)) >= 0) letters += StringPool.Get(1987583447 ^ 1987663359);
                    else if (ch.CompareTo(StringPool.Get(-2099596578 ^ -2099512592)) >= 0) letters += StringPool.Get(1609293630 ^ 1609209610);
                    else if (ch.CompareTo(StringPool.Get(-7400616 ^ -7447710)) >= 0) letters += StringPool.Get(-463017529 << 1 ^ -926114866);
                    else if (ch.CompareTo(StringPool.Get(931777023 ^ 931692985)) >= 0) letters += StringPool.Get(-1293099474 ^ -1293052318);
                    else if (ch.CompareTo(StringPool.Get(-2123160014 ^ -778929430 ^ 1356862602)) >= 0) letters += StringPool.Get(-595522639 ^ -595521381);
                    else if (ch.CompareTo(StringPool.Get(unchecked(1005210203 - -1317596438) ^ -1972207831)) >= 0) letters += StringPool.Get(unchecked(-163186110 - 818411546) ^ -981591778);
                    else if (ch.CompareTo(StringPool.Get(-1755853253 ^ -1755937179)) >= 0) letters += StringPool.Get(1927668741 ^ 1927675701);
                }
                else if (bytes[0] >= 215)
                {
                    // The character's index in hanziTable selects the letter at the same index in
                    // letterTable, so the two tables must stay aligned. A character missing from
                    // hanziTable makes IndexOf return -1, and Substring then throws.
                    letters += letterTable.Substring(hanziTable.IndexOf(ch, 0), 1);
                }
            }
            // Upper-casing also affects the ASCII characters copied through unchanged, so "ab"
            // becomes "AB".
            return letters.ToUpper();
        }

        /// <summary>
        /// The current time is formatted with a pooled format and parsed back. Any precision the
        /// format omits is dropped. The format must be one that DateTime.Parse accepts under the
        /// current culture.
        /// </summary>
        public static DateTime GetNow()
        {
            return DateTime.Parse(DateTime.Now.ToString(StringPool.Get(-275751573 ^ -275748839)));
        }

        public static DateTime GetNowWithMillisecond()
        {
            return DateTime.Parse(DateTime.Now.ToString(StringPool.Get(493905581 ^ 493956809)));
        }

        /// <summary>
        /// This produces midnight of the local current date, obtained through the culture's short
        /// date string rather than DateTime.Today.
        /// </summary>
        public static DateTime GetToday()
        {
            return DateTime.Parse(DateTime.Now.ToShortDateString());
        }

        /// <summary>
        /// Returns 1 when nothing prevents the sale from continuing, -4008 when the platform
        /// reports the order in the blocking state, and -1 on a failed close or when no platform is
        /// selected. An empty client_sn returns 1 for every selected platform, without any remote
        /// call.
        /// </summary>
        public static int CloseOrder(string sn, string client_sn)
        {
            int result = 1;
            switch (PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:
                    // A query that does not succeed skips the close entirely and leaves the result
                    // at 1.
                    if (!string.IsNullOrWhiteSpace(client_sn))
                    {
                        LeshuaService.LeshuaPaymentResult query = LeshuaService.PayQuery(client_sn);
                        LogHelper.NotesToFile(StringPool.Get(955375710 ^ 955295944) + client_sn + StringPool.Get(-1548958500 ^ -1548907398) + query.Success.ToString() + StringPool.Get(-346378035 ^ -346294149) + query.status.ToString());
                        // Only status 2 and status 0 are acted on. Any other status returns 1
                        // without closing.
                        if (query.Success)
                        {
                            // Status 2 short-circuits to -4008 without a close request.
                            if (query.status == 2)
                            {
                                result = -4008;
                                LogHelper.NotesToFile(StringPool.Get(853602643 ^ 853653911));
                            }
                            else if (query.status == 0)
                            {
                                // A close is attempted only for status 0. A successful close keeps
                                // the result at 1.
                                LeshuaService.LeshuaPaymentResult close = LeshuaService.CloseOrder(client_sn);
                                if (!close.Success)
                                {
                                    // One specific pooled error code from the close maps to -4008,
                                    // the same value as status 2. Any other close error is logged
                                    // and returns -1.
                                    if (close.ErrorCode.Equals(StringPool.Get(349566984 ^ 349483250)))
                                    {
                                        result = -4008;
                                        LogHelper.NotesToFile(StringPool.Get(unchecked(-(-1536781661)) ^ 1536697429));
                                    }
                                    else
                                    {
                                        LogHelper.NotesToFile(StringPool.Get(unchecked(-231619338 - -573989263) ^ 342454219) + close.Message);
                                        result = -1;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // This platform skips the status query. It sends the cancel directly with both sn
                // and client_sn, and sn is used only on this branch.
                case EnumPaymentPlatform.ShouQianBa:
                    if (!string.IsNullOrWhiteSpace(client_sn))
                    {
                        PaymentService.PaymentResult cancel = PaymentService.ShowQianBav2_cancel(sn, client_sn);
                        if (!cancel.Success)
                        {
                            LogHelper.NotesToFile(StringPool.Get(1572586717 ^ 1572507065) + cancel.Message);
                            result = -1;
                        }
                    }
                    break;
                // This mirrors the EnumPaymentPlatform.LeShua branch step for step, using
                // NorvaNoService and its own pooled error code.
                case EnumPaymentPlatform.NorvaNo:
                    if (!string.IsNullOrWhiteSpace(client_sn))
                    {
                        NorvaNoService.NorvaNoResult query = NorvaNoService.PayQuery(client_sn);
                        LogHelper.NotesToFile(StringPool.Get(-904818320 ^ -904865780) + client_sn + StringPool.Get(451824431 ^ 451871625) + query.Success.ToString() + StringPool.Get(~-979574087 ^ 979523056) + query.status.ToString());
                        if (query.Success)
                        {
                            if (query.status == 2)
                            {
                                result = -4008;
                                LogHelper.NotesToFile(StringPool.Get(1755544455 ^ 1755460419));
                            }
                            else if (query.status == 0)
                            {
                                NorvaNoService.NorvaNoResult close = NorvaNoService.CloseOrder(client_sn);
                                if (!close.Success)
                                {
                                    if (close.ErrorCode.Equals(StringPool.Get(~-638688398 ^ 638637175)))
                                    {
                                        result = -4008;
                                        LogHelper.NotesToFile(StringPool.Get(-2099596578 ^ -2099512362));
                                    }
                                    else
                                    {
                                        LogHelper.NotesToFile(StringPool.Get(-1237288466 ^ -1237241730) + close.Message);
                                        result = -1;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // PaymentPlatform.None, the initial value, lands here. Until SetPaymentPlatform
                // selects a platform, every call returns -1.
                default:
                    result = -1;
                    break;
            }
            return result;
        }

        public static string GetICCardAuthCode()
        {
            if (ICCardAuthCode == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.ICCARD_AUTH_CODE);
                if (param != null)
                {
                    ICCardAuthCode = param.Keyvalue;
                }
            }
            return ICCardAuthCode;
        }

        /// <summary>
        /// The number is a pooled prefix, followed by the device code and the current time in a
        /// pooled format. Two calls on the same device that produce the same formatted time yield
        /// equal numbers.
        /// </summary>
        public static string GetMemberOperBillNo()
        {
            return StringPool.Get(-84318665 ^ 569175192 ^ -619396347) + GetDeviceCode(AppGlobal.SID) + DateTime.Now.ToString(StringPool.Get(-715587513 << 6 ^ 1447123058));
        }

        /// <summary>
        /// The login user code is placed before the device code, so the same device produces
        /// different numbers for different cashiers within the same formatted time.
        /// </summary>
        public static string GetMemberRBillNo()
        {
            return StringPool.Get(1201275610 ^ 1201359728) + GetLoginUserCode() + GetDeviceCode(AppGlobal.SID) + DateTime.Now.ToString(StringPool.Get(2034057018 ^ 2034005640));
        }

        /// <summary>
        /// Uncached. A pooled default is used when no row exists.
        /// </summary>
        public static string GetLastTableNo(long storeid)
        {
            string tableNo = StringPool.Get(unchecked(1005210203 - -1317596438) ^ -1972163989);
            Sysparms param = DbService.GetParams(storeid, Constants.LAST_TABLE_NO);
            if (param != null)
            {
                tableNo = param.Keyvalue;
            }
            return tableNo;
        }

        /// <summary>
        /// The setting is re-read only while ShowGoodsRowCount still equals the pooled value tested
        /// here; its initial value is set on the field. Once a stored value that differs from it
        /// has been loaded, the field is returned without any query.
        /// </summary>
        public static string GetGoodsRowCount(long storeid)
        {
            if (ShowGoodsRowCount == StringPool.Get(-546624155 ^ -546623361))
            {
                Sysparms param = DbService.GetParams(storeid, Constants.SHOW_GOODS_ROW_COUNT);
                if (param != null)
                {
                    ShowGoodsRowCount = param.Keyvalue;
                }
            }
            return ShowGoodsRowCount;
        }

        /// <summary>
        /// Downloads each product image that has a non-blank ImageURL into an image folder under
        /// the application directory. The requested size comes from the screen and the row setting.
        /// One try surrounds the whole loop, so an exception from the row-count parse stops all
        /// remaining products. Download failures inside DownLoad are swallowed there and do not
        /// stop the loop.
        /// </summary>
        public static void DownProductImage(List<productInfo> list)
        {
            // An empty list returns immediately without touching the row setting or the file
            // system.
            if (list.Count > 0)
            {
                try
                {
                    foreach (productInfo product in list)
                    {
                        if (!string.IsNullOrWhiteSpace(product.ImageURL))
                        {
                            // The row count is parsed for every product, but GetGoodsRowCount
                            // usually returns its cached field, so this normally costs no extra
                            // query.
                            int rowCount = int.Parse(GetGoodsRowCount(AppGlobal.SID));
                            double itemHeight;
                            if (rowCount != 0)
                            {
                                // 200 pixels plus 3 per row are reserved for other layout before
                                // dividing. For example, a 1040-pixel work area with 6 rows gives
                                // 1040-200-18 = 822, or 137 per row.
                                double height = SystemParameters.WorkArea.Height - 200d - rowCount * 3;
                                itemHeight = height / rowCount;
                            }
                            else
                            {
                                itemHeight = 128d;
                            }
                            // The image is five sevenths of the row height, truncated. 137 gives
                            // 97 and the 128 fallback gives 91.
                            int imageSize = (int)(itemHeight / 7d * 5d);
                            string sizeParam = StringPool.Get(1245345175 << 5 ^ 1196423982) + imageSize.ToString();
                            string url = Constants.DownImgURI + StringPool.Get(-2005952033 ^ -2005960351) + product.ImageURL + sizeParam;
                            // Forward slashes in the URL path become backslashes, so the local
                            // file mirrors the server's folder structure under the image
                            // directory.
                            string relativePath = product.ImageURL.Replace('/', '\\');
                            string imageDir = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(897941220 ^ 897942208);
                            string destFile = imageDir + relativePath;
                            // Products whose ImageURL resolves outside the image folder, for
                            // example through ".." segments, are skipped instead of written.
                            if (!IsPathUnderFolder(imageDir, destFile))
                            {
                                continue;
                            }
                            DownLoad(url, destFile);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Both paths are made absolute, and the candidate must start with the folder followed by a
        /// separator. Case is ignored, as with Windows paths. Any error while resolving either path
        /// returns false, so unusable paths count as outside.
        /// </summary>
        private static bool IsPathUnderFolder(string folder, string path)
        {
            try
            {
                // GetFullPath resolves "." and ".." segments, so "img\a\..\..\x" is judged by
                // where it really points.
                string root = Path.GetFullPath(folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // The trailing separator stops a sibling such as "C:\img2\x" from matching the
                    // folder "C:\img".
                    root += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Invalid path characters or over-long paths make GetFullPath throw, and they end
                // up here as "not under the folder".
                return false;
            }
        }

        /// <summary>
        /// Copies an HTTP response body to destfile, creating its directory first. Every exception
        /// is swallowed and nothing is returned, so callers cannot tell whether the file was
        /// written.
        /// </summary>
        public static void DownLoad(string sourcefile, string destfile)
        {
            try
            {
                // The directory is everything before the last backslash. A destfile without a
                // backslash makes Substring throw, and that is caught, so nothing is written.
                string directory = destfile.Substring(0, destfile.LastIndexOf('\\'));
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // FileMode.Create replaces any existing file at destfile.
                using (FileStream fileStream = new FileStream(destfile, FileMode.Create, FileAccess.Write))
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sourcefile);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        Stream responseStream = response.GetResponseStream();
                        // The body is streamed in 10,000-byte chunks until Read returns 0. A large
                        // image is therefore never held in memory whole.
                        byte[] buffer = new byte[10000];
                        int read;
                        while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, read);
                        }
                    }
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is the report window start: today's date in a pooled format, followed by either a
        /// pooled suffix or SysParainfo.PosStartTime. GetReportEndTime rewrites PosStartTime, so
        /// calling it first changes what this returns.
        /// </summary>
        public static string GetReportStartTime()
        {
            if (string.IsNullOrWhiteSpace(AppGlobal.SysParainfo.PosStartTime))
            {
                return DateTime.Now.ToString(StringPool.Get(-1548958500 ^ -1548893730)) + StringPool.Get(1423232281 ^ -1788620334 ^ -1045014843);
            }
            return DateTime.Now.ToString(StringPool.Get(1231295656 ^ 616302344 ^ 1842943650)) + StringPool.Get(unchecked(1660839907 - -2132043019) ^ -502104116) + AppGlobal.SysParainfo.PosStartTime;
        }

        /// <summary>
        /// This has a side effect. Before building the end time, it overwrites SelYingYeHour,
        /// PosStartTime and PosEndTime with GetStoreYingYeShiJian for the current store.
        /// </summary>
        public static string GetReportEndTime()
        {
            // Because PosStartTime receives the same text as PosEndTime, the start and end of the
            // window share one time of day, and only the date part can differ.
            AppGlobal.SysParainfo.SelYingYeHour = GetStoreYingYeShiJian(AppGlobal.SID);
            AppGlobal.SysParainfo.PosStartTime = AppGlobal.SysParainfo.SelYingYeHour;
            AppGlobal.SysParainfo.PosEndTime = AppGlobal.SysParainfo.SelYingYeHour;
            if (string.IsNullOrWhiteSpace(AppGlobal.SysParainfo.PosEndTime))
            {
                return DateTime.Now.ToString(StringPool.Get(-1393908339 ^ -342608648 ^ 1199543415)) + StringPool.Get(730917450 ^ 730964078);
            }
            // When PosEndTimeType equals this pooled value, the end date is tomorrow. Otherwise it
            // is today, the same date GetReportStartTime uses.
            if (AppGlobal.SysParainfo.PosEndTimeType == StringPool.Get(~-1437464442 ^ 1437461601))
            {
                return DateTime.Now.AddDays(1d).ToString(StringPool.Get(-970110377 ^ -970174635)) + StringPool.Get(-856794977 ^ -856757315) + AppGlobal.SysParainfo.PosEndTime;
            }
            return DateTime.Now.ToString(StringPool.Get(-1639355269 ^ -1639421575)) + StringPool.Get(-334522638 ^ -334551600) + AppGlobal.SysParainfo.PosEndTime;
        }

        /// <summary>
        /// Joins memo descriptions in list order. Free memos add only the name with a pooled
        /// separator. Priced memos add the name, the price in a pooled format, and pooled text
        /// around it. A null list throws.
        /// </summary>
        public static string GetMemoDesc(List<saleMemoInfo> list)
        {
            string desc = "";
            foreach (saleMemoInfo memo in list)
            {
                // A null Price fails this test and reaches Price.Value in the else branch, which
                // throws, so every memo needs a Price.
                if (memo.Price <= 0m)
                {
                    desc = desc + memo.MemoNameWithQty + StringPool.Get(-1548958500 ^ -1548906778);
                }
                else
                {
                    desc = string.Concat(desc, memo.MemoNameWithQty, StringPool.Get(~-1437464442 ^ 1437408177), memo.Price.Value.ToString(StringPool.Get(1423232281 ^ -1788620334 ^ -1045014901)), StringPool.Get(~-979574087 ^ 979523338));
                }
            }
            // Trim removes any backslashes at either end of the joined text. Backslashes inside it
            // remain.
            desc = desc.Trim(new char[] { '\\' });
            return desc;
        }

        /// <summary>
        /// Rounds half away from zero at the given number of decimals. For example, 2.345 with 2
        /// decimals gives 2.35 and -2.345 gives -2.35.
        /// </summary>
        public static decimal Round(decimal value, int decimals)
        {
            // A negative amount (a refund) rounds as the positive amount of its size does.
            if (value < decimal.Zero)
            {
                return -Math.Round(-value, decimals, MidpointRounding.AwayFromZero);
            }
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Uncached, returning "" when missing. Each call is one query.
        /// </summary>
        public static string GetSysparmsExchgTime(long storeid)
        {
            Sysparms param = DbService.GetParams(storeid, Constants.SYSPARMS_EXCHG_TIME);
            if (param != null)
            {
                return param.Keyvalue;
            }
            return "";
        }

        /// <summary>
        /// The super-admin flag grants everything. Otherwise, the numeric value of the permission
        /// enum is searched for in the stored permission text, delimited by pooled strings. Because
        /// the search includes both delimiters, a code such as 12 does not match inside 112.
        /// </summary>
        public static bool CheckPermission(EnumPermission permission)
        {
            if (GetLoginSuperAdminFlag() == StringPool.Get(-7400616 ^ -7403456))
            {
                return true;
            }
            // Wrapping the list in pooled strings at both ends lets the first and last entries be
            // found by the same delimited search. A null permission string concatenates as empty,
            // so the result is false.
            string permissions = StringPool.Get(260099690 ^ 260146238) + GetLoginPermission() + StringPool.Get(427746888 ^ 427797532);
            string code = ((int)permission).ToString();
            if (!string.IsNullOrWhiteSpace(code))
            {
                // The search is a plain substring test, so the stored text must use exactly the
                // delimiters this line builds around the code.
                if (permissions.Contains(StringPool.Get(919037772 ^ 918957336) + code + StringPool.Get(1572586717 ^ 1572507273)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Admins pass immediately. Otherwise, a module is allowed when any entry in the comma list
        /// lies strictly between the module number and twice the module number. Every denial shows
        /// Constants.ModulePermitWarning before returning false. The permission text must not be
        /// null, and each non-blank entry must parse as an integer, or this throws.
        /// </summary>
        public static bool CheckModulePermission(int module)
        {
            if (GetLoginAdminFlag() == StringPool.Get(unchecked(1547282068 + -739177282) ^ 808101962))
            {
                return true;
            }
            string permission = GetLoginPermission();
            string[] items = permission.Split(new char[] { ',' });
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                if (!string.IsNullOrWhiteSpace(item))
                {
                    // diff is the entry minus the module. For module 100, entries 101 to 199 grant
                    // access, while 100 and 200 do not.
                    int diff = Convert.ToInt32(item) - module;
                    if (diff > 0 && diff < module)
                    {
                        return true;
                    }
                }
            }
            // The warning appears only after the whole list has been checked without a match. A
            // grant returns early and shows nothing.
            ZalroDex.Controls.CMessageBox.Show(Constants.ModulePermitWarning);
            return false;
        }

        /// <summary>
        /// Returns true only for the ten built-in Constants.PAY_* codes listed here, compared by
        /// exact string equality. Any other pay way code, including a differently cased one, is
        /// false.
        /// </summary>
        public static bool IsSystemPayWay(paywayInfo paywayInfo)
        {
            string code = paywayInfo.Code;
            return code == Constants.PAY_CASH || code == Constants.PAY_BANK || code == Constants.PAY_MEMBER_CARD || code == Constants.PAY_ALIPAY || code == Constants.PAY_WECHAT || code == Constants.PAY_POINT_AMT || code == Constants.PAY_ONLINE || code == Constants.PAY_DEC || code == Constants.PAY_FAVOURABLE || code == Constants.PAY_MEMBER_OVER;
        }

        public static string GetMemberReChargePrintFlag(long storeid)
        {
            string flag = StringPool.Get(783437531 ^ 783439299);
            Sysparms param = DbService.GetParams(storeid, Constants.MEMBER_RECHARGE_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetProductChangePrintFlag(long storeid)
        {
            string flag = StringPool.Get(unchecked(-(-1447002794)) ^ 1447008690);
            Sysparms param = DbService.GetParams(storeid, Constants.PRODUCT_CHANGE_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetProductCopyPrintFlag(long storeid)
        {
            string flag = StringPool.Get(-275751573 ^ -275757453);
            Sysparms param = DbService.GetParams(storeid, Constants.PRODUCT_COPY_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes in byte mode. Version 0 leaves the symbol size to the
        /// encoder. Each module is drawn 8 pixels wide, with error correction level M.
        /// </summary>
        public static Bitmap CreateQRCode(string enCodeString)
        {
            QRCodeEncoder encoder = new QRCodeEncoder();
            encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            // With version 0 the image grows with the length of the text, so the output size is
            // not fixed.
            encoder.QRCodeVersion = 0;
            encoder.QRCodeScale = 8;
            encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            Bitmap image = encoder.Encode(enCodeString, Encoding.UTF8);
            return image;
        }

        /// <summary>
        /// Creates strPath if needed and joins the name with a pooled separator. Any existing file
        /// is deleted, and the bitmap is saved as PNG whatever extension strName has.
        /// </summary>
        public static void SaveImg(Bitmap img, string strPath, string strName)
        {
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            string fileName = strPath + StringPool.Get(-715587513 << 6 ^ 1447096702) + strName;
            if (Directory.Exists(strPath))
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // Save runs only if the directory exists after the creation attempt. A failed
                // create that did not throw skips saving silently.
                img.Save(fileName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// The table mode, local database address and port getters all cache the first non-null
        /// row. The storeid passed on that first call decides the value for every later call.
        /// </summary>
        public static string GetShowTableMode(long storeid)
        {
            if (ShowTableMode == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.SHOW_TABLE_MODE);
                if (param != null)
                {
                    ShowTableMode = param.Keyvalue;
                }
            }
            return ShowTableMode;
        }

        public static string GetLocalDBIP(long storeid)
        {
            if (StoreIP == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.STORE_IP);
                if (param != null)
                {
                    StoreIP = param.Keyvalue;
                }
            }
            return StoreIP;
        }

        public static string GetLocalDBPort(long storeid)
        {
            if (StorePort == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.STORE_PORT);
                if (param != null)
                {
                    StorePort = param.Keyvalue;
                }
            }
            return StorePort;
        }

        /// <summary>
        /// Returns a fixed pooled value, not a stored setting, and the same applies to
        /// GetLocalDBPass.
        /// </summary>
        public static string GetLocalDBUser()
        {
            return StringPool.Get(~170015733 ^ -170095024);
        }

        public static string GetLocalDBPass()
        {
            return StringPool.Get(-1476663072 ^ 929248564 ^ -1868982346);
        }

        public static string GetToGoPrintFlag(long storeid)
        {
            string flag = StringPool.Get(~-967139017 ^ 967132624);
            Sysparms param = DbService.GetParams(storeid, Constants.TOGO_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// The cached value is what callers compare with GetPCCode to decide whether this machine
        /// is the main machine.
        /// </summary>
        public static string GetMainMachine(long storeid)
        {
            if (MainMachine == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.MAIN_MACHINE);
                if (param != null)
                {
                    MainMachine = param.Keyvalue;
                }
            }
            return MainMachine;
        }

        /// <summary>
        /// Unlike most getters, a missing row caches a pooled fallback, so after the first call the
        /// database is never queried again for this setting.
        /// </summary>
        public static string GetLastRequestTime(long storeid)
        {
            if (LastRequestTime == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.LAST_REQUEST_TIME);
                if (param != null)
                {
                    LastRequestTime = param.Keyvalue;
                }
                else
                {
                    // Caching the fallback means a row inserted later in the run is not seen until
                    // LastRequestTime is reset.
                    LastRequestTime = StringPool.Get(931777023 ^ 931693445);
                }
            }
            return LastRequestTime;
        }

        public static string GetMemberZFPrintFlag(long storeid)
        {
            string flag = StringPool.Get(1231295656 ^ 616302344 ^ 1842874552);
            Sysparms param = DbService.GetParams(storeid, Constants.MEMBER_ZF_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// Returns a new list that starts with a pseudo-store with ID 0 and a pooled name, followed
        /// by StoreList. Adding to or removing from the result does not change StoreList, but the
        /// storeInfo objects are shared with it.
        /// </summary>
        public static List<storeInfo> GetStoreListWithAll()
        {
            List<storeInfo> list = new List<storeInfo>();
            // ID 0 is the same id that the login getters use for store-independent settings.
            storeInfo all = new storeInfo();
            all.ID = 0L;
            all.SPID = AppGlobal.SPID;
            all.Name = StringPool.Get(1171221285 << 6 ^ 1943789064);
            list.Add(all);
            // StoreList is filled elsewhere. If it has not been filled yet, the result holds only
            // the pseudo-store.
            list.AddRange(StoreList);
            return list;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, as text. For example, one second after the epoch
        /// gives "1000". The fractional part is rounded by Convert.ToInt64.
        /// </summary>
        public static string GetTimeStamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the window creation on the UI thread and blocks the caller until
        /// it has been shown. Background threads can call this directly.
        /// </summary>
        public static void ShowWarningMsg(string msg)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ZalroDex.Ui.Main.WarningMsg warning = new ZalroDex.Ui.Main.WarningMsg(msg, true);
                warning.Show();
            }));
        }

        /// <summary>
        /// Packages a copy of the local database file as a zip in a fresh upload folder and sends
        /// it by FTP. The zip name combines pooled parts, the current time, the LoginAccount field,
        /// the login store id and the device code. Only a missing zip or an exception from the FTP
        /// step returns -1. Every other path returns 1.
        /// </summary>
        public static int UpLoadDataBase()
        {
            string uploadDir = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(2136746716 << 3 ^ -85975996);
            if (Directory.Exists(uploadDir))
            {
                try
                {
                    // A failed delete is ignored. CreateDirectory on an existing folder does
                    // nothing, so leftover files from an earlier run can remain.
                    Directory.Delete(uploadDir, true);
                }
                catch
                {
                }
            }
            Directory.CreateDirectory(uploadDir);
            string dbFile = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(955375710 ^ 955322204);
            string copyFile = uploadDir + StringPool.Get(unchecked(-(-1447002794)) ^ 1446955026);
            // File.Copy is called without overwrite, so the delete above is what clears an earlier
            // copy. If that copy is still there, this throws and the exception is not caught here.
            File.Copy(dbFile, copyFile);
            // The LoginAccount field is read directly. It contributes nothing to the name until
            // GetLoginAccount or SetRegistByInfo-style code has filled it.
            string zipFile = uploadDir + StringPool.Get(-1752539932 ^ -1752492322) + DateTime.Now.ToString(StringPool.Get(427746888 ^ 427752920)) + StringPool.Get(-715587513 << 6 ^ 1447123734) + LoginAccount + StringPool.Get(48625501 ^ 48545207) + GetLoginStoreId() + StringPool.Get(-1791192739 ^ 967898168 ^ -1400033389) + GetDeviceCode(AppGlobal.SID) + StringPool.Get(1755544455 ^ 1755474019);
            ZipHelper.ZipFile(copyFile, zipFile);
            if (!File.Exists(zipFile))
            {
                LogHelper.NotesToFile(StringPool.Get(-1657744694 ^ -1657694154));
                return -1;
            }
            try
            {
                // The FTP endpoint and credentials are fixed pooled values, not settings.
                FTPService ftp = new FTPService(StringPool.Get(48625501 ^ 48544881), StringPool.Get(unchecked(1789250806 + 1077110418) ^ -1428653828), StringPool.Get(1755544455 ^ 1755459587));
                if (ftp.Upload(zipFile) > 0)
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StringPool.Get(~-221757819 ^ 221678302) + ex.Message);
                return -1;
            }
            // This line is reached both after an Upload result of 0 or less and after a positive
            // one, so 1 only means no exception occurred.
            return 1;
        }

        /// <summary>
        /// Filters StoreList down to entries whose ID equals AppGlobal.SID. The result is empty
        /// when none match, and duplicates are kept.
        /// </summary>
        public static List<storeInfo> GetCurrentStoreList()
        {
            List<storeInfo> list = new List<storeInfo>();
            foreach (storeInfo store in StoreList)
            {
                if (store.ID == AppGlobal.SID)
                {
                    list.Add(store);
                }
            }
            return list;
        }

        public static string GetSamePrintFlag(long storeid)
        {
            if (SamePrintFlag == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.SAME_PRINT_FlAG);
                if (param != null)
                {
                    SamePrintFlag = param.Keyvalue;
                }
            }
            return SamePrintFlag;
        }

        public static string GetMasterMachNo(long storeid)
        {
            if (MasterMachNo == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.MASTER_MACH_NO);
                if (param != null)
                {
                    MasterMachNo = param.Keyvalue;
                }
            }
            return MasterMachNo;
        }

        public static string GetMemberReChargePrintCount(long storeid)
        {
            string count = StringPool.Get(877966167 ^ 877963343);
            Sysparms param = DbService.GetParams(storeid, Constants.MEMBER_RECHARGE_PRINTCOUNT);
            if (param != null)
            {
                count = param.Keyvalue;
            }
            return count;
        }

        /// <summary>
        /// Kills every process whose ProcessName, which has no ".exe", equals exename exactly and
        /// case-sensitively. One try surrounds the whole scan, so the first failure, such as access
        /// denied, leaves later matches running.
        /// </summary>
        public static void KillExe(string exename)
        {
            try
            {
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    // ProcessName omits the extension, so passing "app.exe" matches nothing.
                    if (process.ProcessName == exename)
                    {
                        process.Kill();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The window is stored in AppGlobal.UserAuthWindow before ShowDialog, so other code can
        /// reach it while it is modal. Only an explicit false returns null. A null dialog result
        /// falls through to ReturnAuthUser.
        /// </summary>
        public static userInfo UserAuth(EnumPermission permission)
        {
            AppGlobal.UserAuthWindow = new ZalroDex.Ui.Main.UserAuth(permission);
            bool? result = AppGlobal.UserAuthWindow.ShowDialog();
            // bool? compared with false is true only for false, not for null.
            if (result == false)
            {
                return null;
            }
            return AppGlobal.UserAuthWindow.ReturnAuthUser;
        }

        public static userInfo UserAuth(ZalroDex.Ui.Main.EnumUserAuth enumuser, decimal chknums)
        {
            AppGlobal.UserAuthWindow = new ZalroDex.Ui.Main.UserAuth(enumuser, chknums);
            bool? result = AppGlobal.UserAuthWindow.ShowDialog();
            if (result == false)
            {
                return null;
            }
            return AppGlobal.UserAuthWindow.ReturnAuthUser;
        }

        public static string GetFullCutSpecPriceJoinFlag(long storeid)
        {
            string flag = StringPool.Get(1932186767 ^ 1932183957);
            Sysparms param = DbService.GetParams(storeid, Constants.SPEC_PRICE_JOIN_FLAG);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetFullCutPromJoinFlag(long storeid)
        {
            string flag = StringPool.Get(unchecked(2113564 - 1349080554) ^ -1346963672);
            Sysparms param = DbService.GetParams(storeid, Constants.PROM_JOIN_FLAG);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// True when either pooled regex matches anywhere in value, or when value starts with a
        /// pooled prefix and has at least 18 characters. A null value throws from Regex.IsMatch.
        /// </summary>
        public static bool IsPayBarCode(string value)
        {
            if (Regex.IsMatch(value, StringPool.Get(1014093560 ^ 1014013234)))
            {
                return true;
            }
            if (Regex.IsMatch(value, StringPool.Get(unchecked(1660839907 - -2132043019) ^ -502036736)))
            {
                return true;
            }
            // The length test counts the whole string, including the prefix. A 17-character code
            // with the right prefix is rejected.
            if (value.StartsWith(StringPool.Get(unchecked(2021651704 - -250700012) ^ -2022696502)) && value.Length >= 18)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read on every call. A missing row keeps the previous Loginvalidtime instead of clearing
        /// it.
        /// </summary>
        public static string GetLoginvalidtime(long storeid)
        {
            Sysparms param = DbService.GetParams(storeid, StringPool.Get(2136746716 << 3 ^ -85961518));
            if (param != null)
            {
                Loginvalidtime = param.Keyvalue;
            }
            return Loginvalidtime;
        }

        /// <summary>
        /// Deletes files directly in the pooled log folder, not in subfolders, when they are larger
        /// than 31,457,280 bytes (30 MiB) or were last written more than one month ago. For
        /// example, a 40 MB file from today is deleted, and so is a 1 KB file from two months ago.
        /// </summary>
        public static void DeleteBigLogFile()
        {
            string logDir = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(unchecked(-(-1726033777)) ^ 1725981511);
            DirectoryInfo directory = new DirectoryInfo(logDir);
            try
            {
                foreach (FileInfo file in directory.GetFiles())
                {
                    try
                    {
                        // Either condition alone is enough. A small, recent file is the only kind
                        // kept.
                        if (file.Length > 31457280L || file.LastWriteTime < DateTime.Now.AddMonths(-1))
                        {
                            // A fresh FileInfo re-checks existence at delete time, in case the
                            // file vanished after GetFiles listed it.
                            FileInfo target = new FileInfo(file.FullName);
                            if (target.Exists)
                            {
                                target.Delete();
                            }
                        }
                    }
                    catch
                    {
                        LogHelper.NotesToFile(StringPool.Get(~-2059977829 ^ 2060027958));
                    }
                }
            }
            catch
            {
                // This outer handler covers failures of the listing itself, such as a missing log
                // folder. Per-file failures are caught and logged inside the loop, so one locked
                // file does not stop the others.
                LogHelper.NotesToFile(StringPool.Get(-1301378855 ^ -1301297997));
            }
        }

        public static string GetRechargeFlag(long storeid)
        {
            if (RechargeFlag == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.RECHARGE_FLAG);
                if (param != null)
                {
                    RechargeFlag = param.Keyvalue;
                }
            }
            return RechargeFlag;
        }

        /// <summary>
        /// The handover flags below are uncached. Each uses its own pooled default when no row
        /// exists.
        /// </summary>
        public static string GetHandOverSummaryFlag(long storeid)
        {
            string flag = StringPool.Get(~-2059977829 ^ 2059984764);
            Sysparms param = DbService.GetParams(storeid, Constants.HANDOVER_SUMMARY_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetHandOverTypeFlag(long storeid)
        {
            string flag = StringPool.Get(572543690 ^ -117857758 ^ -623252496);
            Sysparms param = DbService.GetParams(storeid, Constants.HANDOVER_TYPE_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetHandOverRetireFlag(long storeid)
        {
            string flag = StringPool.Get(1423232281 ^ -1788620334 ^ -1044969517);
            Sysparms param = DbService.GetParams(storeid, Constants.HANDOVER_RETIRE_PRINT);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetMemberPayFlag(long storeid)
        {
            if (PayFlag == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.PAY_FLAG);
                if (param != null)
                {
                    PayFlag = param.Keyvalue;
                }
            }
            return PayFlag;
        }

        /// <summary>
        /// The result is the discount an item gets under the full-discount rule. A special price
        /// wins outright. Otherwise, depending on FullDiscountType, the type discount or the
        /// configured percent replaces the item's discount when available.
        /// </summary>
        public static int GetFullDiscount(billItemInfo item)
        {
            int discount = item.Discount;
            // CheckSpecPrice may update the item. The special-price return reads item.Discount
            // again, while the fallback below keeps the value captured before the check.
            PromotionService.CheckSpecPrice(item);
            if (item.SpecpriceFlag == 1)
            {
                // Items with SpecpriceFlag 1 keep their own discount and ignore both full-discount
                // settings.
                return item.Discount;
            }
            // When FullDiscountType equals this pooled value, a type discount of 0 is treated as
            // not configured and the item's original discount stays.
            if (AppGlobal.SysParainfo.FullDiscountType == StringPool.Get(-1476663072 ^ 929248564 ^ -1869035828))
            {
                int typeDiscount = DbService.GetTypeDiscount(item.TypeID);
                if (typeDiscount != 0)
                {
                    discount = typeDiscount;
                }
            }
            else
            {
                // FullDisPercent must hold an integer string. A value such as "90.5" throws from
                // Convert.ToInt32.
                if (!string.IsNullOrWhiteSpace(AppGlobal.SysParainfo.FullDisPercent))
                {
                    discount = Convert.ToInt32(AppGlobal.SysParainfo.FullDisPercent);
                }
            }
            return discount;
        }

        /// <summary>
        /// Applies settings received as a JObject. Plugin lists are replaced with new List objects,
        /// or cleared in place, when their key is absent or blank. Scalar values update the
        /// matching static fields and are queued as store-0 Sysparms rows, written together at the
        /// end. Code holding a reference to an old list keeps seeing the old contents after
        /// replacement, but does see a Clear.
        /// </summary>
        public static void SetRegistByInfo(JObject obj)
        {
            // A key present with a JSON null passes the != null test, because it is a null token
            // rather than a C# null. Its ToString is "", which the whitespace check treats as
            // absent.
            if (obj[StringPool.Get(-1497953819 ^ -1498004121)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-302047094 ^ -1966342204 ^ 1731564492)].ToString()))
            {
                payPlugins = JsonConvert.DeserializeObject<List<string>>(obj[StringPool.Get(-302047094 ^ -1966342204 ^ 1731564492)].ToString()).ToList();
                for (int i = 0; i < payPlugins.Count; i++)
                {
                    // Each plugin entry is cut before the first pooled marker. A marker at
                    // position 0 leaves the entry whole, because only pos > 0 truncates.
                    int pos = payPlugins[i].IndexOf(StringPool.Get(unchecked(1547282068 + -739177282) ^ 808189898));
                    if (pos > 0)
                    {
                        payPlugins[i] = payPlugins[i].Substring(0, pos);
                    }
                }
            }
            else
            {
                // Clearing instead of reassigning keeps any outside reference to payPlugins in
                // step with the cleared state.
                payPlugins.Clear();
            }
            if (obj[StringPool.Get(unchecked(1789250806 + 1077110418) ^ -1428652244)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-1465673322 ^ -1465723598)].ToString()))
            {
                // The task-kill list is taken as it is, without the marker truncation applied to
                // payPlugins.
                payPlugin_taskkills = JsonConvert.DeserializeObject<List<string>>(obj[StringPool.Get(-1759092418 << 4 ^ 1919377220)].ToString()).ToList();
            }
            else
            {
                payPlugin_taskkills.Clear();
            }
            // Rows are collected so that UpdateSysParams runs at most once, and not at all when no
            // scalar key was present.
            List<Sysparms> paramList = new List<Sysparms>();
            if (obj[StringPool.Get(-2005952033 ^ -2005967129)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-1393908339 ^ -342608648 ^ 1199461965)].ToString()))
            {
                LeshuaService.lepospayurl1 = obj[StringPool.Get(-148279062 ^ 514179842 ^ -376671024)].ToString();
                paramList.Add(new Sysparms(0L, Constants.LePosPayURL1, LeshuaService.lepospayurl1));
            }
            if (obj[StringPool.Get(1788918407 ^ -1239425108 ^ -591420801)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-473971603 ^ -474021063)].ToString()))
            {
                LeshuaService.lepospayurl2 = obj[StringPool.Get(-84318665 ^ 569175192 ^ -619360773)].ToString();
                paramList.Add(new Sysparms(0L, Constants.LePosPayURL2, LeshuaService.lepospayurl2));
            }
            if (obj[StringPool.Get(-334522638 ^ -334540414)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-1497953819 ^ -1497903467)].ToString()))
            {
                LeshuaService.lepospayurl3 = obj[StringPool.Get(1609293630 ^ 1609242702)].ToString();
                paramList.Add(new Sysparms(0L, Constants.LePosPayURL3, LeshuaService.lepospayurl3));
            }
            if (obj[StringPool.Get(47748840 ^ 47731044)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(unchecked(-(-1726033777)) ^ 1726081277)].ToString()))
            {
                string setup = obj[StringPool.Get(919037772 ^ 919052480)].ToString();
                // PayPlugIn_Setup is also set directly, so GetPayPluginSetup returns the new value
                // without reading the database.
                paramList.Add(new Sysparms(0L, Constants.PayPlugIn_Setup, setup, ""));
                PayPlugIn_Setup = setup;
            }
            if (obj[StringPool.Get(677100924 ^ -908260886 ^ -511182758)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(~1223423606 ^ -1223342779)].ToString()))
            {
                string prevent = obj[StringPool.Get(1730708764 ^ -2123649635 ^ -431856563)].ToString();
                // This value is only queued for storage, and PreventComGetDataFlag is not set.
                // GetPreventComGetDataFlag picks it up from the database only while its field is
                // blank.
                paramList.Add(new Sysparms(0L, Constants.PreventComgetdata, prevent, ""));
            }
            if (obj[StringPool.Get(~152060431 ^ -152112892)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(-899077481 ^ -899127709)].ToString()))
            {
                payPlugin_signature = JsonConvert.DeserializeObject<List<string>>(obj[StringPool.Get(-1393908339 ^ -342608648 ^ 1199562113)].ToString()).ToList();
            }
            else
            {
                payPlugin_signature.Clear();
            }
            if (obj[StringPool.Get(74391441 << 2 ^ 297612122)] != null && !string.IsNullOrWhiteSpace(obj[StringPool.Get(1201275610 ^ 1201360836)].ToString()))
            {
                string stopFlag = obj[StringPool.Get(-1301378855 ^ -1301297721)].ToString();
                paramList.Add(new Sysparms(0L, Constants.StopWXPayRegFlag, stopFlag, ""));
                // Setting the field makes GetStopWXPayByRegFlag return this value immediately,
                // because that getter reads the database only while the field is blank.
                StopWXPayRegFlag = stopFlag;
            }
            // Absent scalar keys leave both their stored rows and their fields unchanged. Only the
            // list fields are cleared on absence.
            if (paramList.Count > 0)
            {
                CompareSynVersion.UpdateSysParams(paramList);
            }
        }

        /// <summary>
        /// Same matching rule as the single-name overload, checked against every name in the list.
        /// One try surrounds both loops, so the first exception ends the whole scan.
        /// </summary>
        public static void KillExe(List<string> exenames)
        {
            try
            {
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    foreach (string exename in exenames)
                    {
                        if (process.ProcessName == exename)
                        {
                            process.Kill();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the pooled program with hidden, redirected streams. An empty or null cmd skips
        /// the write, but the process is still started. Any exception is swallowed.
        /// </summary>
        public static void ExcuteDosCommand(string cmd)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = StringPool.Get(572543690 ^ -117857758 ^ -623329826);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                StreamWriter input = process.StandardInput;
                // Standard output is read asynchronously and discarded. This keeps it drained
                // while the method waits.
                process.BeginOutputReadLine();
                if (!string.IsNullOrEmpty(cmd))
                {
                    input.WriteLine(cmd);
                }
                // Closing standard input after the one command is what lets the started process
                // see end of input and exit, which WaitForExit depends on.
                input.Close();
                process.WaitForExit();
                process.Close();
            }
            catch
            {
            }
        }

        public static string GetWechatTerminalFlag(long storeid)
        {
            if (HasTerminalType == null)
            {
                Sysparms param = DbService.GetParams(storeid, Constants.HasTerminalType);
                if (param != null)
                {
                    HasTerminalType = param.Keyvalue;
                }
            }
            return HasTerminalType;
        }

        /// <summary>
        /// A blank login store id falls back to store 0, so this getter does not throw before login
        /// the way long.Parse would.
        /// </summary>
        public static string GetWPFTabletSupportFlag()
        {
            if (WPFTabletSupport == null)
            {
                string storeId = GetLoginStoreId();
                // Without this guard, long.Parse would throw on a null id during start-up, before
                // a store is known.
                long sid = !string.IsNullOrWhiteSpace(storeId) ? long.Parse(storeId) : 0L;
                Sysparms param = DbService.GetParams(sid, Constants.DisableWPFTabletSupport);
                if (param != null)
                {
                    WPFTabletSupport = param.Keyvalue;
                }
            }
            return WPFTabletSupport;
        }

        /// <summary>
        /// Removes every tablet device from WPF's collection through non-public reflection calls.
        /// It only proceeds when a non-public InputManager property returns a non-null object. A
        /// removal that does not shrink the collection by exactly one throws Win32Exception instead
        /// of looping forever.
        /// </summary>
        public static void DisableWPFTabletSupport()
        {
            TabletDeviceCollection devices = Tablet.TabletDevices;
            if (devices.Count > 0)
            {
                Type inputManagerType = typeof(InputManager);
                // The property value is used only as a non-null gate. If it is null, the tablet
                // devices are left untouched.
                object stylusLogic = inputManagerType.InvokeMember(StringPool.Get(unchecked(2021651704 - -250700012) ^ -2022696796), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty, null, InputManager.Current, null);
                if (stylusLogic != null)
                {
                    Type devicesType = devices.GetType();
                    int count = devices.Count;
                    // Each pass invokes the non-public method with index 0u, so the first
                    // remaining device is removed until the collection is empty.
                    while (devices.Count > 0)
                    {
                        devicesType.InvokeMember(StringPool.Get(-665091925 ^ -665137679), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, devices, new object[] { 0u });
                        count--;
                        // count is decremented in step with each call, so any mismatch shows that
                        // the last call did not remove exactly one device.
                        if (devices.Count != count)
                        {
                            throw new System.ComponentModel.Win32Exception(StringPool.Get(-1752539932 ^ -1752493728));
                        }
                    }
                }
            }
        }

        public static string GetReceiptPrintFlag(long storeid)
        {
            string flag = StringPool.Get(unchecked(-1470947981 + -148398779) ^ -1619353184);
            Sysparms param = DbService.GetParams(storeid, Constants.RECEIPT_PRINT_FLAG);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetDepositInputPrintFlag(long storeid)
        {
            string flag = StringPool.Get(493905581 ^ 493911477);
            Sysparms param = DbService.GetParams(storeid, Constants.DEPOSITINPUT_PRINT_FLAG);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        public static string GetPrintSuitDetailFlag(long storeid)
        {
            string flag = StringPool.Get(1609293630 ^ 1609286180);
            Sysparms param = DbService.GetParams(storeid, Constants.PRINT_SUITDETAIL_FLAG);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// Any failure of the native call, such as the DLL being missing, is reported as not
        /// connected. The connection-type flags are discarded.
        /// </summary>
        public static bool LocalConnectionStatus()
        {
            int flags = 0;
            bool connected;
            try
            {
                connected = InternetGetConnectedState(ref flags, 0);
            }
            catch
            {
                connected = false;
            }
            return connected;
        }

        /// <summary>
        /// Arguments are passed only when sWinFormName equals one of two pooled names and
        /// sCmdSendStr is not blank. Otherwise the program starts without arguments. Start failures
        /// are swallowed.
        /// </summary>
        public static void StartThirdExe(string sExeFileName, string sWinFormName, string sCmdSendStr)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = sExeFileName;
                // A blank command string never becomes an empty argument list. The process simply
                // starts without Arguments.
                if ((sWinFormName == StringPool.Get(unchecked(-231619338 - -573989263) ^ 342453081) || sWinFormName == StringPool.Get(~-2059977829 ^ 2060028288)) && !string.IsNullOrWhiteSpace(sCmdSendStr))
                {
                    process.StartInfo.Arguments = sCmdSendStr;
                }
                process.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts or stops the meal-order program. StartNewBoLiMealOrder selects both the
        /// executable path and the process name. On open, nothing starts if a process with that
        /// name is already running or the file is missing, and a missing file is logged. On close,
        /// processes with the selected name are killed.
        /// </summary>
        public static void StartOrEndMealOrderExe(bool openflag, string sCmdSendStr)
        {
            string processName = StringPool.Get(-899077481 ^ -899127477);
            if (openflag)
            {
                // When this flag matches, a different executable and process name are used. The
                // else branch keeps the default name from the declaration above.
                if (AppGlobal.SysParainfo.StartNewBoLiMealOrder == StringPool.Get(797571752 ^ 797565360))
                {
                    processName = StringPool.Get(unchecked(-(1899834594)) ^ -1899782406);
                    string exeFile = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(~-2059977829 ^ 2060028298);
                    if (File.Exists(exeFile))
                    {
                        try
                        {
                            Process[] running = Process.GetProcessesByName(processName);
                            // Checking by process name avoids launching a second copy. A
                            // differently named running instance is not detected.
                            if (running.Length == 0)
                            {
                                StartThirdExe(exeFile, StringPool.Get(~-638688398 ^ 638636393), sCmdSendStr);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        LogHelper.NotesToFile(exeFile + StringPool.Get(438055886 ^ 438140364));
                    }
                }
                else
                {
                    // This path uses the default processName. The running-instance check and a
                    // later close must therefore use that same default.
                    string exeFile = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(~-221757819 ^ 221679476);
                    if (File.Exists(exeFile))
                    {
                        try
                        {
                            Process[] running = Process.GetProcessesByName(processName);
                            if (running.Length == 0)
                            {
                                StartThirdExe(exeFile, StringPool.Get(-473971603 ^ -474052175), sCmdSendStr);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        LogHelper.NotesToFile(exeFile + StringPool.Get(1893371979 ^ 1893457481));
                    }
                }
            }
            else
            {
                // The close path selects the alternate process name by its own pooled comparison,
                // independent of the open path's test.
                if (AppGlobal.SysParainfo.StartNewBoLiMealOrder == StringPool.Get(-1257003718 ^ -1095951098 ^ 197042980))
                {
                    processName = StringPool.Get(-1657744694 ^ -1657692370);
                }
                KillExe(processName);
            }
        }

        /// <summary>
        /// Writes the text into a file under the process's current working directory, not
        /// BaseDirectory, using an encoding chosen by pooled name. Any existing file is replaced.
        /// Failures are logged, not thrown.
        /// </summary>
        public static void MealOrderSaveFile(string sFileName, string sFileConcent)
        {
            // Environment.CurrentDirectory can differ from the executable's folder, for example
            // when the program is started with another working directory.
            string filePath = Environment.CurrentDirectory + StringPool.Get(-546624155 ^ -546675899) + sFileName;
            try
            {
                byte[] bytes = Encoding.GetEncoding(StringPool.Get(1788918407 ^ -1239425108 ^ -591497905)).GetBytes(sFileConcent);
                // FileMode.Create truncates any existing file, so the file holds only this call's
                // content.
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StringPool.Get(unchecked(1660839907 - -2132043019) ^ -502037824) + ex.Message);
            }
        }

        /// <summary>
        /// Returns every line of the file, or an empty list when it does not exist. A read error is
        /// logged, and the lines read before it are kept.
        /// </summary>
        public static List<string> MealOrderReadFile(string sFileName)
        {
            List<string> lines = new List<string>();
            string filePath = Environment.CurrentDirectory + StringPool.Get(-2082827164 ^ 1635740240 ^ -492523500) + sFileName;
            if (File.Exists(filePath))
            {
                try
                {
                    // Reading uses Encoding.Default, the system ANSI code page. MealOrderSaveFile
                    // writes with a pooled encoding name, and the file is decoded only as
                    // Encoding.Default.
                    using (StreamReader reader = new StreamReader(filePath, Encoding.Default))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lines.Add(Convert.ToString(line));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.NotesToFile(StringPool.Get(-1619068812 ^ -1619020238) + ex.Message);
                }
            }
            return lines;
        }

        /// <summary>
        /// Builds a string of characters picked from a pooled alphabet. Random is seeded from four
        /// cryptographic bytes, so calls made within the same clock tick still start from different
        /// seeds.
        /// </summary>
        public static string GetRandomString(int length)
        {
            byte[] seed = new byte[4];
            // A time-based seed would repeat for calls made close together. Seeding from the
            // crypto provider avoids that.
            new RNGCryptoServiceProvider().GetBytes(seed);
            Random random = new Random(BitConverter.ToInt32(seed, 0));
            string chars = StringPool.Get(unchecked(272304374 + -1430059478) ^ -1157676734);
            // result starts as null, so a length of 0 or less returns null, not "".
            string result = null;
            for (int i = 0; i < length; i++)
            {
                result += chars.Substring(random.Next(0, chars.Length - 1), 1);
            }
            return result;
        }

        /// <summary>
        /// Each digit comes from a new Random seeded with a fresh Guid hash, and the digit string
        /// is parsed as an int. Leading zeros disappear, so "0071" returns 71. Lengths 1 to 9
        /// always fit in an int. Longer results can overflow, and a length of 0 throws on the empty
        /// string.
        /// </summary>
        public static int GetRandomNumber(int length)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // A new seed per digit stops consecutive Random instances from repeating the same
                // value within one clock tick.
                Random random = new Random(Guid.NewGuid().GetHashCode());
                builder.Append(random.Next(0, 10));
            }
            // Convert.ToInt32 throws OverflowException above 2,147,483,647, and FormatException
            // for "".
            return Convert.ToInt32(builder.ToString());
        }

        /// <summary>
        /// Masks the end of a string with asterisks. Longer than 4 characters keeps everything
        /// except the last four, so "13812345678" becomes "1381234****". Lengths 2 to 4 keep only
        /// the first character, so "abcd" becomes "a***". Length 1 returns a fixed pooled string,
        /// and blank input returns "".
        /// </summary>
        public static string GetFormatString(string Input)
        {
            string result = "";
            string head = "";
            string mask = "";
            if (string.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // For exactly 4 characters the else branch applies, so only one character stays
            // visible.
            if (Input.Length > 4)
            {
                head = Input.Substring(0, Input.Length - 4);
                mask = new string('*', 4);
            }
            else
            {
                head = Input.Substring(0, 1);
                mask = new string('*', Input.Length - 1);
            }
            // This test comes after the prefix and mask are built. A single character therefore
            // gets the pooled value instead of the character itself.
            if (Input.Length == 1)
            {
                result = StringPool.Get(897941220 ^ 897868838);
            }
            else
            {
                result = head + mask;
            }
            return result;
        }

        /// <summary>
        /// Deletes files matching a pooled pattern in a pooled subfolder of the application
        /// directory when they were last written more than 30 days ago, and logs how many were
        /// deleted. One try surrounds everything, so the first failure stops the remaining
        /// deletions and logs the exception.
        /// </summary>
        public static void AutoDeleteLogFile()
        {
            try
            {
                int deleted = 0;
                string logDir = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(1927668741 ^ 1927587891);
                string[] files = Directory.GetFiles(logDir, StringPool.Get(-1293099474 ^ -1293053748));
                for (int i = files.Length - 1; i >= 0; i--)
                {
                    FileInfo file = new FileInfo(files[i]);
                    // The cut-off is 30 days, separate from the one-month rule in
                    // DeleteBigLogFile. For example, a file written 31 days ago is deleted, while
                    // one written 29 days ago is kept.
                    if (file.LastWriteTime < DateTime.Now.AddDays(-30d))
                    {
                        file.Delete();
                        deleted++;
                    }
                }
                if (deleted > 0)
                {
                    LogHelper.NotesToFile(StringPool.Get(877966167 ^ 878026921) + deleted.ToString() + StringPool.Get(493905581 ^ 493955165));
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StringPool.Get(74391441 << 2 ^ 297611592) + ex.ToString());
            }
        }

        /// <summary>
        /// Selects the platform that CloseOrder and PingLeShuaURL act on. A missing row leaves
        /// PaymentPlatform unchanged, which is None at start-up. Any stored value other than the
        /// two pooled ones selects ShouQianBa.
        /// </summary>
        public static void SetPaymentPlatform(long storeid)
        {
            Sysparms param = DbService.GetParams(storeid, Constants.PAYMENT_PLAT_FORM);
            if (param != null)
            {
                string platform = param.Keyvalue;
                if (platform == StringPool.Get(-177202488 ^ -177208880))
                {
                    PaymentPlatform = EnumPaymentPlatform.LeShua;
                }
                else if (platform == StringPool.Get(-7400616 ^ -7403182))
                {
                    PaymentPlatform = EnumPaymentPlatform.NorvaNo;
                }
                else
                {
                    // Unknown or blank values fall through to this branch, so a stored row always
                    // selects some platform.
                    PaymentPlatform = EnumPaymentPlatform.ShouQianBa;
                }
            }
        }

        /// <summary>
        /// A blank value is replaced by a pooled default and cached, so the database is read at
        /// most once unless the field is reset.
        /// </summary>
        public static string GetVipPayAuthFlag()
        {
            if (VipPayAuthFlag == null)
            {
                Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.VipPayAuthFlag);
                if (param != null)
                {
                    VipPayAuthFlag = param.Keyvalue;
                }
            }
            // The default is cached together with the value, so later rows inserted in the same
            // run are not seen.
            VipPayAuthFlag = string.IsNullOrWhiteSpace(VipPayAuthFlag) ? StringPool.Get(~-967877185 ^ 967884634) : VipPayAuthFlag;
            return VipPayAuthFlag;
        }

        /// <summary>
        /// Starts the pooled program with hidden, redirected streams and sends it one line built
        /// from a pooled format, cmdExe, cmdStr and a third pooled piece. Both output streams are
        /// drained asynchronously, and the method waits for the process to exit. The result is true
        /// whenever no exception occurred, whatever the command's own outcome.
        /// </summary>
        public static bool RunCmd(string cmdExe, string cmdStr)
        {
            bool result = false;
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = StringPool.Get(-1657744694 ^ -1657692692);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = true;
                    process.Start();
                    string command = string.Format(StringPool.Get(-1755853253 ^ -1755938557), cmdExe, cmdStr, StringPool.Get(730917450 ^ 730965272));
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    process.StandardInput.WriteLine(command);
                    process.StandardInput.AutoFlush = true;
                    process.WaitForExit();
                    // true means only that the launch-and-wait sequence completed. The command's
                    // exit code is not examined.
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// The value is trimmed, and one pooled value is mapped to "". Because "" is cached as
        /// well, the database is read once per run.
        /// </summary>
        public static string GetCashFlowSaveTime()
        {
            if (CashFlowSaveTime == null)
            {
                Sysparms param = DbService.GetParams(AppGlobal.SID, StringPool.Get(1231295656 ^ 616302344 ^ 1842961600));
                if (param != null)
                {
                    CashFlowSaveTime = param.Keyvalue;
                }
                CashFlowSaveTime = string.IsNullOrWhiteSpace(CashFlowSaveTime) ? "" : CashFlowSaveTime.Trim();
                // A stored value equal to this pooled string is treated the same as no setting.
                CashFlowSaveTime = CashFlowSaveTime.Equals(StringPool.Get(~-1906676256 ^ 1906675461)) ? "" : CashFlowSaveTime;
            }
            return CashFlowSaveTime;
        }

        /// <summary>
        /// Uncached, with a pooled date string as the fallback. Both the stored value and the
        /// fallback must parse with Convert.ToDateTime, or this throws.
        /// </summary>
        public static DateTime GetLastDBVACUUMDate()
        {
            Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.LastDBVACUUMDate);
            if (param != null)
            {
                return Convert.ToDateTime(param.Keyvalue);
            }
            return Convert.ToDateTime(StringPool.Get(-1237288466 ^ -1237240214));
        }

        /// <summary>
        /// The value is normalised to trimmed text or "", so the field is never null after the
        /// first call and the database is not read again.
        /// </summary>
        public static string GetAlternateDomainName()
        {
            if (AlternateDomainName == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.AlternateDomainName);
                if (param != null)
                {
                    AlternateDomainName = param.Keyvalue;
                }
            }
            AlternateDomainName = string.IsNullOrWhiteSpace(AlternateDomainName) ? "" : AlternateDomainName.Trim();
            return AlternateDomainName;
        }

        /// <summary>
        /// Rebuilds the server URL constants from the stored domain, or from
        /// Constants.DefaultDomainName when there is none. A non-blank WMURL setting then overrides
        /// the base of TakeOutURI only. This must run before any request that uses these constants.
        /// </summary>
        public static void SetSeverURI()
        {
            Sysparms domainParam = DbService.GetParams(0L, Constants.LastDomainName);
            // The stored domain is trimmed. A missing row uses the default as it is.
            Constants.SERVER_DOMAIN_NAME = domainParam == null ? Constants.DefaultDomainName : domainParam.Keyvalue.Trim();
            Constants.SERVER_URL = Constants.SERVER_DOMAIN_NAME + StringPool.Get(-515757550 >> 5 ^ -16110492);
            Constants.TakeOutURI = Constants.SERVER_DOMAIN_NAME + StringPool.Get(258866693 ^ -2012454401 ^ -2023698348);
            Constants.PosSSOURI = Constants.SERVER_DOMAIN_NAME + StringPool.Get(-334522638 ^ -334571204);
            Sysparms takeOutParam = DbService.GetParams(0L, Constants.WMURL);
            if (takeOutParam != null && !string.IsNullOrWhiteSpace(takeOutParam.Keyvalue))
            {
                // Only TakeOutURI is overridden. SERVER_URL and PosSSOURI keep the domain chosen
                // above.
                Constants.TakeOutURI = takeOutParam.Keyvalue.Trim() + StringPool.Get(unchecked(-(-1726033777)) ^ 1725980895);
            }
        }

        public static string GetHandOverPrintALLTypeFlag()
        {
            string flag = StringPool.Get(~-74286402 ^ 74292825);
            Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.HandOverPrintALLType);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// 上次交班打印到的账单 ID；未记录时为 0
        /// </summary>
        public static long GetHandOverPrintMasterID()
        {
            long id = 0;
            Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.HandOverPrintMasterID);
            if (param != null)
            {
                // TryParse sets id to 0 when the stored text is not a valid long, so a malformed
                // value also counts as 0.
                long.TryParse(param.Keyvalue, out id);
            }
            return id;
        }

        public static string GetHandOverPrintALLProductFlag()
        {
            string flag = StringPool.Get(451824431 ^ 451825719);
            Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.HandOverPrintALLProduct);
            if (param != null)
            {
                flag = param.Keyvalue;
            }
            return flag;
        }

        /// <summary>
        /// Defaults to 1. A null login store id skips the lookup and returns 1. A stored value that
        /// is not an integer throws from int.Parse.
        /// </summary>
        public static int GetProcessRenderMode()
        {
            int mode = 1;
            string storeId = GetLoginStoreId();
            // Only null is guarded. An empty or non-numeric store id still reaches long.Parse.
            if (storeId != null)
            {
                Sysparms param = DbService.GetParams(long.Parse(storeId), StringPool.Get(427746888 ^ 427796902));
                if (param != null)
                {
                    mode = int.Parse(param.Keyvalue);
                }
            }
            return mode;
        }

        /// <summary>
        /// The id combines the device code, the current time in a pooled format and five random
        /// characters. Ids made in the same formatted time on one device still differ in their
        /// random tail.
        /// </summary>
        public static string GetVarcharPrimaryID()
        {
            return GetDeviceCode(AppGlobal.SID) + DateTime.Now.ToString(StringPool.Get(-79274683 ^ -2018818130 ^ 2095862617)) + GetRandomString(5);
        }

        /// <summary>
        /// Starts the pooled repair program from the application directory, then queues an
        /// application shutdown on the UI dispatcher. It does not wait for the repair program. If
        /// Process.Start throws, the shutdown is not queued.
        /// </summary>
        public static void RepairDataBase()
        {
            LogHelper.NotesToFile(StringPool.Get(1223298926 ^ 1223384954));
            Process process = new Process();
            process.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + StringPool.Get(-177202488 ^ -177124638);
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // BeginInvoke returns immediately, and the shutdown runs after work already queued on
            // the dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
        }

        /// <summary>
        /// Each character is tested on its own against the pooled pattern, and the method returns
        /// at the first match. An empty string returns false, and null throws.
        /// </summary>
        public static bool ContainChineseChar(string str)
        {
            Regex regex = new Regex(StringPool.Get(2137961983 ^ 172226751 ^ 1965825288));
            foreach (char ch in str)
            {
                if (regex.IsMatch(ch.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetDeliverGetSmsFlag()
        {
            if (DeliverGetSmsFlag == null)
            {
                Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.DeliverGetSmsFlag);
                if (param != null)
                {
                    DeliverGetSmsFlag = param.Keyvalue;
                }
            }
            DeliverGetSmsFlag = string.IsNullOrWhiteSpace(DeliverGetSmsFlag) ? StringPool.Get(unchecked(272304374 + -1430059478) ^ -1157754310) : DeliverGetSmsFlag;
            return DeliverGetSmsFlag;
        }

        public static ObservableCollection<datagridStatusInfo> GetMemberOverDrawList()
        {
            ObservableCollection<datagridStatusInfo> list = new ObservableCollection<datagridStatusInfo>();
            list.Add(new datagridStatusInfo(0, StringPool.Get(-503318854 ^ -503404840), StringPool.Get(558801887 ^ 558887869)));
            list.Add(new datagridStatusInfo(1, StringPool.Get(-1301378855 ^ -1301292883), StringPool.Get(-904818320 ^ -904871676)));
            return list;
        }

        /// <summary>
        /// Downloads a page and decodes it with the named encoding. One pooled header is added, and
        /// the default credentials are used. Any failure, including an unknown encoding name,
        /// returns "".
        /// </summary>
        public static string HttpGetPageHtml(string url, string encoding)
        {
            string html = string.Empty;
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The encoding is resolved inside the try, so an invalid name ends up in the
                    // empty-result path.
                    Encoding pageEncoding = Encoding.GetEncoding(encoding);
                    client.Headers.Add(StringPool.Get(1609293630 ^ 1609207738), StringPool.Get(-856794977 ^ -856750077));
                    client.Credentials = CredentialCache.DefaultCredentials;
                    byte[] data = client.DownloadData(url);
                    html = pageEncoding.GetString(data);
                }
            }
            catch (Exception)
            {
            }
            return html;
        }

        /// <summary>
        /// Returns the first match of a pooled pattern in the page and logs it, or "" when there is
        /// no match. A null page throws from Regex.Match.
        /// </summary>
        public static string GetIPFromHtml(string pageHtml)
        {
            string pattern = StringPool.Get(258866693 ^ -2012454401 ^ -2023698816);
            string ip = "";
            Match match = Regex.Match(pageHtml, pattern);
            if (match.Success)
            {
                ip = match.Value;
                LogHelper.NotesToFile(StringPool.Get(~-967877185 ^ 967962632) + ip);
            }
            return ip;
        }

        /// <summary>
        /// Fetches a fixed pooled URL with a fixed pooled encoding, then extracts the address from
        /// the page.
        /// </summary>
        public static string GetIPFromHtml()
        {
            string html = HttpGetPageHtml(StringPool.Get(-473971603 ^ -474049019), StringPool.Get(~-638688398 ^ 638635585));
            return GetIPFromHtml(html);
        }

        /// <summary>
        /// Uses the cached field first, then the stored row, then a live page lookup. When the
        /// lookup fails, "" is cached, so the web request is tried at most once per run unless
        /// RefreshExternalIPAddress is called. With innerIPFlag set, a blank external address falls
        /// back to the local address.
        /// </summary>
        public static string GetExternalIPAddress(bool innerIPFlag)
        {
            if (ExternalIPAddress == null)
            {
                Sysparms param = DbService.GetParams(AppGlobal.SID, Constants.ExternalIPAddress);
                if (param != null)
                {
                    ExternalIPAddress = param.Keyvalue;
                }
            }
            // This runs only when both the field and the stored row were empty. A successful
            // refresh has already set and stored the address.
            if (ExternalIPAddress == null)
            {
                string ip = RefreshExternalIPAddress();
                if (!string.IsNullOrWhiteSpace(ip))
                {
                    ExternalIPAddress = ip;
                }
                else
                {
                    ExternalIPAddress = "";
                }
            }
            // The fallback to the local address is returned but not cached, so ExternalIPAddress
            // stays "".
            if (innerIPFlag && string.IsNullOrWhiteSpace(ExternalIPAddress))
            {
                return GetIPAddress();
            }
            return ExternalIPAddress;
        }

        /// <summary>
        /// Performs a live lookup. Only a non-blank result replaces the cached field and is stored
        /// under the current store. A blank result leaves both unchanged and is returned as it is.
        /// </summary>
        public static string RefreshExternalIPAddress()
        {
            string ip = GetIPFromHtml();
            // Not storing blank results keeps a failed lookup from overwriting a good stored
            // address.
            if (!string.IsNullOrWhiteSpace(ip))
            {
                ExternalIPAddress = ip;
                Sysparms param = new Sysparms(AppGlobal.SID, Constants.ExternalIPAddress, ip);
                DbService.InsertSysParams(param);
            }
            return ip;
        }

        /// <summary>
        /// A blank value becomes a pooled default, and any other value is trimmed. The result is
        /// cached, so the database is read at most once unless SetRegistByInfo sets the field.
        /// </summary>
        public static string GetPayPluginSetup()
        {
            if (PayPlugIn_Setup == null)
            {
                Sysparms param = DbService.GetParams(0L, Constants.PayPlugIn_Setup);
                if (param != null)
                {
                    PayPlugIn_Setup = param.Keyvalue;
                }
            }
            PayPlugIn_Setup = string.IsNullOrWhiteSpace(PayPlugIn_Setup) ? StringPool.Get(677100924 ^ -908260886 ^ -511268468) : PayPlugIn_Setup.Trim();
            return PayPlugIn_Setup;
        }

        /// <summary>
        /// The database is re-read whenever the field is blank. After a value or the pooled default
        /// is assigned, later calls return it directly. SetRegistByInfo may set the field first.
        /// </summary>
        public static string GetStopWXPayByRegFlag()
        {
            if (string.IsNullOrWhiteSpace(StopWXPayRegFlag))
            {
                Sysparms param = DbService.GetParams(0L, Constants.StopWXPayRegFlag);
                if (param != null)
                {
                    StopWXPayRegFlag = param.Keyvalue;
                }
            }
            StopWXPayRegFlag = string.IsNullOrWhiteSpace(StopWXPayRegFlag) ? StringPool.Get(1014093560 ^ 1014090722) : StopWXPayRegFlag;
            return StopWXPayRegFlag;
        }

        public static string GetPreventComGetDataFlag()
        {
            if (string.IsNullOrWhiteSpace(PreventComGetDataFlag))
            {
                Sysparms param = DbService.GetParams(0L, Constants.PreventComgetdata);
                if (param != null)
                {
                    PreventComGetDataFlag = param.Keyvalue;
                }
            }
            PreventComGetDataFlag = string.IsNullOrWhiteSpace(PreventComGetDataFlag) ? StringPool.Get(1014093560 ^ 1014090722) : PreventComGetDataFlag;
            return PreventComGetDataFlag;
        }

        /// <summary>
        /// Runs only when the platform is EnumPaymentPlatform.LeShua and the plugin setup equals a
        /// pooled value. The host is pinged, and if the replying address starts with either pooled
        /// prefix, a message is shown and PaymentPlatform is set to None. Every exception is
        /// logged.
        /// </summary>
        public static void PingLeShuaURL()
        {
            if (PaymentPlatform != EnumPaymentPlatform.LeShua)
            {
                return;
            }
            // This uses GetPayPluginSetup, so the check sees values delivered by SetRegistByInfo
            // without a database read.
            if (GetPayPluginSetup() != StringPool.Get(-346378035 ^ -346379307))
            {
                return;
            }
            try
            {
                string url = "";
                string host = "";
                if (!string.IsNullOrWhiteSpace(AppGlobal.SysParainfo.LeShuaServerType))
                {
                    string serverType = AppGlobal.SysParainfo.LeShuaServerType;
                    if (serverType == StringPool.Get(-1995282544 ^ -1995277176))
                    {
                        url = LeshuaService.GetLePosPayURL1();
                    }
                    else if (serverType == StringPool.Get(-546624155 ^ -546621585))
                    {
                        url = LeshuaService.GetLePosPayURL2();
                    }
                    else if (serverType == StringPool.Get(1927668741 ^ 1927618527))
                    {
                        url = LeshuaService.GetLePosPayURL3();
                    }
                }
                if (!string.IsNullOrWhiteSpace(url))
                {
                    // The host is the text between index 8 and the first pooled marker found from
                    // index 8 onward. A URL shorter than 8 characters makes IndexOf throw, which
                    // the handler below logs.
                    int end = url.IndexOf(StringPool.Get(unchecked(-91352728 + 1410979662) ^ 1319569416), 8, url.Length - 8);
                    if (end > 0)
                    {
                        host = url.Substring(8, end - 8);
                    }
                }
                // A blank server type, an unrecognised type, or a URL without the marker falls
                // back to a pooled host.
                if (string.IsNullOrWhiteSpace(host))
                {
                    host = StringPool.Get(349566984 ^ 349481694);
                }
                Ping ping = new Ping();
                LogHelper.NotesToFile(StringPool.Get(677100924 ^ -908260886 ^ -511187052) + host);
                // The ping waits up to 3000 ms. A timeout returns a non-success status, not an
                // exception, and leaves the platform unchanged.
                PingReply reply = ping.Send(host, 3000);
                LogHelper.NotesToFile(StringPool.Get(677100924 ^ -908260886 ^ -511187016));
                if (reply.Status == IPStatus.Success)
                {
                    string address = reply.Address.ToString();
                    if (!string.IsNullOrWhiteSpace(address))
                    {
                        // Only the start of the textual reply address is compared with the two
                        // pooled prefixes.
                        if (address.StartsWith(StringPool.Get(unchecked(1660839907 - -2132043019) ^ -502030406)) || address.StartsWith(StringPool.Get(2034057018 ^ 2034003026)))
                        {
                            ZalroDex.Controls.CMessageBox.Show(StringPool.Get(-715587513 << 6 ^ 1447117494));
                            LogHelper.NotesToFile(StringPool.Get(730917450 ^ 730970596) + address);
                            // After this, CloseOrder returns -1 for every call, and later calls to
                            // this method return at the first check, until SetPaymentPlatform runs
                            // again.
                            PaymentPlatform = EnumPaymentPlatform.None;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StringPool.Get(572543690 ^ -117857758 ^ -623336692) + ex.ToString());
            }
        }

        /// <summary>
        /// The constructor does nothing. All state lives in the static fields below.
        /// </summary>
        public BaseService()
        {
        }

        /// <summary>
        /// The login and device fields below are the caches the lazy getters fill. A null value
        /// means the getter has not yet found a row, and setting one directly makes its getter skip
        /// the database.
        /// </summary>
        public static string LoginStoreId = null;
        public static string LoginStoreName = null;
        public static string Loginvendorcode = null;
        public static string LoginStoreCode = null;
        public static string LoginParentStoreId = null;
        public static string LoginShort = null;
        public static string LoginAccount = null;
        public static string LoginUserId = null;
        public static string LoginUserCode = null;
        public static string LoginUserName = null;
        public static string DeviceCode = null;
        public static string DeviceID = null;
        /// <summary>
        /// This is filled once by GetSysAuth, with one entry per EnumSysAuth field. An entry's
        /// position plus one is the code stored in the authority setting.
        /// </summary>
        private static List<authinfo> authList = new List<authinfo>();
        public static string WoSaiTerminalSn = null;
        public static string WoSaiTerminalKey = null;
        public static string LoginCode = null;
        public static string PassWord = null;
        public static string Expiration = null;
        /// <summary>
        /// GetMinDiscount neither reads nor writes this field. It returns the stored setting, or 0.
        /// </summary>
        public static decimal MinDiscount = 100m;
        public static string HWUniqueID = null;
        public static string HWUniqueIDOrg = null;
        public static string HWIPAddress = null;
        public static string ExternalIPAddress = null;
        public static string ICCardAuthCode = null;
        public static string AdminFlag = null;
        public static string LoginPermission = null;
        public static string SuperAdminFlag = null;
        /// <summary>
        /// The initial value is the starting point for the comparison in GetGoodsRowCount, which
        /// re-reads the setting only while the field equals the pooled value tested there.
        /// </summary>
        public static string ShowGoodsRowCount = StringPool.Get(-1759092418 << 4 ^ 1919291130);
        /// <summary>
        /// None makes CloseOrder return -1 and PingLeShuaURL return early until SetPaymentPlatform
        /// selects a platform.
        /// </summary>
        public static EnumPaymentPlatform PaymentPlatform = EnumPaymentPlatform.None;
        public static string ShowTableMode = null;
        public static string StoreIP = null;
        public static string StorePort = null;
        public static string MainMachine = null;
        public static string LastRequestTime = null;
        public static bool IsTestVersion = false;
        public static string RechargeFlag = null;
        public static int TakeOutTypeFlag = 0;
        public static string SamePrintFlag = null;
        public static string MasterMachNo = null;
        public static string Loginvalidtime = null;
        public static bool LoginCheckIsOnline = true;
        public static string ServerDateTime = null;
        public static string PayFlag = null;
        public static string HasTerminalType = null;
        public static string WPFTabletSupport = null;
        /// <summary>
        /// This is shared by GetStoreListWithAll and GetCurrentStoreList. Both read it without
        /// copying the storeInfo objects.
        /// </summary>
        public static List<storeInfo> StoreList = new List<storeInfo>();
        public static string MealOrderLoginCode = "";
        public static bool bPrnHandOver = false;
        public static bool IsPaying = false;
        public static bool IsPayFormOpen = false;
        public static List<PrnItemSet> GlobalAllPrnItemList = new List<PrnItemSet>();
        public static bool IsDataExChangeing = false;
        /// <summary>
        /// These plugin lists are replaced with new instances or cleared in place by
        /// SetRegistByInfo, so the contents seen through an old reference depend on which of the
        /// two happened.
        /// </summary>
        public static List<string> payPlugins = new List<string>();
        public static List<string> payPlugin_taskkills = new List<string>();
        public static int DeleteSaleBySaveTimeFlag = 0;
        public static string VipPayAuthFlag = null;
        public static string CashFlowSaveTime = null;
        public static string DeliverGetSmsFlag = null;
        public static string AlternateDomainName = null;
        public static bool WhechatPayCheckSignSuccess = true;
        public static string PayPlugIn_Setup = null;
        public static string PreventComGetDataFlag = null;
        public static string StopWXPayRegFlag = null;
        public static List<string> payPlugin_signature = new List<string>();
    }
}

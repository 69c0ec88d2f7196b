/*
 * Wraps the server's form-POST API for a point-of-sale client, plus a ping that also carries
 * server-issued commands. Every form call goes through CyHttpRequest, which stamps station
 * identity fields into the caller's dictionary, signs the sorted key/value pairs with HMAC-MD5,
 * logs a masked copy and posts the form. CyHttpRequestLoading runs the same call on a LoadingWait
 * worker. CheckIsOnLine turns the ping's "IP" object into background print and table jobs, or a
 * one-time clear-and-restart. Results come back as raw strings or small status codes, and most
 * errors are logged rather than thrown.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public partial class ClientSynRequest : BaseService
{
	/// <summary>
	/// Set the first time a ClearAllData command is acted on, so later pings in the same process do
	/// not show the warning and restart again.
	/// </summary>
	private static bool clearAllDataHandled;

	public static JsonSerializerSettings JsonSeriSetting;

	public static JsonSerializerSettings JsonSeriSettingNULL;

	private static readonly string CRSEOL = "\n";

	private static readonly string CRSZero = Constants.Exception_Return_Empty;

	private static string GetSignKey()
	{
		return "SIGN_KEY_PLACEHOLDER";
	}

	private static string BuildSignString(Dictionary<string, string> dicParam)
	{
		// Sorts the pairs by key and joins them as key=value with no separator. For example
		// {b:"2", a:"1"} becomes "a=1b=2".
		IOrderedEnumerable<KeyValuePair<string, string>> orderedEnumerable = from q in dicParam
		orderby q.Key
		select q;
		StringBuilder stringBuilder = new StringBuilder();
		using (IEnumerator<KeyValuePair<string, string>> enumerator = orderedEnumerable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, string> current = enumerator.Current;
				stringBuilder.Append(current.Key + "=" + current.Value);
			}
		}
		return stringBuilder.ToString();
	}

	private static void MaskLogValue(Dictionary<string, string> dic, string name)
	{
		// Only keys that are present and have a non-empty value are replaced, so a blank password
		// still shows as blank in the log.
		if (dic.ContainsKey(name) && !string.IsNullOrEmpty(dic[name]))
		{
			dic[name] = "******";
		}
	}

	private static string HmacMd5Hex(string Key, string Value)
	{
		HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(Key));
		byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(Value));
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			// Each byte becomes two uppercase hex digits, so the 16-byte MD5 digest gives a
			// 32-character string.
			stringBuilder.Append(hash[i].ToString("X2"));
		}
		hmac.Clear();
		return stringBuilder.ToString();
	}

	public static string CyHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 0)
	{
		string signKey = GetSignKey();
		// The indexer overwrites any sid, storeid or clerkid the caller set, so the "0" values in
		// CheckMD5Sign and the ids in CheckCashierAuth are replaced here. The caller's dictionary
		// is changed in place. Dictionary.Add throws if "hwid" is already present, so callers must
		// not supply it.
		dicParam["sid"] = PosGlobal.SID.ToString();
		dicParam["storeid"] = PosGlobal.StoreID.ToString();
		dicParam["clerkid"] = BaseService.GetLoginUserId();
		dicParam.Add("hwid", BaseService.GetHWUniqueID());
		if (!dicParam.ContainsKey("mid"))
		{
			dicParam.Add("mid", Constants.POSPAYMachineSid);
		}
		// The log copy is taken before "sign" is added and is masked separately, so neither the
		// signature nor pwd/authcode values reach the log. The real dictionary is untouched by the
		// masking.
		Dictionary<string, string> logParams = new Dictionary<string, string>(dicParam);
		MaskLogValue(logParams, "pwd");
		MaskLogValue(logParams, "authcode");
		// The signature covers every field, including the stamped identity fields and the optional
		// "mid", but not "sign" itself.
		string signString = BuildSignString(dicParam);
		string sign = HmacMd5Hex(signKey, signString);
		dicParam.Add("sign", sign);
		// Keys and Values of the same unmodified dictionary enumerate in matching order, so
		// keys[i] pairs with values[i] for the form post.
		string[] keys = dicParam.Keys.ToArray();
		string[] values = dicParam.Values.ToArray();
		string logName = "";
		try
		{
			// LastIndexOf returns -1 when there is no '/', so +1 gives 0 and the whole URL is used
			// as the log name.
			logName = url.Substring(url.LastIndexOf('/') + 1);
		}
		catch
		{
		}
		bool logRequest = false;
		// Requests to the listed endpoints, including ping.aspx polled by the online checks, are
		// neither logged as request nor as response.
		if (!url.Contains("NO_LOG_URL_1") && !url.Contains("NO_LOG_URL_2") && !url.Contains("NO_LOG_URL_3") && !url.Contains("/ping.aspx") && !url.Contains("NO_LOG_URL_4"))
		{
			logRequest = true;
			LogService.NotesToFile("Request:" + logName + Environment.NewLine + JsonConvert.SerializeObject(logParams));
		}
		InitJsonSettings();
		// Zero means use the default of 100. Any other value is passed to PostForm unchanged.
		timeout = ((timeout == 0) ? 100 : timeout);
		string response = Web.Client.HttpHelper.PostForm(url, keys, values, timeout);
		if (logRequest)
		{
			LogService.NotesToFile("Response:" + logName + Environment.NewLine + response);
		}
		if (string.IsNullOrWhiteSpace(response))
		{
			LogService.NotesToFile(url + "返回值为空！");
		}
		return response;
	}

	/// <summary>
	/// 支付网关：JSON 正文 POST，请求头 Authorization 为 "sn sign"；出错时返回空串。
	/// </summary>
	public static string HttpPost(string url, string body, string sn, string sign, int timeout = 0)
	{
		string result = "";
		try
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "POST";
			request.ContentType = "application/json";
			request.Headers.Add("Authorization", sn + " " + sign);
			// Timeout is given in seconds and converted to milliseconds; 0 gives 100 s, which is
			// 100000 ms.
			request.Timeout = ((timeout == 0) ? 100 : timeout) * 1000;
			byte[] data = Encoding.UTF8.GetBytes(body);
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(data, 0, data.Length);
			}
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			{
				result = reader.ReadToEnd();
			}
		}
		catch (Exception ex)
		{
			LogService.NotesToFile(url + "请求出错：" + ex.Message);
		}
		return result;
	}

	public static string CyHttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
	{
		string httpResult = null;
		if (string.IsNullOrWhiteSpace(loadingtext))
		{
			loadingtext = "Loading";
		}
		// A timeout of 0 is replaced with Constants.HttpTimeOut before it is handed to
		// CyHttpRequest.
		timeout = ((timeout == 0) ? Constants.HttpTimeOut : timeout);
		LoadingWait loadingWait = new LoadingWait(loadingtext, false, false, 0, false);
		loadingWait.BWAsyn.DoWork += delegate
		{
			httpResult = CyHttpRequest(url, dicParam, timeout);
		};
		loadingWait.RunBWAsyn();
		TimeOutService timeOutService = new TimeOutService(1);
		// Spins until the TimeOutService reports a timeout or the worker has set httpResult. A
		// fast response is therefore returned without the dialog ever showing.
		while (!timeOutService.isTimeOut() && httpResult == null)
		{
		}
		// The dialog is shown only if no result has arrived. A false dialog result gives "".
		// Otherwise httpResult is returned as it stands at that moment.
		if (httpResult == null && loadingWait.ShowDialog() == false)
		{
			return "";
		}
		return httpResult;
	}

	public static bool isSuccess(JObject obj)
	{
		JToken jToken = obj["F_Success"];
		// Success means the F_Success token's text is exactly "00". A missing token or any other
		// code counts as failure.
		if (jToken != null && "00".Equals(jToken.ToString()))
		{
			return true;
		}
		return false;
	}

	private static void InitJsonSettings()
	{
		// Both settings are created lazily once and shared. The NULL variant also drops null
		// members as well as default values.
		if (JsonSeriSetting == null)
		{
			JsonSeriSetting = new JsonSerializerSettings();
			JsonSeriSetting.DefaultValueHandling = DefaultValueHandling.Ignore;
		}
		if (JsonSeriSettingNULL == null)
		{
			JsonSeriSettingNULL = new JsonSerializerSettings();
			JsonSeriSettingNULL.DefaultValueHandling = DefaultValueHandling.Ignore;
			JsonSeriSettingNULL.NullValueHandling = NullValueHandling.Ignore;
		}
	}

	public static void RequestError(string url, string msg, bool showmsg = true)
	{
		// The log entry is always written. The message box appears only when showmsg is true and
		// msg is not blank.
		if (showmsg && !string.IsNullOrWhiteSpace(msg))
		{
			CMessageBox.Show(msg);
		}
		LogService.NotesToFile(url + "请求出错：" + msg);
	}

	public static void CheckMD5Sign()
	{
		try
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("storeid", "0");
			dictionary.Add("sid", "0");
			dictionary.Add("clerkid", "0");
			string url = Constants.SERVER_URL + "/does-download-sign-exist.aspx";
			// The raw response is shown in a message box. Any exception is swallowed, so a failure
			// shows nothing.
			string str = CyHttpRequest(url, dictionary, 0);
			CMessageBox.Show(str);
		}
		catch
		{
		}
	}

	public static bool JustCheckIsOnLine()
	{
		bool result = false;
		try
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string url = Constants.SERVER_URL + "/ping.aspx";
			string response = CyHttpRequest(url, dictionary, 0);
			if (!string.IsNullOrWhiteSpace(response))
			{
				JObject jObject = (JObject)JsonConvert.DeserializeObject(response);
				if (isSuccess(jObject))
				{
					// result is set before the server time is parsed. If F_ServerTime is missing
					// or unparsable, the catch logs it and the method still returns true.
					result = true;
					DateTime dateTime = Convert.ToDateTime(jObject["F_ServerTime"].ToString());
					LogService.NotesToFile("ServerTime:" + dateTime.ToString("yyyyMMddHHmmssfff"));
					BaseService.ServerDateTime = dateTime.ToString("yyyyMMddHHmmssfff");
				}
			}
		}
		catch (Exception ex)
		{
			LogService.NotesToFile("获得服务器时间出错：" + ex.Message);
		}
		return result;
	}

	public static bool CheckIsOnLine()
	{
		bool result = false;
		try
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string url = Constants.SERVER_URL + "/ping.aspx";
			string response = CyHttpRequest(url, dictionary, 0);
			if (!string.IsNullOrWhiteSpace(response))
			{
				JObject jObject = (JObject)JsonConvert.DeserializeObject(response);
				if (isSuccess(jObject))
				{
					result = true;
					// The server time is stored as a 17-digit yyyyMMddHHmmssfff string.
					BaseService.ServerDateTime = Convert.ToDateTime(jObject["F_ServerTime"].ToString()).ToString("yyyyMMddHHmmssfff");
					// If "IP" is absent, commands is null and the next lookup throws. The catch
					// then logs the error and calls DeleteBigLogFile, while result stays true.
					JObject commands = (JObject)jObject["IP"];
					int newPMPrintCmd = 0;
					if (commands["NewPrintCmd"] != null && !string.IsNullOrWhiteSpace(commands["NewPrintCmd"].ToString()))
					{
						// int.Parse throws on non-numeric text, which sends control to the outer
						// catch and skips every later command in this response.
						int newPrintCmd = int.Parse(commands["NewPrintCmd"].ToString());
						// Barcode-dish table generation starts only for a positive count, when no
						// generation is already running, on the main machine ("1"), and outside a
						// data exchange. It runs on its own STA background thread.
						if (newPrintCmd > 0 && !TableService.GenBarCodeDishWorking && BaseService.GetMainMachine(PosGlobal.SID) == "1" && !BaseService.IsDataExChangeing)
						{
							Thread genThread = new Thread((ThreadStart)delegate
							{
								TableService.GenTableByBarCodeDish();
							});
							genThread.SetApartmentState(ApartmentState.STA);
							genThread.IsBackground = true;
							genThread.Start();
						}
					}
					newPMPrintCmd = 0;
					if (commands["NewPMPrintCmd"] != null && !string.IsNullOrWhiteSpace(commands["NewPMPrintCmd"].ToString()))
					{
						newPMPrintCmd = int.Parse(commands["NewPMPrintCmd"].ToString());
					}
					List<int> tablePrintCmds = new List<int>();
					if (commands["TablePrintCmd"] != null && !string.IsNullOrWhiteSpace(commands["TablePrintCmd"].ToString()))
					{
						// TablePrintCmd must be a JSON array of integers; each element is
						// converted with Convert.ToInt32.
						JArray jArray = (JArray)commands["TablePrintCmd"];
						foreach (JToken current in jArray)
						{
							tablePrintCmds.Add(Convert.ToInt32(current));
						}
					}
					// Printing runs only in table mode 1 (main machine); a positive NewPMPrintCmd
					// starts the thread even with no table ids, and then nothing is printed.
					if ((newPMPrintCmd > 0 || tablePrintCmds.Count > 0) && BaseService.GetShowTableMode(PosGlobal.SID) == ((int)ZalroDex.Service.ShowTableMode.Sqlite).ToString())
					{
						Thread printThread = new Thread((ThreadStart)delegate
						{
							try
							{
								// The first exception ends the loop, so the remaining tables in
								// the list are not printed; only the message is logged.
								foreach (int tableId in tablePrintCmds)
								{
									TablePrintServices.DoTablePrint(tableId);
								}
							}
							catch (Exception exception)
							{
								LogService.NotesToFile(exception.Message);
							}
						});
						printThread.SetApartmentState(ApartmentState.STA);
						printThread.IsBackground = true;
						printThread.Start();
					}
					if (commands["BarCodeTableCmd"] != null && !string.IsNullOrWhiteSpace(commands["BarCodeTableCmd"].ToString()))
					{
						int barCodeTableCmd = int.Parse(commands["BarCodeTableCmd"].ToString());
						// Barcode table payment is triggered only on the main machine in Sqlite
						// table mode, outside a data exchange, and only when MainPage exists.
						if (barCodeTableCmd > 0 && BaseService.GetMainMachine(PosGlobal.SID) == "1" && BaseService.GetShowTableMode(PosGlobal.SID) == ((int)ZalroDex.Service.ShowTableMode.Sqlite).ToString() && !BaseService.IsDataExChangeing && PosGlobal.MainPage != null)
						{
							PosGlobal.MainPage.RunBarcodeTablePayBWorker();
						}
					}
					if (commands["ClearAllData"] != null && !string.IsNullOrWhiteSpace(commands["ClearAllData"].ToString()))
					{
						int clearAllData = int.Parse(commands["ClearAllData"].ToString());
						// Only the value 1 acts. The flag is set before the modal warning, so no
						// later ping can start a second clear.
						if (clearAllData == 1 && !clearAllDataHandled)
						{
							clearAllDataHandled = true;
							CMessageBox.Show(Constants.DeleteAllDataReStartWarning);
							LogService.NotesToFile(Constants.DeleteAllDataReStartWarning);
							PosGlobal.Exit();
							// After PosGlobal.Exit, a new process is launched from the executing
							// assembly's own path.
							Process.Start(Assembly.GetExecutingAssembly().Location);
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			LogService.NotesToFile("与服务器连接出错：" + ex.Message);
			BaseService.DeleteBigLogFile();
		}
		return result;
	}

	public static int CheckCashierAuth(string user, string pwd, string discount, string authcode, string code)
	{
		// Returns -1 when the response is empty or any exception occurs, 0 when the server refuses
		// and its Message is shown, and 1 on success.
		int result = -1;
		try
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// These clerkid and storeid values are overwritten by CyHttpRequest with values from
			// the same sources. pwd and authcode are masked in the request log.
			dictionary.Add("clerkid", BaseService.GetLoginUserId());
			dictionary.Add("storeid", PosGlobal.StoreID.ToString());
			dictionary.Add("user", user);
			dictionary.Add("pwd", pwd);
			dictionary.Add("discount", discount);
			dictionary.Add("authcode", authcode);
			dictionary.Add("@code", code);
			string url = Constants.SERVER_URL + "/checkcashierauth.aspx";
			string response = CyHttpRequest(url, dictionary, 0);
			if (!string.IsNullOrWhiteSpace(response))
			{
				JObject jObject = (JObject)JsonConvert.DeserializeObject(response);
				if (!isSuccess(jObject))
				{
					CMessageBox.Show(jObject["Message"].ToString());
					result = 0;
				}
				else
				{
					result = 1;
				}
			}
			else
			{
				result = -1;
			}
		}
		catch
		{
		}
		return result;
	}
}

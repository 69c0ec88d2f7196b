// Other names the code uses for the one session holder (GlobalData) and the one logger (LogHelper).
global using AppGlobal = ZalroDex.GlobalData;
global using GlobalVariables = ZalroDex.GlobalData;
global using GlobalInfo = ZalroDex.GlobalData;
global using GlobalAppData = ZalroDex.GlobalData;

global using Log4NetService = ZalroDex.LogHelper;
global using LogUtils = ZalroDex.LogHelper;
global using NotesController = ZalroDex.LogHelper;
global using FileHelper = ZalroDex.LogHelper;
global using LogService = ZalroDex.LogHelper;
global using Log = ZalroDex.LogHelper;
global using Notes = ZalroDex.LogHelper;
global using LogTextHelper = ZalroDex.LogHelper;
global using File2 = ZalroDex.LogHelper;
global using NoteUtil = ZalroDex.LogHelper;
global using Helpers = ZalroDex.LogHelper;
global using Outmsg = ZalroDex.LogHelper;
global using NotesService = ZalroDex.LogHelper;
global using LogNet = ZalroDex.LogHelper;
global using OperateIniFile = ZalroDex.LogHelper;
global using LogInfo2 = ZalroDex.LogHelper;
global using LogFileHelper = ZalroDex.LogHelper;
global using NLogHelper = ZalroDex.LogHelper;
global using TxtFileHelper = ZalroDex.LogHelper;
global using ReportControl = ZalroDex.LogHelper;
global using CIniTool = ZalroDex.LogHelper;
global using MyLog = ZalroDex.LogHelper;
global using NotesHelper = ZalroDex.LogHelper;
global using LogUtil = ZalroDex.LogHelper;
global using DebugHelper = ZalroDex.LogHelper;
global using CLog = ZalroDex.LogHelper;
global using VmPosOperation = ZalroDex.LogHelper;
global using LogBase = ZalroDex.LogHelper;
global using NotesLogger = ZalroDex.LogHelper;
global using LogFiler = ZalroDex.LogHelper;
global using GQNotesHelper = ZalroDex.LogHelper;
global using FileUtilClass = ZalroDex.LogHelper;
global using DebugFileUtil = ZalroDex.LogHelper;
global using TransitoryClass = ZalroDex.LogHelper;
global using NotesHelperHelper = ZalroDex.LogHelper;
global using Logger = ZalroDex.LogHelper;
global using FileService = ZalroDex.LogHelper;
global using ErrorHandler = ZalroDex.LogHelper;
global using PosLogProcess = ZalroDex.LogHelper;

namespace Diagnostics2
{
    /// <summary>
    /// The logger under the name some files use.
    /// </summary>
    class FileLogger : ZalroDex.LogHelper
    {
    }
}


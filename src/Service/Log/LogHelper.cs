/*
 * Routes errors and operation events to log4net loggers whose names come from app settings, looked
 * up with keys returned by hheRtKlwyHj. The two global handlers feed WriteLog, which logs to one
 * named logger and then hands the exception text to NotesToFile. Each method skips its logger when
 * the matching setting is missing or blank, so each logger is switched on or off by configuration.
 * The operation and note methods carry their content in log4net MDC values set right before an
 * Info call with an empty message.
 */
using System;
using System.Configuration;

namespace ZalroDex
{
    class LogHelper
    {
        #region 全局异常和错误处理
        /// <summary>
        /// 未捕获异常的处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)   //全局异常
        {
            // ExceptionObject is typed as object and may hold something other than an Exception;
            // such values are not logged.
            if (e.ExceptionObject is Exception)
            {
                WriteLog(e.ExceptionObject as Exception);
            }
        }

        public static void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                WriteLog(e.Exception);
                // Marking the exception handled keeps WPF from ending the application after this
                // handler returns.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // If logging the first exception throws, that second exception is logged instead
                // and Handled stays unset.
                WriteLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// 写入系统记录
        /// </summary>
        /// <param name="ex"></param>
        public static void WriteLog(Exception ex)
        {
            string loggerName = ConfigurationManager.AppSettings[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1293099474 ^-1293356836)];
            if (!string.IsNullOrWhiteSpace(loggerName))
            {
                var logger = log4net.LogManager.GetLogger(loggerName);
                logger.Error(ex.Message, ex);
            }
            // This runs whether or not the logger above was configured, because NotesToFile makes
            // its own setting check.
            NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(160258353 ^ 160003637) + ex.ToString());

        }

        /// <summary>
        /// 写入指定操作记录
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="detail"></param>
        public static void WriteOperationLog(string operation, string detail)
        {
            string loggerName = ConfigurationManager.AppSettings[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-177202488 ^ -176933410)];
            if (!string.IsNullOrWhiteSpace(loggerName))
            {
                var logger = log4net.LogManager.GetLogger(ConfigurationManager.AppSettings[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558533833)]);
                // MDC values belong to the current thread, so they must be set on this thread
                // before the Info call that reads them. Values from an earlier call stay in place
                // until they are overwritten.
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(931777023 ^932046547), operation);
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^1635740240 ^-492711566), detail);
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223565364), ZalroDex.Service.BaseService.GetLoginUserId());
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74033707), DateTime.Now.ToString(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755533045)));
                // The message is empty, so the record's content comes from the MDC values set
                // above.
                logger.Info("");
            }
        }


        /// <summary>
        /// 写入系统记录
        /// </summary>
        /// <param name="message"></param>
        public static void NotesToFile(string message)
        {
            var messageLog = ConfigurationManager.AppSettings[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(260099690 ^260366830)];
            if (!string.IsNullOrWhiteSpace(messageLog))
            {
                var logger = log4net.LogManager.GetLogger(messageLog);
                // This follows the same MDC pattern as WriteOperationLog, with the whole message
                // in one value.
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^778587974), message);
                logger.Info("");
            }
        }
        /// <summary>
        /// 写入系统记录
        /// </summary>
        /// <param name="message"></param>
        public static void NotesToFile2(string message)
        {
            // This works like NotesToFile but uses its own setting and MDC keys, so it can write
            // to a separate logger.
            var messageLog = ConfigurationManager.AppSettings[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(808104786 ^ 808361186)];
            if (!string.IsNullOrWhiteSpace(messageLog))
            {
                var logger = log4net.LogManager.GetLogger(messageLog);
                log4net.MDC.Set(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357823449), message);
                logger.Info("");
            }
        }

    }
}

using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System.Runtime.InteropServices;

namespace LanneVex.Core
{
    /// <summary>
    /// The Logger class globally provides a static Log message which
    /// will write the application's log.
    /// </summary>
    /// 
    public static class Logger
    {
        /// <summary>
        /// Updated logging function. Used to log both exception and additional
        /// data.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Log(Exception exception, string additionalData = null)
        {
            // The method is synchronized on the type, so concurrent callers append whole entries
            // one at a time. The outer catch means logging never throws into a caller.
            try {
                // With neither an exception nor text, no entry is written, not even a timestamp.
                if (exception == null && String.IsNullOrEmpty(additionalData)) {
                    return;
                }

                // First write timestamp header
                string logBuffer = $"UTC Timestamp: {DateTime.UtcNow}{Environment.NewLine}";

                // If available, output full exception information and stack trace
                if (exception != null) {
                    string exceptionData = exception.ToString();
                    logBuffer += $"Exception: {exceptionData}{Environment.NewLine}";
                }

                // If available, output additional data
                if (!String.IsNullOrEmpty(additionalData)) {
                    logBuffer += $"Additional data: {additionalData}{Environment.NewLine}";
                }

                // Make sure log entry ends with delimiter characters
                if (!logBuffer.EndsWith("---")) {
                    if (logBuffer.EndsWith(Environment.NewLine)) {
                        logBuffer += $"---{Environment.NewLine}";
                    } else {
                        logBuffer += $"{Environment.NewLine}---{Environment.NewLine}";
                    }
                }

                // Write log buffer all at once
                string filePath = Assembly.GetEntryAssembly().Location;
                // The log sits beside the entry assembly whatever the working directory. If that
                // path cannot be found or the file cannot be written, the entry is silently lost.
                File.AppendAllText(Path.Combine(Path.GetDirectoryName(filePath), "LanneVexAgent.log"), logBuffer);
            }
            catch {
                // Can't log :(
            }
        }

        public static void LogWithStackTrace(string message) {
            // Captures the current stack as the exception's message, so the call path is logged
            // without anything being thrown.
            Log(new Exception(Environment.StackTrace), message);
        }

        public static string LogLastWin32Error() {
            // Must run straight after the failing native call, before other calls replace the
            // code. For code 5 the text starts "0x5 (5) - ".
            int errorCode = Marshal.GetLastWin32Error();
            string errorMessage = new System.ComponentModel.Win32Exception(errorCode).Message;
            string detailedMessage = $"last Win32 error code is 0x{errorCode.ToString("X")} ({errorCode}) - {errorMessage}";
            Logger.Log(null, additionalData: detailedMessage);
            return errorMessage;
        }
    }
}

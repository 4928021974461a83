/*
 * Appends error text to App_Data/error.log under the application's base directory, one line per
 * call with the local time in front. The Exception overload logs the exception's full ToString
 * text through the string overload.
 */
using System;
using System.IO;

namespace QuasaLia.WACommon.Log
{
    /// <summary>
    /// Appends errors to App_Data/error.log of the site.
    /// </summary>
    public static class Logger
    {
        private static readonly object sync = new object();

        public static void WriteErrorLog(Exception ex)
        {
            WriteErrorLog(ex.ToString());
        }

        public static void WriteErrorLog(string message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            // The lock serializes appends from concurrent requests. CreateDirectory does nothing
            // when the folder already exists.
            lock (sync)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "error.log"), DateTime.Now + " " + message + Environment.NewLine);
            }
        }
    }
}

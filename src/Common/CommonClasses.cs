/*
 * Sends error reports to a remote service, capitalises text for English language codes, and holds
 * shared static state. TextUpdate catches its own failures and forwards them through ReportError.
 * ReportError skips the call when Constants.IsInternetOn is false and swallows any exception, so
 * reporting never throws to callers.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Locations;
using Android.Media;
using Android.Widget;

namespace RenviTo.Common
{
    public static class ReportError
    {
        public static void SendError(string subject, string body)
        {
            try
            {
                if (Constants.IsInternetOn)
                {
                    var myservice1 = new net.azurewebsites.wcftxttospeech.BasicHttpsBinding_IService3_Reminder();
                    try
                    {
                        // The body starts with device info and app version, separated by HTML line
                        // breaks.
                        myservice1.DoWork(subject, Constants.DeviceInfo + "<br /><br />App Version- " + Constants.AppVersion + "<br /><br />" + body);
                    }
                    finally
                    {
                        // The client is released whether or not the call failed.
                        myservice1.Abort();
                        myservice1.Dispose();
                    }
                }
            }
            catch (Exception e1)
            {
                var errorBody = e1.ToString() + "<br /><br />" + Convert.ToString(e1.Message) + "<br /><br />" + Convert.ToString(e1.StackTrace) + "<br /><br />" + Convert.ToString(e1.Source);
            }
        }
    }

    internal class TextUpdate
    {
        public static string Update(string text, string langCode)
        {
            try
            {
                // For example, "hello" with "en-US" becomes "Hello", while "fr" leaves it
                // unchanged.
                if ((!string.IsNullOrWhiteSpace(text)) && (!string.IsNullOrWhiteSpace(langCode)) && langCode.Contains("en"))
                {
                    if (text.Length > 0)
                    {
                        text = char.ToUpper(text[0]) + text.Substring(1);
                    }
                }
            }
            catch (Exception ex)
            {
                var errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
            // Returns the input as given when the language check fails or an exception occurs.
            return text;
        }

        /// <summary>
        /// The empty catch keeps a failed report from escaping Update.
        /// </summary>
        private static void SendError(string errorBody)
        {
            try
            {
                ReportError.SendError("Error SpeechToText", "TextUpdate " + errorBody);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// These static fields are shared by any code that uses this class. No code here sets or reads
    /// them.
    /// </summary>
    static class Utility
    {
        public static MyConversions myConversionEdit;
        public static bool isUpdateRequired;
        public static MyConversions RecordAgain;
    }
}

using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Speech;

namespace RenviTo.Common
{
    /// <summary>
    /// Receives the Google app's answer to the ordered GET_LANGUAGE_DETAILS broadcast and keeps
    /// the supported languages, in LanguageInfo's order, for the language list.
    /// </summary>
    public class LanguageDetailsReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Bundle results = GetResultExtras(true);
                var supported = results.GetStringArrayList(RecognizerIntent.ExtraSupportedLanguages);
                // No answer (the Google app is missing or disabled) leaves the lists as they are.
                if (supported != null)
                {
                    var infos = LanguageInfo.GetLanguageInfo().Where(x => supported.Contains(x.LanguageCode)).ToList();
                    Constants.LanguageInfos = infos;
                    Constants.LanguageNames = infos.Select(x => x.LanguageName).ToList();
                }
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        private static void SendError(string errorBody)
        {
            try
            {
                ReportError.SendError("Error SpeechToText", "LanguageDetailsReceiver " + errorBody);
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Bridges Android speech recognizer callbacks to MainActivity for continuous dictation. It uses
 * the same UI hooks as the single-session listener: mIslistening, the listening popup, tvmain and
 * snackbar messages. Each result is appended to tvmain through TextUpdate.Update with the language
 * code fixed at construction. Restarts go through MainActivity.StartVoiceRecognitionCycle. This
 * class never calls OnRecordingEnd, so ending the overall session is left to MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Speech;
using System;

namespace RenviTo.Common
{
    /// <summary>
    /// Continuous listener: after each result or error, but an error that would only repeat, it
    /// starts a new recognition cycle, so listening goes on until stopped elsewhere.
    /// </summary>
    class MySpeechRecognitionListener_Conti : Java.Lang.Object, IRecognitionListener
    {
        /// <summary>
        /// Both fields are fixed at construction. langCode only affects how each appended result is
        /// formatted.
        /// </summary>
        MainActivity mainActivity;
        string langCode;
        public MySpeechRecognitionListener_Conti(MainActivity _mainActivity, string _langCode)
        {
            mainActivity = _mainActivity;
            langCode = _langCode;
        }
        public void OnBeginningOfSpeech()
        {
            try
            {
                // Set true at the start of speech and false at its end, so between cycles it stays
                // false until the next utterance begins.
                mainActivity.mIslistening = true;
            }
            catch(Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        /// <summary>
        /// Raw audio, events, partial results and level changes are not used. These empty bodies
        /// only satisfy IRecognitionListener.
        /// </summary>
        public void OnBufferReceived(byte[] buffer)
        {
            
        }

        public void OnEndOfSpeech()
        {
            try
            {
                mainActivity.mIslistening = false;
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        public void OnError([GeneratedEnum] SpeechRecognizerError error)
        {
            try
            {
                // The failed session is cancelled first, so the restart below begins a new session
                // instead of overlapping the old one.
                mainActivity.GetSpeechRecognizer().Cancel();
                // Restarted before the message is shown, so an error such as NoMatch after silence
                // also produces a message on each cycle. A missing permission or a client fault
                // would only fail again, so listening stops there instead of looping.
                if (error != SpeechRecognizerError.InsufficientPermissions && error != SpeechRecognizerError.Client)
                {
                    mainActivity.StartVoiceRecognitionCycle();
                }
                else
                {
                    // Only these two errors hide the popup. For every other error it stays up
                    // across the restart, and OnReadyForSpeech shows it again.
                    mainActivity.HideListeningPopup();
                }
                // The message mapping matches the single-session listener: Network,
                // NetworkTimeout, Server and Client keep the initial "Unknown Error" text.
                string mErrorString = "Unknown Error";
                switch (error)
                {
                    case SpeechRecognizerError.Audio:
                        mErrorString = "Audio is not clear. Try speaking again.";
                        break;
                    case SpeechRecognizerError.InsufficientPermissions:
                        mErrorString = "Permission required to record voice";
                        break;
                    case SpeechRecognizerError.RecognizerBusy:
                        mErrorString = "Recognizer is Busy";
                        break;
                    case SpeechRecognizerError.NoMatch:
                        mErrorString = "Speech is not clear. Try speaking again.";
                        break;
                    case SpeechRecognizerError.SpeechTimeout:
                        mErrorString = "Speech Timeout. Try speaking again.";
                        break;
                    case SpeechRecognizerError.Network:
                    case SpeechRecognizerError.NetworkTimeout:
                    case SpeechRecognizerError.Server:
                    case SpeechRecognizerError.Client:
                        break;
                    default:
                        mErrorString = "Unknown Error";
                        break;
                }
                // Shown only after the restart has been requested, so a failure while showing it
                // does not stop listening.
                mainActivity.ShowSnackBar(mErrorString);
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }



        public void OnEvent(int eventType, Bundle @params)
        {
        }

        public void OnPartialResults(Bundle partialResults)
        {
        }

        public void OnReadyForSpeech(Bundle @params)
        {
            try
            {
                // Runs at the start of every cycle, so the popup is shown again after each
                // restart.
                mainActivity.ShowListeningPopup();
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        public void OnResults(Bundle results)
        {
            try
            {
                // The next cycle starts before this result is read, so listening resumes even if
                // reading or appending the result throws.
                mainActivity.StartVoiceRecognitionCycle();

                // Only the top-ranked candidate is appended.
                var list = results.GetStringArrayList(SpeechRecognizer.ResultsRecognition);
                // An empty result list keeps the accumulated text and shows a notice.
                if (list.Count > 0)
                {
                    var cccvalue = string.Empty;
                    // For example, tvmain holding "good morning" and a result of "everyone" gives
                    // "good morning everyone"; with empty text the result is used alone. The text
                    // keeps growing across cycles.
                    if (mainActivity.tvmain.Text.Length > 0)
                    {
                        cccvalue = mainActivity.tvmain.Text + " " + list[0];
                    }
                    else
                    {
                        cccvalue = mainActivity.tvmain.Text + list[0];
                    }
                    // The full accumulated text is passed through TextUpdate.Update on each
                    // result, not just the new words.
                    mainActivity.tvmain.Text = TextUpdate.Update(cccvalue, langCode);
                }
                else
                    mainActivity.ShowSnackBar("No speech was recognised");
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }


        public void OnRmsChanged(float rmsdB)
        {
        }

        /// <summary>
        /// Reporting failures are swallowed so no callback throws back into the recognizer.
        /// </summary>
        private static void SendError(string errorBody)
        {
            try
            {
                ReportError.SendError("Error SpeechToText", "Database Filename: DbOperations " + errorBody);
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Receives Android speech recognizer callbacks for a single recognition session and reflects them
 * on MainActivity. The start and end of speech toggle mIslistening, and readiness shows the
 * listening popup. A result appends the best match to tvmain after passing the text through
 * TextUpdate.Update with the language code given at construction. Errors end the recording and
 * show a snackbar message. Every callback with a body catches its own exceptions and reports them,
 * so nothing propagates back to the recognizer.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Speech;

namespace RenviTo.Common
{
    class MySpeechRecognitionListener : Java.Lang.Object, IRecognitionListener
    {
        /// <summary>
        /// Both fields are fixed at construction. langCode is used only when formatting recognized
        /// text.
        /// </summary>
        MainActivity mainActivity;
        string langCode;
        public MySpeechRecognitionListener(MainActivity _mainActivity, string _langCode)
        {
            mainActivity = _mainActivity;
            langCode = _langCode;
        }
        public void OnBeginningOfSpeech()
        {
            try
            {
                // Set true here and cleared in OnEndOfSpeech; no other method of this class
                // changes it.
                mainActivity.mIslistening = true;
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        /// <summary>
        /// Raw audio, events, partial results and level changes are ignored. These empty bodies
        /// exist only to satisfy IRecognitionListener.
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
                // The recording is ended before the message is chosen, so listening mode ends even
                // if showing the snackbar fails.
                mainActivity.OnRecordingEnd();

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
                    // These four cases leave mErrorString at its initial value, so a network,
                    // server or client error shows "Unknown Error", the same as an unlisted code.
                    case SpeechRecognizerError.NetworkTimeout:
                    case SpeechRecognizerError.Network:
                    case SpeechRecognizerError.Server:
                    case SpeechRecognizerError.Client:
                        break;
                    default:
                        mErrorString = "Unknown Error";
                        break;
                }

                // A snackbar is shown for every error, including the unknown ones.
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
                // Called when the recognizer becomes ready, before any speech, so the popup
                // appears even if the user then says nothing.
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
                // Candidates arrive ranked, and only the first, most likely one is used.
                var list = results.GetStringArrayList(SpeechRecognizer.ResultsRecognition);
                // The reported list may be empty; that case keeps the text and shows a notice
                // rather than appending.
                if (list.Count > 0)
                {
                    var cccvalue = string.Empty;
                    // A space is inserted only when text already exists. For example, "hello" plus
                    // "world" gives "hello world", while an empty field gives just "world".
                    if (mainActivity.tvmain.Text.Length > 0)
                    {
                        cccvalue = mainActivity.tvmain.Text + " " + list[0];
                    }
                    else
                    {
                        cccvalue = mainActivity.tvmain.Text + list[0];
                    }
                    // The whole accumulated text, not only the new words, is passed through
                    // TextUpdate.Update with this listener's language code.
                    mainActivity.tvmain.Text = TextUpdate.Update(cccvalue, langCode);
                }
                else
                    mainActivity.ShowSnackBar("No speech was recognised");
                // Runs after either branch, but not when an exception above is caught; in that
                // case the exception is only reported.
                mainActivity.OnRecordingEnd();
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
        /// Reporting failures are swallowed so a callback never throws back into the recognizer.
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

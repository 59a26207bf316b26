// Stand-in for the rest of the Android platform the app calls: speech recognition and
// text-to-speech (the Google speech app's part), audio, network, preferences, runtime
// attributes, the manifest's permission names and the framework's resource ids.
using System;
using Android.Content;
using Android.OS;
using StandIn;

namespace Android.Speech
{
    public enum SpeechRecognizerError
    {
        NetworkTimeout = 1,
        Network = 2,
        Audio = 3,
        Server = 4,
        Client = 5,
        SpeechTimeout = 6,
        NoMatch = 7,
        RecognizerBusy = 8,
        InsufficientPermissions = 9
    }

    public interface IRecognitionListener
    {
        void OnBeginningOfSpeech();
        void OnBufferReceived(byte[] buffer);
        void OnEndOfSpeech();
        void OnError(SpeechRecognizerError error);
        void OnEvent(int eventType, Bundle @params);
        void OnPartialResults(Bundle partialResults);
        void OnReadyForSpeech(Bundle @params);
        void OnResults(Bundle results);
        void OnRmsChanged(float rmsdB);
    }

    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ActionGetLanguageDetails = "android.speech.action.GET_LANGUAGE_DETAILS";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string LanguageModelWebSearch = "web_search";
        public const string ExtraCallingPackage = "calling_package";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraLanguagePreference = "android.speech.extra.LANGUAGE_PREFERENCE";
        public const string ExtraPreferOffline = "android.speech.extra.PREFER_OFFLINE";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraSpeechInputCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputPossiblyCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraSupportedLanguages = "android.speech.extra.SUPPORTED_LANGUAGES";

        public static Intent GetVoiceDetailsIntent(Context context)
        {
            // Ignores the context and always targets the one fixed package; Android looks the
            // details receiver up from the installed recognizer and gives null when there is none.
            return new Intent(ActionGetLanguageDetails).SetPackage(Phone.GooglePackage);
        }
    }

    /// <summary>Listens when started; the phone's user then says a phrase or stays silent.</summary>
    public class SpeechRecognizer : Java.Lang.Object
    {
        public const string ResultsRecognition = "results_recognition";

        internal IRecognitionListener Listener;

        public static SpeechRecognizer CreateSpeechRecognizer(Context context)
        {
            return new SpeechRecognizer();
        }

        public void SetRecognitionListener(IRecognitionListener listener)
        {
            Listener = listener;
        }

        public void StartListening(Intent recognizerIntent)
        {
            Phone.Listening = this;
            Phone.ListeningIntent = recognizerIntent;
            Phone.Post(() => Listener?.OnReadyForSpeech(new Bundle()));
        }

        public void Cancel()
        {
            if (Phone.Listening == this)
            {
                Phone.Listening = null;
            }
        }

        public void Destroy()
        {
            Cancel();
            Listener = null;
        }
    }
}

namespace Android.Speech.Tts
{
    public enum OperationResult
    {
        Success = 0,
        Error = -1
    }

    public enum QueueMode
    {
        Flush = 0
    }

    /// <summary>Speaks at once; what is spoken is recorded in the outbox.</summary>
    public class TextToSpeech : Java.Lang.Object
    {
        public TextToSpeech(Context context, IOnInitListener listener)
        {
            // Always reports Success through a posted callback; on Android initialisation can also
            // fail and report Error.
            Phone.Post(() => listener.OnInit(OperationResult.Success));
        }

        public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
        {
            // Records the text at once, ignoring queue mode, bundle and utterance id; Android
            // queues the text and speaks it asynchronously.
            Phone.Record("spoken: " + text);
            return OperationResult.Success;
        }

        public void Shutdown()
        {
        }

        public interface IOnInitListener
        {
            void OnInit(OperationResult status);
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3
    }

    public class AudioManager : Java.Lang.Object
    {
        public int GetStreamVolume(Stream streamType)
        {
            // Ignores the stream type, so every stream reads and writes the one music volume; the
            // setter also ignores its flags.
            return Phone.MusicVolume;
        }

        public void SetStreamVolume(Stream streamType, int index, int flags)
        {
            Phone.MusicVolume = index;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        string value;

        public static Uri Parse(string uriString)
        {
            return new Uri { value = uriString };
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Phone.NetworkOn ? new NetworkInfo() : null;
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            // Ignores the context and builds a new object on every call; Android returns the same
            // cached instance for the default file.
            return new SharedPreferences();
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }

    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Home = 16908332;
        }
    }
}

// Namespaces the app imports without using a type from them: one type each so the imports resolve.
namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
    }
}

namespace Android.Graphics
{
    public class Color
    {
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Provider
{
    public static class Settings
    {
    }
}

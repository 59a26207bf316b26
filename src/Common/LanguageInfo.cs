/*
 * Supplies a fixed catalog of language choices, each pairing a locale tag with an English display
 * label. GetLanguageInfo is the only source of entries. It builds a fresh list of 124 entries on
 * every call, in a hand-chosen order. Nothing is read from the device or from CultureInfo, so the
 * labels stay the same whatever the phone's locale is. The tags follow BCP 47 form (language,
 * optional script, optional region). Most are language-REGION, with a few language-only,
 * script-bearing or three-letter-language tags mixed in.
 */
using System.Collections.Generic;

namespace RenviTo.Common
{
    /// <summary>
    /// Plain data holder with public setters. A caller can edit an entry it received, and because
    /// every call builds new objects, the change never reaches lists returned by other calls.
    /// </summary>
    public class LanguageInfo
    {
        /// <summary>
        /// Hyphen-separated tag such as "en-US", kept exactly as written below and not checked
        /// against any culture table.
        /// </summary>
        public string LanguageCode { get; set; }
        /// <summary>
        /// English label whose parenthesised part names the region. It is fixed text, not looked up
        /// from the code.
        /// </summary>
        public string LanguageName { get; set; }

        /// <summary>
        /// Builds a new List on each call rather than caching one, so callers own the result and
        /// may sort, filter or remove entries freely, at the cost of 124 allocations per call. No
        /// two entries share a code, so a lookup by LanguageCode finds at most one match. The
        /// result keeps insertion order and is not sorted by name or code.
        /// </summary>
        public static List<LanguageInfo> GetLanguageInfo()
        {
            var listofLanguageInfo = new List<LanguageInfo>();
            // Entries are grouped loosely by language, not alphabetically by code. af-ZA and az-AZ
            // come first, then a group of languages from Indonesia and Malaysia.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "af-ZA", LanguageName = "Afrikaans (South Africa)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "az-AZ", LanguageName = "Azeri (Azerbaijan)" });
            // id, jv and su all use the ID region subtag but are distinct language choices, with
            // ms-MY placed among them.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "id-ID", LanguageName = "Indonesian (Indonesia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ms-MY", LanguageName = "Malay (Malaysia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "jv-ID", LanguageName = "Javanese (Indonesia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "su-ID", LanguageName = "Sundanese (Indonesia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ca-ES", LanguageName = "Catalan (Spain)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "cs-CZ", LanguageName = "Czech (Czech)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "da-DK", LanguageName = "Danish (Denmark)" });
            // German appears under two regions, so matching on the language part alone finds both
            // de-DE and de-AT.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "de-DE", LanguageName = "German (Germany)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "de-AT", LanguageName = "German (Austria)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "et-EE", LanguageName = "Estonian (Estonia)" });
            // The English block runs from here through en-US. Two more English entries, en-ID and
            // en-TH, are appended at the very end of the list instead, so code that expects all
            // English variants to be adjacent would miss them.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-AU", LanguageName = "English (Australia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-CA", LanguageName = "English (Canada)" });
            // en-001 uses the numeric region subtag 001, the UN M.49 code for the whole world,
            // which is why the label says International. A parser that assumes a two-letter region
            // will find three digits here.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-001", LanguageName = "English (International)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-GH", LanguageName = "English (Ghana)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-IN", LanguageName = "English (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-IE", LanguageName = "English (Ireland)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-KE", LanguageName = "English (Kenya)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-NZ", LanguageName = "English (New Zealand)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-NG", LanguageName = "English (Nigeria)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-PH", LanguageName = "English (Philippines)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-ZA", LanguageName = "English (South Africa)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-TZ", LanguageName = "English (Tanzania)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-GB", LanguageName = "English (United Kingdom)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-US", LanguageName = "English (United States)" });
            // Spanish has the largest regional block, twenty entries from es-AR to es-VE. Within
            // it, es-US, es-ES and es-DO sit out of alphabetical order by code.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-AR", LanguageName = "Spanish (Argentina)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-BO", LanguageName = "Spanish (Bolivia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-CL", LanguageName = "Spanish (Chile)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-CO", LanguageName = "Spanish (Colombia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-CR", LanguageName = "Spanish (Costa Rica)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-EC", LanguageName = "Spanish (Ecuador)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-US", LanguageName = "Spanish (United States)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-SV", LanguageName = "Spanish (El Salvador)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-ES", LanguageName = "Spanish (Spain)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-GT", LanguageName = "Spanish (Guatemala)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-HN", LanguageName = "Spanish (Honduras)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-MX", LanguageName = "Spanish (Mexico)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-NI", LanguageName = "Spanish (Nicaragua)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-PA", LanguageName = "Spanish (Panama)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-PY", LanguageName = "Spanish (Paraguay)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-PE", LanguageName = "Spanish (Peru)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-PR", LanguageName = "Spanish (Puerto Rico)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-DO", LanguageName = "Spanish (Dominican)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-UY", LanguageName = "Spanish (Uruguay)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "es-VE", LanguageName = "Spanish (Venezuela)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "eu-ES", LanguageName = "Basque (Spain)" });
            // fil is a three-letter language subtag, so code that splits on the hyphen must not
            // assume the language part has two characters.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "fil-PH", LanguageName = "Filipino (Philippines)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "fr-FR", LanguageName = "French (France)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "fr-CA", LanguageName = "French (Canada)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "gl-ES", LanguageName = "Galician (Spain)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "hr-HR", LanguageName = "Croatian (Croatia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "zu-ZA", LanguageName = "Zulu (South Africa)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "is-IS", LanguageName = "Icelandic (Iceland)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "it-IT", LanguageName = "Italian (Italy)" });
            // sw is the only entry with no region subtag, so splitting it on the hyphen yields a
            // single part. It sits beside the regional sw-TZ that follows.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sw", LanguageName = "Swahili" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sw-TZ", LanguageName = "Swahili (Tanzania)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "lv-LV", LanguageName = "Latvian (Latvia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "lt-LT", LanguageName = "Lithuanian (Lithuania)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "hu-HU", LanguageName = "Hungarian (Hungary)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "nl-NL", LanguageName = "Dutch (Netherlands)" });
            // Norwegian is tagged nb (Bokmål) rather than the macrolanguage no, so matching
            // against "no-NO" would not find this entry.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "nb-NO", LanguageName = "Norwegian (Norway)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "pl-PL", LanguageName = "Polish (Poland)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "pt-BR", LanguageName = "Portuguese (Brazil)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "pt-PT", LanguageName = "Portuguese (Portugal)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ro-RO", LanguageName = "Romanian (Romania)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sl-SI", LanguageName = "Slovenian (Slovenia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sk-SK", LanguageName = "Slovak (Slovakia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "fi-FI", LanguageName = "Finnish (Finland)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sv-SE", LanguageName = "Swedish (Sweden)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "vi-VN", LanguageName = "Vietnamese (Viet Nam)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "tr-TR", LanguageName = "Turkish (Turkey)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "el-GR", LanguageName = "Greek (Greece)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "bg-BG", LanguageName = "Bulgarian (Bulgaria)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ru-RU", LanguageName = "Russian (Russia)" });
            // Serbian carries no script subtag, unlike the Chinese tags further down.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "sr-RS", LanguageName = "Serbian (Serbia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "uk-UA", LanguageName = "Ukrainian (Ukraine)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ka-GE", LanguageName = "Georgian (Georgia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "hy-AM", LanguageName = "Armenian (Armenia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "he-IL", LanguageName = "Hebrew (Israel)" });
            // The Arabic block starts here with fourteen regional variants. ar-IL directly follows
            // he-IL, so both share the IL region but remain separate choices.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-IL", LanguageName = "Arabic (Israel)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-JO", LanguageName = "Arabic (Jordan)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-AE", LanguageName = "Arabic (U.A.E)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-BH", LanguageName = "Arabic (Bahrain)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-DZ", LanguageName = "Arabic (Algeria)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-SA", LanguageName = "Arabic (Saudi Arabia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-KW", LanguageName = "Arabic (Kuwait)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-MA", LanguageName = "Arabic (Morocco)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-TN", LanguageName = "Arabic (Tunisia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-OM", LanguageName = "Arabic (Oman)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-PS", LanguageName = "Arabic (Palestine)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-QA", LanguageName = "Arabic (Qatar)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-LB", LanguageName = "Arabic (Lebanon)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ar-EG", LanguageName = "Arabic (Egypt)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "fa-IR", LanguageName = "Farsi (Iran)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ur-PK", LanguageName = "Urdu (Pakistan)" });
            // Urdu, like Tamil and Bengali below, has a separate entry for each of several
            // regions.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ur-IN", LanguageName = "Urdu (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "am-ET", LanguageName = "Amharic (Ethiopia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "hi-IN", LanguageName = "Hindi (India)" });
            // Tamil has four regional entries in a row: India, Sri Lanka, Singapore and Malaysia.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ta-IN", LanguageName = "Tamil (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ta-LK", LanguageName = "Tamil (Sri Lanka)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ta-SG", LanguageName = "Tamil (Singapore)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ta-MY", LanguageName = "Tamil (Malaysia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "bn-BD", LanguageName = "Bengali (Bangladesh)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "bn-IN", LanguageName = "Bengali (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "km-KH", LanguageName = "Khmer (Cambodia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "kn-IN", LanguageName = "Kannada (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "mr-IN", LanguageName = "Marathi (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "gu-IN", LanguageName = "Gujarati (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "si-LK", LanguageName = "Sinhala (Sri Lanka)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "te-IN", LanguageName = "Telugu (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ml-IN", LanguageName = "Malayalam (India)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ne-NP", LanguageName = "Nepali (Nepal)" });
            // This label writes the country as LAO in capitals rather than as a country name.
            // Labels are display text only and are not derived from the codes.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "lo-LA", LanguageName = "Lao (LAO)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "th-TH", LanguageName = "Thai (Thailand)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "my-MM", LanguageName = "Burmese (Myanmar)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ko-KR", LanguageName = "Korean (Korea)" });
            // The next four tags have three parts: a three-letter language (cmn for Mandarin, yue
            // for Cantonese), a script subtag (Hans for Simplified, Hant for Traditional Han
            // characters) and a region. Taking the last hyphen-separated part as the region still
            // works, but taking the second part yields the script.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "cmn-Hans-CN", LanguageName = "Chinese (China) Mandarin Simplified" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "cmn-Hans-HK", LanguageName = "Chinese (Hong Kong) Mandarin Simplified" });
            // Hong Kong appears twice, once as Simplified Mandarin and once as Traditional
            // Cantonese, so the region alone does not identify a single entry.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "cmn-Hant-TW", LanguageName = "Chinese (Taiwan) Traditional" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "yue-Hant-HK", LanguageName = "Cantonese (Hong Kong) Traditional" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "ja-JP", LanguageName = "Japanese (Japan)" });
            // These two English variants close the list after Japanese, apart from the English
            // block above. Any code that relies on list position for grouping has to account for
            // them.
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-ID", LanguageName = "English (Indonesia)" });
            listofLanguageInfo.Add(new LanguageInfo() { LanguageCode = "en-TH", LanguageName = "English (Thailand)" });

            // The caller receives the list itself, not a read-only view.
            return listofLanguageInfo;
        }
    }
}

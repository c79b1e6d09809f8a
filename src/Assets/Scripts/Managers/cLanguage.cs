/*
 * Loads a tab-separated localization table and serves text for one GameLanguage at a time.
 * Initialize takes the language from cMasterPrefs and calls LoadLocalizationFile. That method
 * prefers a downloaded copy in the cache folder over the bundled LanguageFile resource, and hands
 * the text to LoadLanguageData. LoadLanguageData keeps only the current language's column for each
 * key in LangDict, which GetText reads. SetLanguage saves a new choice and rebuilds the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Each name must match a header cell of the language file exactly, since LoadLanguageData compares
/// header text with ToString() of the current value.
/// </summary>
public enum GameLanguage {
    EN,
    ES
};

public class cLanguage : Singleton<cLanguage> {

    /// <summary>
    /// Maps each key from the file's first column to a dictionary whose only entry, "string", holds
    /// the current language's text; a key with no matching language column maps to an empty
    /// dictionary.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> LangDict;

    private GameLanguage currentLanguage;

    private GameLanguage defaultLanguage = GameLanguage.EN;

    public GameLanguage CurrentLanguage {
        get { return currentLanguage; }
    }

    public override void Initialize() {

        LangDict = new Dictionary<string, Dictionary<string, object>>();

        string currentLanguageString = defaultLanguage.ToString();
        SystemLanguage systemLanguage = Application.systemLanguage;

        string SavedLanguage = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString();

        // Becomes true only when the saved name equals one of the GameLanguage names, e.g. "ES".
        bool isValidStoredLanguage = false;
        foreach (int value in Enum.GetValues(typeof(GameLanguage))) {
            GameLanguage language = (GameLanguage)value;
            if (language.ToString().Equals(SavedLanguage)) {
                isValidStoredLanguage = true;
                break;
            }
        }

        if (!isValidStoredLanguage) {
            switch (systemLanguage) {
                case SystemLanguage.English:
                    currentLanguage = GameLanguage.EN;
                    break;
                default:
                    currentLanguage = defaultLanguage;
                    break;
            }
        }

        currentLanguageString = Singleton<cMasterPrefs>.Instance.CurrentLanguage.ToString();

        // The saved name is parsed into currentLanguage; a name that fails to parse falls back to
        // defaultLanguage.
        try {
            currentLanguage = (GameLanguage)System.Enum.Parse(typeof(GameLanguage), currentLanguageString);
        } catch (Exception) {
            currentLanguage = defaultLanguage;
        }

        LoadLocalizationFile();
    }

    public void LoadLocalizationFile() {
        TextAsset languagesAsset = null;
        StreamReader fileReader = null;

        string languageData = string.Empty;

        // A downloaded table wins over the bundled resource whenever the file exists.
        string filePath = GetPathForDownloadedLanguageFile();
        if (File.Exists(filePath)) {
            Debug.Log("Loading language file from download");
            fileReader = File.OpenText(filePath);
            languageData = fileReader.ReadToEnd();
            fileReader.Close();
            // The downloaded text carries escaped sequences: a literal \r\n becomes a newline, a
            // literal \t becomes a tab, double quotes are dropped and doubled backslashes are
            // halved.
            languageData = languageData.Replace("\\r\\n", "\n");
            languageData = languageData.Replace("\\t", "\t");
            languageData = languageData.Replace("\"", string.Empty);
            languageData = string.Format("{0}", languageData);
            languageData = languageData.Replace(@"\\", @"\");
        } else {
            languagesAsset = Resources.Load("LanguageFile") as TextAsset;
            languageData = languagesAsset.text;
            Debug.Log("Loading language file from resources");
        }

        try {
            LoadLanguageData(languageData);
        } catch (Exception exception) {

            // A downloaded file that fails to parse is deleted and the load restarts, which then
            // reads the bundled resource; a bundled file that fails rethrows.
            if (File.Exists(filePath)) {
                File.Delete(filePath);
                LoadLocalizationFile();
            } else {

                throw exception;
            }
        }

        if (languagesAsset != null) {
            Resources.UnloadAsset(languagesAsset);
        }

        if (fileReader != null) {
            fileReader.Close();
        }
    }

    public static string GetPathForDownloadedLanguageFile() {

        // An empty cache path falls back to persistent data; the result ends in /LanguageFile.tsv.
        string path = Application.temporaryCachePath;
        if (path.Equals(string.Empty)) {
            path = Application.persistentDataPath;
        }
        return path + "/LanguageFile.tsv";
    }

    void LoadLanguageData(string data) {

        if (LangDict != null) {
            LangDict.Clear();
        }

        StringReader reader = new StringReader(data);
        if (reader == null) {
            Debug.Log("LanguageFile data not readable");
            return;
        }

        string[] header = reader.ReadLine().Split('\t');

        string line = null;
        string lastLine = null;

        while ((line = reader.ReadLine()) != null) {
            // A row with no tab throws, with the previous and current rows in the message;
            // LoadLocalizationFile catches this and falls back to the bundled file.
            if (line.IndexOf('\t') == -1) {
                throw new Exception("Invalid language dictionary\n" + lastLine + " }{ " + line);
            }
            lastLine = line;
            string[] columns = line.Split('\t');
            Dictionary<string, object> column = new Dictionary<string, object>();
            for (int i = 1; i < columns.Length; i++) {
                if (header[i].Equals(currentLanguage.ToString())) {
                    string columnValue = columns[i];
                    // An empty cell takes column 1's text, e.g. header KEY, EN, ES and row HELLO,
                    // Hello, (empty) gives ES the value Hello.
                    if (columnValue.Equals(string.Empty)) {
                        columnValue = columns[1]; //replace empty with string
                    }

                    columnValue = columnValue.Replace(@"\n", "\n");
                    column["string"] = columnValue;
                }
            }

            LangDict[columns[0]] = column;
        }

        reader.Close();
    }

    public string GetText(string key) {
        if (LangDict.ContainsKey(key)) {
            Dictionary<string, object> dict = LangDict[key];
            if (dict != null) {
                // Returns the key itself when the key, its entry or its string is missing, so
                // untranslated keys show as their names.
                return (dict.GetValue("string") as string) ?? key;
            }
        }
        return key;

    }

    /// <summary>
    /// Builds the key by concatenation, e.g. ("crop_", 3) looks up "crop_3".
    /// </summary>
    public string GetText(string prefix, int id) {
        return GetText(prefix, id.ToString());
    }

    public string GetText(string prefix, string id) {
        return GetText(prefix + id);
    }

    public string EncodeToUTF8(string myString) {
        if (myString != null) {
            Encoding enc = System.Text.Encoding.UTF8;

            byte[] utf8Bytes = enc.GetBytes(myString);
            myString = enc.GetString(utf8Bytes, 0, utf8Bytes.Length);
            return myString;
        }
        return string.Empty;
    }

    public void RemoveNextLine(Text text) {

        if (text != null && text.text != null) {
            text.text = text.text.Replace("\n", " ");
        }
    }

    public string ReverseString(string s) {
        if (s != null) {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
        return string.Empty;
    }

    public void SetLanguage(int index) {
        // Nothing happens when the index maps to the current language; otherwise the choice is
        // saved and the table is rebuilt for the new column, e.g. index 1 selects ES.
        if (currentLanguage != (GameLanguage)Enum.ToObject(typeof(GameLanguage), index)) {
            currentLanguage = (GameLanguage)Enum.ToObject(typeof(GameLanguage), index);
            Singleton<cMasterPrefs>.Instance.CurrentLanguage = CurrentLanguage;
            LoadLocalizationFile();
        }
    }
}

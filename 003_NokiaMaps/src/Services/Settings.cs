/*
 * Stores user settings as one JSON object in a file of the application's isolated store. Property
 * reads and writes the send-feedback flag through AppSettings, and raises PropertyChanged only
 * when the stored value actually changes. AppSettings rewrites the whole file on each save,
 * reading the existing map first so that other keys survive.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text.Json;

namespace Nokia.Maps.Services
{
    /// <summary>
    /// The user's settings; a change raises PropertyChanged with the setting's name.
    /// </summary>
    public class Property : INotifyPropertyChanged
    {
        private const string SendFeedback = "Settings.SendFeedback";
        private static Property _current;

        public Property() { _current = this; }

        public static Property GetCurrent() { return _current; }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSendFeedbackEnabled() { return AppSettings.Get<bool>(SendFeedback, false); }

        public void SetSendFeedbackEnabled(bool enabled)
        {
            if (enabled == IsSendFeedbackEnabled())
                return;
            AppSettings.Save(SendFeedback, enabled);
            // The argument's property name is the storage key, Settings.SendFeedback, and not a
            // property of this class.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(SendFeedback));
        }
    }

    /// <summary>
    /// Application values kept in the isolated store, as JSON, by key.
    /// </summary>
    public static class AppSettings
    {
        private const string FileName = "AppSettings.json";

        public static void Save(string key, object value)
        {
            var values = Read();
            // Each value is stored as a JsonElement so that values of any type share one
            // dictionary; Get converts it back to T.
            values[key] = JsonSerializer.SerializeToElement(value);
            // CreateFile replaces any existing file, which is why the full dictionary is written
            // each time.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(FileName))
                JsonSerializer.Serialize(stream, values);
        }

        public static T Get<T>(string key, T defaultValue)
        {
            // A missing key or a missing file gives defaultValue; for example,
            // IsSendFeedbackEnabled is false until the flag is first saved.
            return Read().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
        }

        private static Dictionary<string, JsonElement> Read()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // No file yet means no settings, not an error.
                if (!store.FileExists(FileName))
                    return new Dictionary<string, JsonElement>();
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                    return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(stream);
            }
        }
    }
}

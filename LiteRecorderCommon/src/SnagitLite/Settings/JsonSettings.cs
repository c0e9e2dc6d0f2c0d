/*
 * Keeps settings as one JSON object in settings.json under a resolved directory, with a defaults
 * source covering keys the file lacks. The object loads lazily on the first Get, and Set goes
 * through Get, so the object exists before any write. A real change updates the object, raises
 * SettingChanged, then rewrites the whole file; an unreadable or malformed file shows a modal
 * message and the settings start from an empty object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LiteRecorderCommon;
using LiteRecorderCommon.Settings;
using LiteRecorderRes;
using Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SnagitLite.Utilities;

namespace SnagitLite.Settings
{
    public class JsonSettings : ISettings
    {
        private readonly IReadOnlySettings _defaults;
        private readonly IFile _file;
        private readonly IDirectory _directory;
        private readonly IMessageBox _messageBox;

        private readonly string _directoryPath;
        private readonly string _filePath;
        /// <summary>
        /// Parsed file contents; null until the first Get.
        /// </summary>
        private JObject _jsonObject;

        [InjectionConstructor]
        public JsonSettings(ISettingsDirectoryResolver settingsDirectoryResolver, IBuildDependencies dependencies)
            : this(settingsDirectoryResolver, new SettingsDefaults(dependencies), new FileWrapper(), new DirectoryWrapper(), new StyledMessageBox())
        {
        }

        public JsonSettings(ISettingsDirectoryResolver settingsDirectoryResolver, IReadOnlySettings defaults, IFile file,
            IDirectory directory, IMessageBox messageBox)
        {
            _directoryPath = settingsDirectoryResolver.Resolve();
            _defaults = defaults;
            _file = file;
            _directory = directory;
            _messageBox = messageBox;

            // The resolver runs once, so the path stays fixed for this instance's lifetime.
            _filePath = Path.Combine(_directoryPath, "settings.json");
        }

        public T Get<T>(Setting setting)
        {
            _jsonObject = _jsonObject ?? LoadObject();

            // Keys are the enum member names; an enum stored by name, such as "FullScreen",
            // converts back to the enum through ToObject.
            return _jsonObject.TryGetValue(setting.ToString(), out var value) ? value.ToObject<T>() : _defaults.Get<T>(setting);
        }

        public void Set<T>(Setting setting, T newValue)
        {
            var currentValue = Get<T>(setting);
            // An unchanged value returns here, so no event fires and the file is not rewritten.
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return;
            }

            _jsonObject[setting.ToString()] = newValue == null ? null : JToken.FromObject(typeof(T).IsEnum ? newValue.ToString() : newValue);

            // Listeners run before saving, so they already see the new value through Get.
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(setting));
            Save();
        }

        public event EventHandler<SettingChangedEventArgs> SettingChanged;

        private JObject LoadObject()
        {
            _directory.CreateDirectory(_directoryPath);

            if (!_file.Exists(_filePath))
            {
                return new JObject();
            }

            try
            {
                // A file holding JSON null deserializes to null, which also becomes an empty
                // object.
                return (JObject) JsonConvert.DeserializeObject(_file.ReadAllText(_filePath)) ?? new JObject();
            }
            catch (Exception ex) when (ex is IOException || ex is JsonReaderException)
            {
                _messageBox.ShowModal(null, Resources.SettingsLoadErrorTitle, Resources.SettingsLoadErrorMessage);

                return new JObject();
            }
        }

        private void Save()
        {
            _directory.CreateDirectory(_directoryPath);

            try
            {
                _file.WriteAllText(_filePath, JsonConvert.SerializeObject(_jsonObject, Formatting.Indented));
            }
            catch (IOException ex)
            {
                // This can happen if another instance of the app is running and has the setting file open.  So we'll just ignore it.
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Common.Profile.File
{
    /// <summary>Keeps the profile in a JSON file under the user's local application data.</summary>
    public class FileProfileManager : ProfileManager
    {
        private readonly bool _saveOnChange;

        public string FilePath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evletro", "favourites.json");

        /// <param name="saveOnChange">true: every change is written at once.</param>
        public FileProfileManager(bool saveOnChange)
        {
            _saveOnChange = saveOnChange;
            if (System.IO.File.Exists(FilePath))
            {
                Favourites = JsonSerializer.Deserialize<List<FavouriteOdv>>(System.IO.File.ReadAllText(FilePath));
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            System.IO.File.WriteAllText(FilePath, JsonSerializer.Serialize(Favourites));
        }

        protected override void OnChanged()
        {
            if (_saveOnChange)
            {
                Save();
            }
        }
    }
}

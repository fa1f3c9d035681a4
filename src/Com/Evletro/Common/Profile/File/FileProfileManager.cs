/*
 * Stores the favourite points as JSON in a fixed file under local application data. The file is
 * read once when the manager is built, and it is rewritten in full after each change when
 * saveOnChange is true.
 */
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

        /// <summary>
        /// A field initializer, so the path is set before the constructor body checks for the file.
        /// </summary>
        private readonly string _filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evletro", "favourites.json");

        /// <param name="saveOnChange">true: every change is written at once.</param>
        public FileProfileManager(bool saveOnChange)
        {
            _saveOnChange = saveOnChange;
            if (System.IO.File.Exists(_filePath))
            {
                // Replaces the inherited empty list. With no file yet, Favourites stays empty.
                Favourites = JsonSerializer.Deserialize<List<FavouriteOdv>>(System.IO.File.ReadAllText(_filePath));
            }
        }

        private void Save()
        {
            // Creates the folder on the first save. The call does nothing when the folder already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            // Writes the whole list, overwriting the previous file.
            System.IO.File.WriteAllText(_filePath, JsonSerializer.Serialize(Favourites));
        }

        protected override void OnChanged()
        {
            // With saveOnChange false, changes stay in memory only.
            if (_saveOnChange)
            {
                Save();
            }
        }
    }
}

using System.Collections;
using System.IO;
using UnityEngine;

namespace FenleZo
{
    // A text file at persistentDataPath/folder/file; value holds the text last read or written.
    public class StorageFileText
    {
        private readonly string folder;
        private readonly string path;

        public string value;

        public StorageFileText(string folder, string file)
        {
            this.folder = Path.Combine(Application.persistentDataPath, folder);
            path = Path.Combine(this.folder, file);
        }

        public bool is_local_file_exists
        {
            get { return File.Exists(path); }
        }

        // Reads in one step; coroutines yield it and then use value.
        public IEnumerator GetContent()
        {
            value = is_local_file_exists ? File.ReadAllText(path) : null;
            yield break;
        }

        public void SetFromString(string text)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, text);
            value = text;
        }

        public void RemoveContent()
        {
            if (is_local_file_exists)
            {
                File.Delete(path);
            }
            value = null;
        }
    }
}

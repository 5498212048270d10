/*
 * Saves and restores per-scene progress in text files under "saves", named after the active scene.
 * The components listed in saveGroups are matched by guid. LoadProgress creates the scene's
 * storage objects, then reads each JSON file and applies the stored values, variomator states and
 * sprite states to the matching components. SaveProgress writes them back and needs LoadProgress
 * to have run first. The inventory has its own path: LoadInventory reads it, SaveInventory hands
 * over a snapshot, and the next SaveProgress writes it. Chapter helpers build file names from "ta"
 * plus a chapter id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using FenleZo.Abandoned.UI;
using FenleZo.Abandoned.Controllers;
using Abandoned.Cola;
using Abandoned.Cola.Components;
using Abandoned;
using Abandoned.Puzzles.Messages;
using Abandoned.Items;

namespace FenleZo.Abandoned.Model.Managers
{
    public class SavesManager : Singleton<SavesManager>
    {

        /// <summary>
        /// Components to persist, grouped in the inspector. Loading flattens the groups and saving
        /// walks them one by one. The guid dictionaries span all groups, so the same guid in two
        /// groups also counts as a duplicate.
        /// </summary>
        public SaveGroup[] saveGroups;

        /// <summary>
        /// Serializable so the groups can be edited in the inspector; stateActivators are never
        /// saved, only re-checked after a load.
        /// </summary>
        [System.Serializable]
        public struct SaveGroup
        {
            public string name;
            public AbstractValue[] saveValues;
            public StateActivator[] stateActivators;
            public Variomator[] variomators;
            public MultivariantSprite[] multivariantSprites;
        }

        /// <summary>
        /// Created lazily by IsFirstLaunch; only whether its file exists is used.
        /// </summary>
        private StorageFileText sceneFirstLaunch;
        /// <summary>
        /// Named after the active scene and created in LoadProgress (the inventory one in
        /// LoadInventoryAsync), so they stay null until those have run.
        /// </summary>
        private StorageFileText sceneLocationStorage;
        private StorageFileText sceneSaveValuesStorage;
        private StorageFileText sceneVariomatorsStorage;
        private StorageFileText sceneMultivariantSpriteStorage;
        private StorageFileText sceneInventoryStorage;
        private StorageFileText sceneNotesStorage;
        private StorageFileText sceneMessagesStorage;

        /// <summary>
        /// Injected by Zenject; LoadProgress replaces its Messages list and SaveProgress serializes
        /// it.
        /// </summary>
        [Zenject.Inject] private MessagesDataBase messagesDataBase;

        /// <summary>
        /// Created by Prewarm for the chapter-one location file and read by Scene1LastLocation.
        /// </summary>
        private StorageFileText scene1LocationStorage;

        public string LastLocation
        {
            get
            {
                // Null when the current scene has no location save.
                return sceneLocationStorage.is_local_file_exists ? sceneLocationStorage.value : null;
            }
        }

        public bool IsFirstLaunch
        {
            get
            {
                if (sceneFirstLaunch == null)
                {
                    sceneFirstLaunch = new StorageFileText("saves", "firstLaunch.txt");
                }
                if (sceneFirstLaunch.is_local_file_exists)
                {
                    return false;
                }


                // Writing the marker makes later calls return false. Example: the first call with
                // no file returns true and writes "0"; the next call finds the file and returns
                // false.
                sceneFirstLaunch.SetFromString("0");
                return true;
            }
        }

        /// <summary>
        /// Inventory handed over by SaveInventory; the next SaveProgress writes it and resets this
        /// to null.
        /// </summary>
        InventoryDataBase inventoryDataBase = null;

        /// <summary>
        /// Persisted under the key "lastChapter" and read through LastChapter.
        /// </summary>
        private StorageValueInt storageLastChapter;

        void Start()
        {
            inventoryDataBase = null;
            storageLastChapter = new StorageValueInt("lastChapter");
        }

        public IEnumerator Prewarm()
        {
            yield return new WaitForEndOfFrame();
            scene1LocationStorage = new StorageFileText("saves", "ta1.location.txt");
            if (scene1LocationStorage.is_local_file_exists)
            {
                // The content is loaded only when the file exists; Scene1LastLocation reads it
                // afterwards.
                yield return scene1LocationStorage.GetContent();
            }
        }

        public string Scene1LastLocation
        {
            get
            {
                // Returns an empty string rather than null when there is no save, and needs
                // Prewarm to have created the storage.
                return scene1LocationStorage.is_local_file_exists ? scene1LocationStorage.value : string.Empty;
            }
        }

        /// <summary>
        /// Only the location file is checked. Example: id 2 looks for saves/ta2.location.txt, which
        /// is the file LoadProgress uses for a scene named "ta2".
        /// </summary>
        public bool IsChapterHasSaves(int id)
        {
            StorageFileText locationStorage = new StorageFileText("saves", "ta" + id + ".location.txt");
            return locationStorage.is_local_file_exists;
        }

        /// <summary>
        /// Shows the loader and waits a frame. It then reads the location and applies save values,
        /// variomators and multivariant sprites, then notes and messages, and re-checks the state
        /// activators. After that it calls LoadFinished, waits another frame, hides the loader and
        /// stops the menu music. A category whose file is absent leaves its components as they are.
        /// </summary>
        public IEnumerator LoadProgress(System.Action LoadFinished)
        {
            if (Singleton<MenuController>.Instance != null)
            {
                Singleton<MenuController>.Instance.ShowLoader();
            }
            yield return new WaitForEndOfFrame();
            // The scene name prefixes every file, so each scene has its own set of saves; the
            // inventory storage is not created here.
            string activeScene = SceneManager.GetActiveScene().name;

            sceneLocationStorage = new StorageFileText("saves", activeScene + ".location.txt");
            sceneSaveValuesStorage = new StorageFileText("saves", activeScene + ".savevalues.txt");
            sceneVariomatorsStorage = new StorageFileText("saves", activeScene + ".variomators.txt");
            sceneMultivariantSpriteStorage = new StorageFileText("saves", activeScene + ".multivariantSprites.txt");
            sceneNotesStorage = new StorageFileText("saves", activeScene + ".notes.txt");
            sceneMessagesStorage = new StorageFileText("saves", activeScene + ".messages.txt");

            if (sceneLocationStorage.is_local_file_exists)
            {
                yield return sceneLocationStorage.GetContent();
            }

            List<AbstractValue> saveValuesList = new List<AbstractValue>();
            List<StateActivator> stateActivatorsList = new List<StateActivator>();
            List<Variomator> variomatorsList = new List<Variomator>();
            List<MultivariantSprite> multivariantSpritesList = new List<MultivariantSprite>();

            // Flattening all groups lets one guid index per category cover every group.
            for(int i = 0; i < saveGroups.Length; i++)
            {
                saveValuesList.AddRange(saveGroups[i].saveValues);
                stateActivatorsList.AddRange(saveGroups[i].stateActivators);
                variomatorsList.AddRange(saveGroups[i].variomators);
                multivariantSpritesList.AddRange(saveGroups[i].multivariantSprites);
            }

            AbstractValue[] saveValues = saveValuesList.ToArray();
            StateActivator[] stateActivators = stateActivatorsList.ToArray();
            Variomator[] variomators = variomatorsList.ToArray();
            MultivariantSprite[] multivariantSprites = multivariantSpritesList.ToArray();

            if (sceneSaveValuesStorage.is_local_file_exists)
            {
                Debug.Log("Load save values");
                yield return sceneSaveValuesStorage.GetContent();
                if (sceneSaveValuesStorage != null && sceneSaveValuesStorage.value != null)
                {
                    Dictionary<string, double> saveValuesData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, double>>(sceneSaveValuesStorage.value);
                    if (saveValues != null)
                    {
                        // Indexing by guid: on a duplicate the first component keeps the key, and
                        // the later one is logged and skipped.
                        Dictionary<string, AbstractValue> byGuid = new Dictionary<string, AbstractValue>();
                        for (int i = 0; i < saveValues.Length; i++)
                        {
                            if (saveValues[i] != null)
                            {
                                if (byGuid.ContainsKey(saveValues[i].guid.Value))
                                {
                                    Debug.LogError("Save value key is already exists: " + saveValues[i].guid.Value + ". " + JalbeRel.GetObjectPath(saveValues[i].transform));
                                }
                                else
                                {
                                    byGuid.Add(saveValues[i].guid.Value, saveValues[i]);
                                }
                            }
                        }
                        // Only saved keys with a matching component are applied. Saved keys
                        // without one are ignored, and components with no saved key keep their
                        // current value.
                        foreach (string key in saveValuesData.Keys)
                        {
                            if (byGuid.ContainsKey(key))
                            {
                                if (byGuid[key] is AbstractValue)
                                {
                                    byGuid[key].Value = saveValuesData[key];
                                }
                            }
                        }
                    }
                }
            }

            if (sceneVariomatorsStorage.is_local_file_exists)
            {
                yield return sceneVariomatorsStorage.GetContent();
                if (sceneVariomatorsStorage != null && sceneVariomatorsStorage.value != null)
                {
                    Dictionary<string, string> variomatorsData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(sceneVariomatorsStorage.value);
                    if (variomators != null)
                    {
                        Dictionary<string, Variomator> byGuid = new Dictionary<string, Variomator>();
                        for (int i = 0; i < variomators.Length; i++)
                        {
                            if (variomators[i] != null)
                            {
                                if (byGuid.ContainsKey(variomators[i].guid.Value))
                                {
                                    Debug.LogError("Variomator name is already exists: " + variomators[i].guid.Value + ". " + JalbeRel.GetObjectPath(variomators[i].transform));
                                }
                                else
                                {
                                    byGuid.Add(variomators[i].guid.Value, variomators[i]);
                                }
                            }
                        }
                        foreach (string key in variomatorsData.Keys)
                        {
                            if (byGuid.ContainsKey(key))
                            {
                                // The stored string is the CurrentAnimation that SaveProgress
                                // recorded.
                                byGuid[key].SetVarioState(variomatorsData[key]);
                            }
                        }
                    }
                }
            }

            if (sceneMultivariantSpriteStorage.is_local_file_exists)
            {
                yield return sceneMultivariantSpriteStorage.GetContent();
                if (sceneMultivariantSpriteStorage != null && sceneMultivariantSpriteStorage.value != null)
                {
                    Dictionary<string, string> multivariantSpritesData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(sceneMultivariantSpriteStorage.value);
                    if (multivariantSprites != null)
                    {
                        Dictionary<string, MultivariantSprite> byGuid = new Dictionary<string, MultivariantSprite>();
                        for (int i = 0; i < multivariantSprites.Length; i++)
                        {
                            if (multivariantSprites[i] != null)
                            {
                                if (byGuid.ContainsKey(multivariantSprites[i].guid.Value))
                                {
                                    Debug.LogError("MultivariantSprite name is already exists: " + multivariantSprites[i].guid.Value + ". " + JalbeRel.GetObjectPath(multivariantSprites[i].transform));
                                }
                                else
                                {
                                    byGuid.Add(multivariantSprites[i].guid.Value, multivariantSprites[i]);
                                }
                            }
                        }
                        foreach (string key in multivariantSpritesData.Keys)
                        {
                            if (byGuid.ContainsKey(key))
                            {
                                // The stored string is the CurrentSprite that SaveProgress
                                // recorded.
                                byGuid[key].SetMultivariantState(multivariantSpritesData[key]);
                            }
                        }
                    }
                }
            }
            // Notes are restored only when a CollectableNotesController exists; the saved array
            // replaces its notes.
            if (Singleton<CollectableNotesController>.Instance != null && sceneNotesStorage.is_local_file_exists)
            {
                yield return sceneNotesStorage.GetContent();
                if (sceneNotesStorage != null && sceneNotesStorage.value != null)
                {
                    Singleton<CollectableNotesController>.Instance.notes = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(sceneNotesStorage.value);
                }
            }
            if (sceneMessagesStorage.is_local_file_exists)
            {
                yield return sceneMessagesStorage.GetContent();
                if (sceneMessagesStorage != null && sceneMessagesStorage.value != null)
                {
                    // The saved list replaces the database's messages instead of being merged into
                    // them.
                    messagesDataBase.Messages = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(sceneMessagesStorage.value);
                }
            }
            // Runs after every restore above, so each activator checks against loaded state.
            for(int i = 0; i < stateActivators.Length; i++)
            {
                if (stateActivators[i] != null)
                {
                    stateActivators[i].Check();
                }
            }
            yield return new WaitForEndOfFrame();
            // The callback sits between two end-of-frame waits; the loader is hidden one frame
            // after it.
            LoadFinished();
            yield return new WaitForEndOfFrame();
            if (Singleton<MenuController>.Instance != null)
            {
                Singleton<MenuController>.Instance.HideLoader();
            }
            if (Singleton<MenuController>.Instance != null)
            {
                Singleton<MenuController>.Instance.StopMenuMusic(true);
            }
        }

        /// <summary>
        /// Needs LoadProgress to have run in this scene, because sceneLocationStorage and the other
        /// scene storages are used without null checks. Writes the last chapter and the location,
        /// then one JSON object per category keyed by guid.
        /// </summary>
        public void SaveProgress()
        {
                // Without a MenuController the last chapter is stored as 1.
                storageLastChapter.value = Singleton<MenuController>.Instance != null ? Singleton<MenuController>.Instance.CurrentChapter : 1;

                sceneLocationStorage.SetFromString(Singleton<Map>.Instance.LocationName);

            // Each dictionary spans all groups: the first occurrence of a guid is saved and later
            // ones are only logged.
            Dictionary<string, double> saveValuesData = new Dictionary<string, double>();
            Dictionary<string, string> variomatorsData = new Dictionary<string, string>();
            Dictionary<string, string> multivariantSpritesData = new Dictionary<string, string>();

            for (int j = 0; j < saveGroups.Length; j++)
            {
                AbstractValue[] saveValues = saveGroups[j].saveValues;
                StateActivator[] stateActivators = saveGroups[j].stateActivators;
                Variomator[] variomators = saveGroups[j].variomators;
                MultivariantSprite[] multivariantSprites = saveGroups[j].multivariantSprites;

                for (int i = 0; i < saveValues.Length; i++)
                {
                    if (saveValues[i] != null)
                    {
                        if (saveValuesData.ContainsKey(saveValues[i].guid.Value))
                        {
                            Debug.LogError("Save value key is already exists: " + saveValues[i].guid.Value + ". " + JalbeRel.GetObjectPath(saveValues[i].transform));
                        }
                        else
                        {
                            // Stored as a double, the same type LoadProgress deserializes into.
                            saveValuesData.Add(saveValues[i].guid.Value, saveValues[i].Value);
                        }
                    }
                }
                for (int i = 0; i < variomators.Length; i++)
                {
                    if (variomators[i] != null)
                    {
                        if (variomatorsData.ContainsKey(variomators[i].guid.Value))
                        {
                            Debug.LogError("Variomator name is already exists: " + variomators[i].guid.Value + ". " + JalbeRel.GetObjectPath(variomators[i].transform));
                        }
                        else
                        {
                            variomatorsData.Add(variomators[i].guid.Value, variomators[i].CurrentAnimation);
                        }
                    }
                }
                for (int i = 0; i < multivariantSprites.Length; i++)
                {
                    if (multivariantSprites[i] != null)
                    {
                        if (multivariantSpritesData.ContainsKey(multivariantSprites[i].guid.Value))
                        {
                            Debug.LogError("MultivariantSprite name is already exists: " + multivariantSprites[i].guid.Value + ". " + JalbeRel.GetObjectPath(multivariantSprites[i].transform));
                        }
                        else
                        {
                            multivariantSpritesData.Add(multivariantSprites[i].guid.Value, multivariantSprites[i].CurrentSprite);
                        }
                    }
                }
            }

            sceneSaveValuesStorage.SetFromString(Newtonsoft.Json.JsonConvert.SerializeObject(saveValuesData));
            sceneVariomatorsStorage.SetFromString(Newtonsoft.Json.JsonConvert.SerializeObject(variomatorsData));
            sceneMultivariantSpriteStorage.SetFromString(Newtonsoft.Json.JsonConvert.SerializeObject(multivariantSpritesData));
            // Notes are written only when the notes controller exists; otherwise the existing
            // notes file is left as it is.
            if (Singleton<CollectableNotesController>.Instance != null)
            {
                sceneNotesStorage.SetFromString(Newtonsoft.Json.JsonConvert.SerializeObject(Singleton<CollectableNotesController>.Instance.notes));
            }
            sceneMessagesStorage.SetFromString(Newtonsoft.Json.JsonConvert.SerializeObject(messagesDataBase.Messages));
            // Written only if SaveInventory was called since the last save, using the JsonUtility
            // format that GetInventoryDb parses.
            if (inventoryDataBase != null)
            {
                sceneInventoryStorage.SetFromString(JsonUtility.ToJson(inventoryDataBase, true));
                inventoryDataBase = null;
            }
        }

        /// <summary>
        /// Removes only the files whose storages were already created by LoadProgress or
        /// LoadInventoryAsync; null ones are skipped.
        /// </summary>
        public void DeleteProgress()
        {
            if (sceneLocationStorage != null)
            {
                sceneLocationStorage.RemoveContent();
            }
            if (sceneSaveValuesStorage != null)
            {
                sceneSaveValuesStorage.RemoveContent();
            }
            if (sceneVariomatorsStorage != null)
            {
                sceneVariomatorsStorage.RemoveContent();
            }
            if (sceneMultivariantSpriteStorage != null)
            {
                sceneMultivariantSpriteStorage.RemoveContent();
            }
            if (sceneInventoryStorage != null)
            {
                sceneInventoryStorage.RemoveContent();
            }
            if (sceneNotesStorage != null)
            {
                sceneNotesStorage.RemoveContent();
            }
            if (sceneMessagesStorage != null)
            {
                sceneMessagesStorage.RemoveContent();
            }
        }

        /// <summary>
        /// Clears a chapter by file name instead of by active scene. Example: id 3 removes
        /// ta3.location.txt, ta3.savevalues.txt and the five other ta3 files. It leaves lastChapter
        /// and the first-launch marker untouched.
        /// </summary>
        public void DeleteProgress(int id)
        {
            StorageFileText locationStorage = new StorageFileText("saves", "ta" + id + ".location.txt");
            StorageFileText saveValuesStorage = new StorageFileText("saves", "ta" + id + ".savevalues.txt");
            StorageFileText variomatorsStorage = new StorageFileText("saves", "ta" + id + ".variomators.txt");
            StorageFileText multivariantSpriteStorage = new StorageFileText("saves", "ta" + id + ".multivariantSprites.txt");
            StorageFileText inventoryStorage = new StorageFileText("saves", "ta" + id + ".inventory.txt");
            StorageFileText notesStorage = new StorageFileText("saves", "ta" + id + ".notes.txt");
            StorageFileText messagesStorage = new StorageFileText("saves", "ta" + id + ".messages.txt");
            if (locationStorage != null)
            {
                locationStorage.RemoveContent();
            }
            if (saveValuesStorage != null)
            {
                saveValuesStorage.RemoveContent();
            }
            if (variomatorsStorage != null)
            {
                variomatorsStorage.RemoveContent();
            }
            if (multivariantSpriteStorage != null)
            {
                multivariantSpriteStorage.RemoveContent();
            }
            if (inventoryStorage != null)
            {
                inventoryStorage.RemoveContent();
            }
            if (notesStorage != null)
            {
                notesStorage.RemoveContent();
            }
            if (messagesStorage != null)
            {
                messagesStorage.RemoveContent();
            }
        }

        /// <summary>
        /// Lets callers that are not coroutines load the inventory; LoadFinished runs once the file
        /// is read, or straight away if there is none.
        /// </summary>
        public void LoadInventory(System.Action LoadFinished)
        {
            StartCoroutine(LoadInventoryAsync(LoadFinished));
        }
        private IEnumerator LoadInventoryAsync(System.Action LoadFinished)
        {
            string activeScene = SceneManager.GetActiveScene().name;

            // The only place the inventory storage is created; GetInventoryDb and the inventory
            // write in SaveProgress depend on it.
            sceneInventoryStorage = new StorageFileText("saves", activeScene + ".inventory.txt");
            if (sceneInventoryStorage.is_local_file_exists)
            {
                yield return sceneInventoryStorage.GetContent();
            }
            LoadFinished();
        }


        public InventoryDataBase GetInventoryDb()
        {
            // Null when the scene has no inventory file; otherwise the content read by
            // LoadInventoryAsync is parsed.
            return sceneInventoryStorage.is_local_file_exists ? JsonUtility.FromJson<InventoryDataBase>(sceneInventoryStorage.value) : null;
        }

        /// <summary>
        /// Only keeps the instance; nothing is written until SaveProgress.
        /// </summary>
        public void SaveInventory(InventoryDataBase inventoryDataBase)
        {
            this.inventoryDataBase = inventoryDataBase;
        }

        public int LastChapter
        {
            get
            {
                // A stored 0 is reported as chapter 1; any other value, for example 3, is returned
                // as it is.
                return storageLastChapter.value == 0 ? 1 : storageLastChapter.value;
            }
        }
    }
}

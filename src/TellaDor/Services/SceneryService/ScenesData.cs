/*
 * Keeps a grid of setting bundles with one ScenesLocalizedData for each pair formed from a scenery
 * list and a localization list. Adding a scenery or a localization creates its pairs with every
 * entry of the other list, and removing one deletes its pairs, so the grid stays complete. Both
 * lists and the grid start with a DEFAULT entry. GetSetting finds a pair and asks it for the
 * setting of the requested type.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [Obsolete]
    public class ScenesData : ScriptableObject
    {
        [SerializeField]
        private List<ScenesLocalizedData> _data;
        [SerializeField]
        private List<string> _scenariesList;
        [SerializeField]
        private List<string> _localizationsList;
        public List<string> ScenariesList { get { return _scenariesList; } }
        public List<string> LocalizationsList { get { return _localizationsList; } }

        /// <summary>
        /// Names both the default scenery and the default localization; the parameterless
        /// GetSetting looks up that pair.
        /// </summary>
        private string _default = "DEFAULT";
        public ScenesData()
        {
            _scenariesList = new List<string>();
            _localizationsList = new List<string>();
            _data = new List<ScenesLocalizedData>();

            ScenariesList.Add(_default);
            LocalizationsList.Add(_default);

            // Seeds the DEFAULT/DEFAULT pair so that the parameterless GetSetting has an entry
            // from the start.
            Data.Add(new ScenesLocalizedData(_default, _default));

        }

        public List<ScenesLocalizedData> Data => _data;


        public bool ScenaryContains(string scenary)
        {
            return _scenariesList.Contains(scenary);
        }

        public bool LocalizationContains(string localization)
        {
            return _localizationsList.Contains(localization);
        }
        /// <summary>
        /// A duplicate name is ignored. Example: with localizations DEFAULT and ES, adding scenery
        /// X appends the pairs (X, DEFAULT) and (X, ES).
        /// </summary>
        public void AddScene(string scene)
        {
            if (ScenariesList.Contains(scene))
                return;
            ScenariesList.Add(scene);

            foreach (var localization in LocalizationsList)
            {
                Data.Add(new ScenesLocalizedData(scene, localization));
            }
            SetDirtyAsset();
        }
        /// <summary>
        /// Mirror of AddScene: appends one new pair for each existing scenery.
        /// </summary>
        public void AddLocalization(string loc)
        {
            if (LocalizationsList.Contains(loc))
                return;
            LocalizationsList.Add(loc);

            foreach (var scene in ScenariesList)
            {
                Data.Add(new ScenesLocalizedData(scene, loc));
            }
            SetDirtyAsset();
        }
        public void RemoveScene(string scene)
        {
            if (!ScenariesList.Contains(scene))
                return;
            ScenariesList.Remove(scene);
            // Walks backwards so that a removal does not shift the indices still to be visited;
            // Remove finds the element through the Equals override, which compares scenary and
            // localization.
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].scenary == scene)
                    Data.Remove(Data[i]);
            }
            SetDirtyAsset();
        }
        public void RemoveLocalization(string localization)
        {
            if (!LocalizationsList.Contains(localization))
                return;
            LocalizationsList.Remove(localization);
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].localization == localization)
                    Data.Remove(Data[i]);
            }
            SetDirtyAsset();
        }

        private void SetDirtyAsset()
        {
        }

        /// <summary>
        /// First throws InvalidOperationException when no DEFAULT/DEFAULT pair exists, for instance
        /// after RemoveScene of DEFAULT; the result is null when the pair holds no setting of type
        /// T.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            ScenesLocalizedData data = Data.First(i => i.scenary == _default && i.localization == _default);
            return data.GetSetting<T>();
        }
        /// <summary>
        /// Needs an exact match on both names, and First throws when that pair is missing.
        /// </summary>
        public T GetSetting<T>(string scenary, string localization) where T : ScriptableObject
        {
            ScenesLocalizedData data = Data.First(i => i.scenary == scenary && i.localization == localization);
            return data.GetSetting<T>();
        }

    }
}

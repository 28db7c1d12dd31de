/*
 * Serializable dictionary key that pairs a localization value with a text id built from it and an
 * editor expand flag. The nested comparer treats keys as equal when their localizations match, so
 * the id and the flag play no part in lookups.
 */
using Assets.tellador.CommonTools.Utils;
using System.Collections.Generic;
using UnityEngine;

using System;

namespace TellaDor.Services
{

    [Serializable]
    public class LocalizationDataKey
    {
        public class EqualityComparer: IEqualityComparer<LocalizationDataKey>
        {
            public bool Equals(LocalizationDataKey x, LocalizationDataKey y)
            {
                // Reference equality is checked first, so the same instance, or two nulls, compare
                // equal; otherwise only Localization is compared.
                return x == y || x.Localization == y.Localization;
            }

            public int GetHashCode(LocalizationDataKey obj)
            {
                return (int)obj.Localization;
            }
        }
        
        [SerializeField]
        private string _id = "";

        [SerializeField]
        private LocalizationParams.TLocalization _localization;

        [SerializeField]
        private bool _isExpanded = false; // UI expand state

        public LocalizationDataKey() { ChangeKey(LocalizationParams.TLocalization.DEFAULT); }
        public LocalizationDataKey(LocalizationParams.TLocalization localization) { ChangeKey(localization); }

        public void ChangeKey(LocalizationParams.TLocalization localization)
        {
            // The id is the enum name, so BR gives "BR".
            this._id = string.Format("{0}", localization);
            this._localization = localization;
        }

        public LocalizationParams.TLocalization Localization
        {
            get => this._localization;
        }

        public string Id
        {
            get => this._id;
        }

        public bool IsExpanded
        {
            get => this._isExpanded;
            set => this._isExpanded = value;
        }
    }
}

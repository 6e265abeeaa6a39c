// Stand-in for I2 Localization (not the real package): text parameters and the current language, no translation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The language applied last by a SetLanguage ("English" until then).</summary>
        public static string CurrentLanguage { get; set; } = "English";
    }

    public class LocalizationParamsManager : MonoBehaviour
    {
        [Serializable]
        public struct ParamValue
        {
            public string Name, Value;
        }

        public List<ParamValue> _Params = new List<ParamValue>();

        /// <summary>Stores the value under the name (localize is accepted and ignored: there is no translation).</summary>
        public void SetParameterValue(string ParamName, string paramValue, bool localize = true)
        {
            for (int i = 0; i < _Params.Count; i++)
            {
                if (_Params[i].Name == ParamName)
                {
                    _Params[i] = new ParamValue { Name = ParamName, Value = paramValue };
                    return;
                }
            }
            _Params.Add(new ParamValue { Name = ParamName, Value = paramValue });
        }

        /// <summary>The stored value of the parameter, or null.</summary>
        public string GetParameterValue(string ParamName)
        {
            foreach (ParamValue p in _Params)
                if (p.Name == ParamName) return p.Value;
            return null;
        }
    }

    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplyLanguage()
        {
            if (!string.IsNullOrEmpty(_Language)) LocalizationManager.CurrentLanguage = _Language;
        }
    }
}

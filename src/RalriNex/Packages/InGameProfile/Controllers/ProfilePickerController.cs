/*
 * Scene-wide source of random bot profiles: nationalities, flags, names and colours. Names come
 * from a per-nationality database. When a text asset is assigned, that database is parsed from it
 * in OnAwake; otherwise the serialized dictionary is used. Names and colours handed out are
 * recorded so they are not repeated until every candidate has been used, after which the record is
 * cleared. ClearUsedProfiles resets both records at once.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.InGameProfile.Enums;
using RalriNex.Packages.InGameProfile.Models;
using UnityEngine;

namespace RalriNex.Packages.InGameProfile.Controllers
{
    public class ProfilePickerController : SingletonBehaviour<ProfilePickerController>
    {
        [SerializeField]
        private TextAsset _botNameDatabaseText;
        [SerializeField]
        private NationalityStringListDictionary _nameDatabase;
        [SerializeField]
        private ColorStorage _colorDatabase;

        
        [System.Serializable]
        private class StringStorage : RocketUtils.SerializableDictionary.SerializableDictionary.Storage<System.Collections.Generic.List<string>> { }
        [System.Serializable]
        private class NationalityStringListDictionary : RocketUtils.SerializableDictionary.SerializableDictionary<Nationality, System.Collections.Generic.List<string>, StringStorage> { }
        /// <summary>
        /// Filled in OnAwake, so GetNationality and GetName need OnAwake to have run first.
        /// </summary>
        private System.Array _nationalities;

        public FlagDictionary Flags;
        
        protected override void OnAwake()
        {
            _nationalities = System.Enum.GetValues(typeof(Nationality));
            if (_botNameDatabaseText != null)
                ParseNameDatabase();
        }
        
        System.Collections.Generic.List<string> _namesUsed = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<Color> _colorsUsed = new System.Collections.Generic.List<Color>();

        public void ClearUsedProfiles()
        {
            _namesUsed.Clear();
            _colorsUsed.Clear();
        }
        
        public Nationality GetNationality()
        {
            // Random.Range with int arguments excludes the upper bound, so every enum value has
            // the same chance.
            return (Nationality)_nationalities.GetValue(Random.Range(0, _nationalities.Length));
        }
        
        public Sprite GetFlag(Nationality nation)
        {
            // Nationalities without their own sprite fall back to the global flag.
            if (Flags.Flags.TryGetValue(nation, out Sprite flag))
            {
                return flag;
            }
            return Flags.Global;
        }
        
        public string GetName()
        {
            Nationality nationality = GetNationality();
            int trial = 0;
            // Rerolls until the nationality has names. The fixed fallback name is returned once
            // more than 100 rerolls have missed.
            while (!_nameDatabase.ContainsKey(nationality))
            {
                nationality = GetNationality();
                trial++;
                if(trial > 100)
                    return "Player";
            }
            // Every name used: the list starts over.
            if (_nameDatabase.Values.SelectMany(n => n).All(_namesUsed.Contains))
                _namesUsed.Clear();
            string name = GetName(nationality);
            
            // A repeat restarts the whole call and rolls a new nationality too. The exhaustion
            // check above leaves at least one unused name whenever the database has any, so the
            // recursion ends when one is drawn.
            if(_namesUsed.Contains(name))
                name = GetName();
            else _namesUsed.Add(name);
            return name;
        }

        private string GetName(Nationality nationality)
        {
            return _nameDatabase[nationality][Random.Range(0, _nameDatabase[nationality].Count())];
        }
        /// <summary>
        /// Follows the same rule as GetName() but only over the given nationalities. The record is
        /// cleared only when every name of these nationalities is used, and a repeat retries with a
        /// new random pick among them.
        /// </summary>
        public string GetName(params Nationality[] nationalities)
        {
            if (nationalities.SelectMany(n => _nameDatabase[n]).All(_namesUsed.Contains))
                _namesUsed.Clear();
            Nationality nationality = (Nationality)nationalities.GetValue(Random.Range(0, nationalities.Length));
            var name = GetName(nationality);
            if(_namesUsed.Contains(name))
                name = GetName(nationalities);
            else _namesUsed.Add(name);
            
            return name;
        }
        public Color GetColor()
        {
            // Example: with three colours all used, the record is cleared and any colour may come
            // next. Otherwise picks repeat until an unused colour is drawn, which is then
            // recorded.
            if (_colorDatabase.Colors.All(_colorsUsed.Contains))
                _colorsUsed.Clear();
            var col = _colorDatabase.Colors[Random.Range(0, _colorDatabase.Colors.Count)];
            if (_colorsUsed.Contains(col))
                col = GetColor();
            else _colorsUsed.Add(col);
            return col;
        }

        private void ParseNameDatabase()
        {
            _nameDatabase = new NationalityStringListDictionary();
            // Splitting on any line ending leaves an empty piece between the \r and \n of a
            // Windows line break; the blank pieces are dropped on the next line.
            System.Collections.Generic.List<string> names = System.Text.RegularExpressions.Regex.Split(_botNameDatabaseText.text, "\n|\r|\r\n").ToList();
            names = names.Where(s => !string.IsNullOrEmpty(s)).ToList();
            // The expected layout, repeated for each nationality, is a line with the Nationality
            // enum name, a line with the name count, then that many name lines. The loop index
            // advances inside the body. A count that does not parse reads as 0, so that
            // nationality gets an empty list and the next line is taken as a nationality.
            for (int i = 0; i < names.Count;)
            {
                string nationName = names[i];
                // Enum.Parse throws ArgumentException on a line that is not a Nationality member
                // name.
                Nationality nationality = (Nationality)System.Enum.Parse(typeof(Nationality), nationName);
                _nameDatabase[nationality] = new System.Collections.Generic.List<string>();
                
                i++;
                int.TryParse(names[i], out int nameCount);
                i++;
                while (nameCount-- != 0)
                {
                    _nameDatabase[nationality].Add(names[i]);
                    i++;
                }
            }
        }
    }
}

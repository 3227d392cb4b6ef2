/*
 * Holds one achievement's state: a string key, a done flag, and four byte codes for type, icon,
 * difficulty and category. It is built either from plain values or from the current row of an
 * SQLiteDataReader, whose columns are read by name.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Achievements
{
    /// <summary>
    /// Ce sont les trophées du jeu
    /// </summary>
    public class Achievement
    {
        private String _cle;
        private Boolean _isRealise;
        private Byte _typeAchievement;
        private Byte _typeIcone;
        private Byte _difficulte;
        private Byte _categorie;

        public string Cle { get => _cle; set => _cle = value; }
        public bool IsRealise { get => _isRealise; set => _isRealise = value; }
        public byte TypeAchievement { get => _typeAchievement; set => _typeAchievement = value; }
        public byte TypeIcone { get => _typeIcone; set => _typeIcone = value; }
        public byte Difficulte { get => _difficulte; set => _difficulte = value; }
        public byte Categorie { get => _categorie; set => _categorie = value; }

        public Achievement(String key, Boolean isrealise, Byte type, Byte type_icone, Byte difficulte, Byte categorie)
        {
            _cle = key;
            _isRealise = isrealise;
            _typeAchievement = type;
            _typeIcone = type_icone;
            _difficulte = difficulte;
            _categorie = categorie;
        }

        public Achievement(SQLiteDataReader r)
        {
            // Columns are converted one by one. If a column is missing or fails to convert, the
            // exception goes to Monitoring.Exception, tagged with the type and method name. The
            // constructor still returns normally, and fields not yet reached keep their defaults
            // (null key, false, 0).
            try
            {
                _cle = Convert.ToString(r["key"]);
                _isRealise = Convert.ToBoolean(r["is_realise"]);
                _typeAchievement = Convert.ToByte(r["type"]);
                _typeIcone = Convert.ToByte(r["type_icone"]);
                _difficulte = Convert.ToByte(r["difficulte"]);
                _categorie = Convert.ToByte(r["categorie"]);
            }
            catch (Exception exc) { LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod()); }
        }
    }
}

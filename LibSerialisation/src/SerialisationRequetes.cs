/*
 * Holds the XML-serialisable form of an SQL command: its text plus a list of parameters. Each
 * parameter carries a name, a value and its DbType, stored as the enum's number in a string.
 */
using System;
using System.Collections.Generic;

namespace LibSerialisation
{
    [Serializable]
    public class SerialisationRequetes
    {
        private string _requete;

        public string Requete
        {
            get { return _requete; }
            set { _requete = value; }
        }

        List<ParametresRequetes> _listeParametres;

        public List<ParametresRequetes> ListeParametres
        {
            get { return _listeParametres; }
            set { _listeParametres = value; }
        }

        public SerialisationRequetes()
        {
            // The list is created here so that SerializeRequete can add parameters without a null
            // check.
            this._listeParametres = new List<ParametresRequetes>();
        }
    }

    [Serializable]
    public class ParametresRequetes
    {
        private object _valeur;

        public object Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _type;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ParametresRequetes()
        {
        }
        
        public static string GetStringFromDBType(System.Data.DbType dbType)
        {
            // Writes the enum's underlying number as decimal text; for example, DbType.String
            // becomes "16".
            return (Convert.ToInt32(dbType)).ToString();
        }

        /// <summary>
        /// Reverses GetStringFromDBType, so "16" gives DbType.String. Text that is not a whole
        /// number makes Convert.ToInt32 throw, which DeserializeRequete catches.
        /// </summary>
        public static System.Data.DbType GetDBTypeFromString(string dbType)
        {
            int index = System.Convert.ToInt32(dbType);
            return (System.Data.DbType)index;
        }
    }
}

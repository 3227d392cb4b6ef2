/*
 * Models a continent as a tree node that holds the ids of its own countries and a list of child
 * continents. Nodes come either from explicit values or from a database row, whose name is fetched
 * from localized resources rather than read from the row. Countries and children are added with
 * AjouterPays and AjouterContinent, and RetournerLaListeDesPays then walks the tree to gather
 * every country id below a node.
 */
using LibLOCA;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibMETIER.Geographie
{
    public class Continent
    {
        private int _id;
        private int _idContinentParent;
        private string _nom;
        private List<int> _pays;
        /// <summary>
        /// Child continents; each child's countries are included when RetournerLaListeDesPays is
        /// called on this node.
        /// </summary>
        private List<Continent> _continentsFils;

        #region Geters + Seters

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public int IdContinentParent
        {
            get
            {
                return _idContinentParent;
            }

            set
            {
                _idContinentParent = value;
            }
        }

        public string Nom
        {
            get
            {
                return _nom;
            }

            set
            {
                _nom = value;
            }
        }

        public List<int> Pays
        {
            get
            {
                return _pays;
            }

            set
            {
                _pays = value;
            }
        }

        public List<Continent> ContinentsFils
        {
            get
            {
                return _continentsFils;
            }

            set
            {
                _continentsFils = value;
            }
        }

        #endregion

        public Continent(int id, string nom, int id_continent_parent)
        {
            this._id = id;
            this._nom = nom;
            this._idContinentParent = id_continent_parent;
            this._pays = new List<int>();
            this._continentsFils = new List<Continent>();
        }

        /// <summary>
        /// Only id and id_continent_parent are read from the row, and the name is built from the
        /// id. If a conversion throws, the exception is logged before the lists are created, so
        /// they stay null.
        /// </summary>
        public Continent(System.Data.SQLite.SQLiteDataReader reader)
        {
            try
            {
                this._id = System.Convert.ToInt32(reader["id"]);
                this._idContinentParent = System.Convert.ToInt32(reader["id_continent_parent"]);
                // For id 3 the resource key is "CONTINENT_3".
                this._nom = Localisation.GetStringFromResources("CONTINENT_" + this._id);
                this._pays = new List<int>();
                this._continentsFils = new List<Continent>();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Only the country's Id is kept, not the object, and duplicates are not checked, so adding
        /// the same country twice lists its id twice.
        /// </summary>
        public void AjouterPays(Pays pays)
        {
            this._pays.Add(pays.Id);
        }

        /// <summary>
        /// The child is stored by reference; adding the same child twice makes its countries appear
        /// twice in RetournerLaListeDesPays.
        /// </summary>
        public void AjouterContinent(Continent continent)
        {
            this._continentsFils.Add(continent);
        }

        /// <summary>
        /// Returns this node's country ids followed by each child's full list, depth first.
        /// Example: countries [1, 2] and one child with [3] whose own child has [4] give [1, 2, 3,
        /// 4]. Duplicates are kept, and if a child throws, the ids gathered so far are returned
        /// after logging.
        /// </summary>
        public List<int> RetournerLaListeDesPays()
        {
            // Starting from a copy means the caller can change the returned list without touching
            // _pays.
            List<int> tous_les_pays = new List<int>(this._pays);

            try
            {
                for (int i = 0; i < this._continentsFils.Count; i++)
                {
                    tous_les_pays.AddRange(this._continentsFils[i].RetournerLaListeDesPays());
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaListeDesPays"));
            }
            return tous_les_pays;
        }

    }
}

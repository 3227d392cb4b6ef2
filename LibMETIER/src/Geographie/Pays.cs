/*
 * Describes a country or nationality. The database constructor reads one row and takes the display
 * names from localisation resources keyed by the abbreviation. It then runs two more queries on
 * the same connection: the component country ids when the row is flagged composite, and the
 * regions. Nationality checks rely on PaysQuiComposent, which for a non-composite country holds
 * only its own id. Equality and hashing both use Id alone.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Linq;

namespace LibMETIER.Geographie
{
    public class Pays
    {
        private int _id = 0;
        private string _nomPays = "";
        private string _nationaliteMasculine = "";
        private string _nationaliteFeminine = "";
        private string _abrev = "";
        private int _idContinentParent;
        private bool _estCeUneNationalite;
        private bool _estCeUnPaysCompose;
        private int _superficie;
        private float _coefficientCoutLoyer;

        /// <summary>
        /// Holds the component country ids of a composite country; otherwise it has a single entry,
        /// the country's own id.
        /// </summary>
        private List<int> _paysQuiComposent;
        private List<LangueDuPays> _languesParlees;
        private List<FrontierePays> _frontieres;
        private List<RegionDuPays> _regions;

        /// <summary>
        /// Only the name and the rent coefficient (1) are set; Id is 0 and the list fields stay
        /// null.
        /// </summary>
        public Pays(string nom)
        {
            _id = 0;
            _nomPays = nom;
            _coefficientCoutLoyer = 1;
        }

        /// <summary>
        /// The languages and regions lists are created before any column is read, so they are
        /// non-null even if loading fails later; the languages are not filled here. Any exception
        /// in the outer block is logged and ends loading, leaving later fields at their defaults.
        /// Frontieres is not set by this constructor.
        /// </summary>
        public Pays(SQLiteDataReader p, SQLiteConnection connev, bool chargerLangues = true)
        {
            try
            {
                // Chargement des langues parlées :
                _languesParlees = new List<LangueDuPays>();
                _regions = new List<RegionDuPays>();

                // A failed id conversion falls back to 0 and loading continues, so the queries
                // below then filter on 0.
                try { _id = Convert.ToInt32(p["id"]); }
                catch { _id = 0; }
                _abrev = Convert.ToString(p["abreviation"]);
                _idContinentParent = Convert.ToInt32(p["id_continent"]);
                _estCeUneNationalite = Convert.ToBoolean(p["isNationalite"]);
                _estCeUnPaysCompose = Convert.ToBoolean(p["isPaysCompose"]);
                _superficie = Convert.ToInt32(p["superficie"]);
                _coefficientCoutLoyer = Convert.ToSingle(p["coefficient_cout_loyer"]);

                // Chargement des versions masculines et feminines dans la langue active :
                try
                {
                    // With localisation on, the abbreviation builds the resource keys: "FR" gives
                    // PAYS_FR, NATION_FR and NATION_FR_1 for the name, the masculine and the
                    // feminine nationality. Otherwise only the name comes from the nom_pays
                    // column, and the nationalities stay empty. A failure here is logged on its
                    // own, so composition and region loading still run.
                    if (chargerLangues)
                    {
                        _nomPays = LibLOCA.Localisation.GetStringFromResources("PAYS_" + _abrev);
                        _nationaliteMasculine = LibLOCA.Localisation.GetStringFromResources("NATION_" + _abrev);
                        _nationaliteFeminine = LibLOCA.Localisation.GetStringFromResources("NATION_" + _abrev + "_1");
                    }
                    else
                        _nomPays = Convert.ToString(p["nom_pays"]);
                }
                catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > Charger Nationalites > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor")); }

                _paysQuiComposent = new List<int>();
                // Si le pays est un pays composé, on chargera tous les pays qui le composent :
                if(_estCeUnPaysCompose)
                {
                    // Relies on _id having been read above, because the query filters on the
                    // parent id concatenated into the SQL text.
                    SQLiteCommand cV1 = new SQLiteCommand("SELECT id_pays_fils FROM DYN_pays_compose WHERE id_pays_mere=" + _id, connev);
                    SQLiteDataReader pV1 = cV1.ExecuteReader();
                    while (pV1.Read())
                    {
                        _paysQuiComposent.Add(Convert.ToInt32(pV1["id_pays_fils"]));
                    }
                    pV1.Close();
                    cV1.Dispose();
                }
                else { _paysQuiComposent.Add(Id); }

                //##### REGIONS :
                SQLiteCommand cV2 = new SQLiteCommand("SELECT * FROM STA_pays_region WHERE id_pays=" + _id, connev);
                // Each region row is turned into a RegionDuPays from the reader's current row.
                SQLiteDataReader pV2 = cV2.ExecuteReader();
                while (pV2.Read())
                {
                    _regions.Add(new RegionDuPays(pV2));
                }
                pV2.Close();
                cV2.Dispose();
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Makes a shallow copy: the list fields are shared references with the source, so adding a
        /// component id or a language through one instance shows in the other.
        /// </summary>
        public Pays(Pays pays)
        {
            this._abrev = pays._abrev;
            this._estCeUneNationalite = pays._estCeUneNationalite;
            this._estCeUnPaysCompose = pays._estCeUnPaysCompose;
            this._frontieres = pays._frontieres;
            this._id = pays._id;
            this._idContinentParent = pays._idContinentParent;
            this._languesParlees = pays._languesParlees;
            this._nationaliteFeminine = pays._nationaliteFeminine;
            this._nationaliteMasculine = pays._nationaliteMasculine;
            this._nomPays = pays._nomPays;
            this._paysQuiComposent = pays._paysQuiComposent;
            this._coefficientCoutLoyer = pays._coefficientCoutLoyer;
        }

        /// <summary>
        /// Builds a Windows-style path beside the executing assembly, such as
        /// &lt;dir&gt;\images\pays\FR.png; it does not check that the file exists.
        /// </summary>
        public string GetLienDrapeau()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\images\\pays\\" + Abrev + ".png";
        }

        /// <summary>
        /// For a composite country, any id other than its own is searched in the component list;
        /// its own id, and any id for a non-composite country, gets an equality test. For example,
        /// composite 10 with components [3, 4] gives true for 4 and 10 and false for 5. Errors are
        /// logged, and the method returns false.
        /// </summary>
        public bool EstCeQueCestLaMemeNationalite(int id_nat)
        {
            try
            {
                if (EstCeUnPaysCompose && id_nat != Id)
                {
                    bool val = false;
                    for (int i = 0; i < PaysQuiComposent.Count && val == false; i++)
                        if (PaysQuiComposent[i] == id_nat) val = true;
                    return val;
                }
                else
                    return (Id == id_nat);
            }
            catch(Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueCestLaMemeNationalite")); return false; }
        }

        /// <summary>
        /// Uses the same rule as EstCeQueCestLaMemeNationalite, but through List.Contains and
        /// without a catch, so a null component list throws to the caller.
        /// </summary>
        public bool EstCeQueLaNationaliteEstContenue(int id_nationalite)
        {
            if (EstCeUnPaysCompose && id_nationalite != Id)
                return PaysQuiComposent.Contains(id_nationalite);
            else
                return Id == id_nationalite;
           
        }

        public void AjouterLaLangue(LangueDuPays _objetLangue, Langue langueAssociee) // Ajout de la langue.
        {
            try
            {
                _objetLangue.LangueAssociee = langueAssociee;
                _languesParlees.Add(_objetLangue);
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLaLangue")); }
        }

        /// <summary>
        /// Sexe 0 selects the masculine form and 1 the feminine; any other value returns an empty
        /// string.
        /// </summary>
        public string RechercherNationalite(Byte sexe) // Renvoi du nom du pays et de sa nationalité correspondante selon le sexe indiqué.
        {
            string NationaliteCorrespondante = string.Empty;
            switch (sexe)
            {
                case 0:
                    NationaliteCorrespondante = this.NationaliteMasculine;
                    break;
                case 1:
                    NationaliteCorrespondante = this.NationaliteFeminine;
                    break;
            }
            return NationaliteCorrespondante;
        }
        public override string ToString()
        {
            return NomPays;
        }

        /// <summary>
        /// Two countries are equal when their Ids match, whatever their names; objects of other
        /// types, and null, are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Pays)
            {
                Pays nouv = (Pays)obj;
                return Id == nouv.Id;
            }
            return false;
        }

        /// <summary>
        /// Returns Id so that hashing agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }

        /// <summary>
        /// Returns the first region with that id, or null when none matches.
        /// </summary>
        public RegionDuPays RechercherRegionParId(int id_region)
        {
            return _regions.Where(u => u.IdRegion == id_region).FirstOrDefault();
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public float CoefficientCoutLoyer
        {
            get { return _coefficientCoutLoyer; }
            set { _coefficientCoutLoyer = value; }
        }
        public string NomPays
        {
            get{ return _nomPays;}
            set{ _nomPays = value; }
        }
        public string NationaliteMasculine
        {
            get { return _nationaliteMasculine; }
            set { _nationaliteMasculine = value; }
        }
        public string NationaliteFeminine
        {
            get { return _nationaliteFeminine; }
            set { _nationaliteFeminine = value; }
        }
        public string Abrev
        {
            get { return _abrev; }
            set { _abrev = value; }
        }
        public int IdContinentParent
        {
            get { return _idContinentParent; }
            set { _idContinentParent = value; }
        }
        public bool EstCeUneNationalite
        {
            get { return _estCeUneNationalite; }
            set { _estCeUneNationalite = value; }
        }
        public bool EstCeUnPaysCompose
        {
            get { return _estCeUnPaysCompose; }
            set { _estCeUnPaysCompose = value; }
        }
        public List<int> PaysQuiComposent
        {
            get { return _paysQuiComposent; }
            set { _paysQuiComposent = value; }
        }
        public int Superficie
        {
            get { return _superficie; }
            set { _superficie = value; }
        }

        public List<LangueDuPays> LanguesParlees
        {
            get { return _languesParlees; }
            set { _languesParlees = value; }
        }
        public List<FrontierePays> Frontieres
        {
            get { return _frontieres; }
            set { _frontieres = value; }
        }
        /// <summary>
        /// Getter only; the list is filled only by the database constructor.
        /// </summary>
        public List<RegionDuPays> Regions
        {
            get { return _regions; }
        }
    }
}

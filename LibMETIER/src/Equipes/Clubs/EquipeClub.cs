/*
 * Builds a club team from one database row. The base constructor runs first with the same reader
 * and connection. This constructor then copies columns into fields, fills in fixed defaults for
 * optional columns, and may pass the text fields through String_Utils.DecompressString. It also
 * creates a SalleXML when the team has no associated team, and finally queries
 * STA_equipes_division on the same connection for division and conference. Any exception that
 * escapes this sequence is reported to Monitoring, and the object keeps whatever was loaded before
 * the failure. AjouterAssociation records another club as an associated team, and GetLinkSalle
 * looks for a venue image next to the executing assembly.
 */
using System;
using System.IO;
using System.Data.SQLite;
using System.Reflection;
using LibMETIER.Equipes.Salle;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// The attribute lets serializers that honour [Serializable] include all of these fields,
    /// _salle among them.
    /// </summary>
    [Serializable]
    public class EquipeClub : Equipe
    {
        /// <summary>
        /// Read without a fallback, so a bad championnat_id value aborts the rest of the reader
        /// constructor.
        /// </summary>
        int championnat_id;

        /// <summary>
        /// Founding year taken from the creation column, or 1950 when that column cannot be read or
        /// does not fit in a short.
        /// </summary>
        short _creation;

        /// <summary>
        /// Budget and payroll fall back to 2000000 and 700000 when their columns cannot be read.
        /// </summary>
        int budget;
        int masse_salariale;

        string _president;

        int _idVille;

        string _historique;

        int _supporters;
        /// <summary>
        /// Filled from the renomee column inside the same try as Renomee, so it is read only when
        /// renomee_mondiale succeeds first.
        /// </summary>
        float _renomeeNationale;
        int capacite_salle;
        /// <summary>
        /// Division and conference come only from STA_equipes_division and stay 0 when that table
        /// has no row for this team.
        /// </summary>
        int _divisionChamp;
        /// <summary>
        /// Not loaded by either constructor; these counters start at 0 and change only through
        /// NbEtrangers and NbUSA.
        /// </summary>
        int _nbEtrangers = 0;
        int _nbUSA = 0;

        /// <summary>
        /// Created by the reader constructor only when _idEquipeAssociee is 0; otherwise it stays
        /// null until the Salle setter is used.
        /// </summary>
        SalleXML _salle;

        bool _estEnVacances = false;

        byte _typeRecrutement = 0;


        /// <summary>
        /// Venue id from id_salle, handed to SalleXML, and overwritten whenever a venue is assigned
        /// through Salle.
        /// </summary>
        int _idSalle;

        /// <summary>
        /// These association values are the ones another club copies into an EquipeAssociee when it
        /// calls AjouterAssociation with this club.
        /// </summary>
        int _idEquipeAssociee;
        byte _typeAssociation;
        byte _ageMax;
        byte _ageMin;

        byte _categorieAgeCalendrier = 0;
        int _conference;

        /// <summary>
        /// Only the president and history strings are initialised here; numbers keep their field
        /// defaults and _salle stays null.
        /// </summary>
        public EquipeClub()
        {
            _president = "";
            _historique = "";
        }

        /// <summary>
        /// The reader must already be positioned on a row; isDatabaseCrypted only decides whether
        /// the five text fields go through DecompressString after loading.
        /// </summary>
        public EquipeClub(SQLiteDataReader r, SQLiteConnection connev, bool isDatabaseCrypted) : base(r, connev)
        {
            try
            {
                // These reads sit outside any inner try, so a missing or unconvertible value jumps
                // straight to the outer catch and skips every later field and the division query.
                IsEquipeActive = Convert.ToBoolean(r["isActive"]);
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                championnat_id = Convert.ToInt32(r["championnat_id"]);
                nom_equipe = Convert.ToString(r["nom_equipe"]);
                _estEnVacances = Convert.ToBoolean(r["en_vacances"]);
                _typeRecrutement = Convert.ToByte(r["type_recrutement"]);
                _idVille = Convert.ToInt32(r["id_ville"]);
                _idSalle = Convert.ToInt32(r["id_salle"]);
                
                // Each optional column has its own try, so a failed read only swaps in a fallback
                // and loading goes on. A database NULL read through Convert.ToString gives ""
                // rather than throwing, so the fallback applies only when the read itself throws.
                try
                {
                    nom_court_equipe = Convert.ToString(r["nom_court_equipe"]);
                }
                catch
                {
                    nom_court_equipe = nom_equipe;
                }

                try
                {
                    _creation = Convert.ToInt16(r["creation"]);
                }
                catch
                {
                    _creation = 1950;
                }

                try
                {
                    budget = Convert.ToInt32(r["budget"]);
                }
                catch
                {
                    budget = 2000000;
                }
                
                try
                {
                    _president = Convert.ToString(r["president"]);
                }
                catch
                {
                    _president = "";
                }

                try
                {
                    masse_salariale = Convert.ToInt32(r["masse_salariale"]);
                }
                catch
                {
                    masse_salariale = 700000;
                }



                // AbrevLogo also names the image file that GetLinkSalle searches for, so the "a"
                // fallback points that lookup at a.bmp or a.png.
                try
                {
                    AbrevLogo = Convert.ToString(r["abrev_logo"]);
                }
                catch
                {
                    AbrevLogo = "a";
                }

                try
                {
                    AbrevNom = Convert.ToString(r["abrev_nom"]);
                }
                catch
                {
                    // Falls back to the first two characters of the stored short name, for example
                    // "Lyon" gives "Ly". A name shorter than two characters makes Substring throw
                    // out of this catch into the outer handler.
                    AbrevNom = nom_court_equipe.Substring(0,2);
                }

                try
                {
                    PaysId = Convert.ToInt32(r["pays_id"]);
                }
                catch
                {
                    PaysId = 1;
                }

                // Colours have no fallback, so a bad value here ends loading through the outer
                // catch.
                CouleurHome = Convert.ToInt32(r["couleur_home"]);
                CouleurAway = Convert.ToInt32(r["couleur_away"]);

                try
                {
                    Ennemie1 = Convert.ToInt32(r["ennemie_1"]);
                }
                catch
                {
                    Ennemie1 = 0;
                }
                try
                {
                    Ennemie2 = Convert.ToInt32(r["ennemie_2"]);
                }
                catch
                {
                    Ennemie2 = 0;
                }

                try
                {
                    _historique = Convert.ToString(r["historique"]);
                }
                catch
                {
                    _historique = "";
                }
                try
                {
                    _supporters = Convert.ToInt32(r["supporter"]);
                }
                catch
                {
                    _supporters = 0;
                }
                // If renomee_mondiale fails, renomee is never read and both values stay 0. If only
                // renomee fails, Renomee keeps the value already read.
                try
                {
                    Renomee = Convert.ToSingle(r["renomee_mondiale"]);
                    _renomeeNationale= Convert.ToSingle(r["renomee"]);
                }
                catch
                {
                    Renomee = 0;
                }


                try
                {
                    capacite_salle = Convert.ToInt32(r["capacite_salle"]);
                }
                catch
                {
                    capacite_salle = 2000;
                }

                // Forced to 0 after the base constructor, whatever that constructor set.
                CoachId = 0;


                // Association, age and sex columns are required; a failure here skips
                // decompression, venue creation and the division query.
                _typeAssociation = Convert.ToByte(r["type_association"]);
                _idEquipeAssociee = Convert.ToInt32(r["equipe_associee"]);
                _ageMax = Convert.ToByte(r["age_max"]);
                _ageMin = Convert.ToByte(r["age_min"]);

                _categorieAgeCalendrier = Convert.ToByte(r["categorie_age_calendrier"]);
                _sexe = Convert.ToByte(r["sexe"]);

                // Runs after all reads, so fallback values such as the copied full name, "a" or
                // the two-letter abbreviation are also passed through DecompressString;
                // _historique is not.
                if (isDatabaseCrypted==true)
                {
                    nom_court_equipe = String_Utils.DecompressString(nom_court_equipe);
                    nom_equipe = String_Utils.DecompressString(nom_equipe);
                    _president = String_Utils.DecompressString(_president);
                    AbrevLogo = String_Utils.DecompressString(AbrevLogo);
                    AbrevNom = String_Utils.DecompressString(AbrevNom);
                }

                //INITIALISER LA SALLE
                if (_idEquipeAssociee == 0)
                {
                    // Uses IdEquipe from the base class together with the id_salle value read
                    // above.
                    _salle = new SalleXML(IdEquipe, _idSalle);
                }

                //DIVISION_CHAMPIONNAT
                using (var c = new SQLiteCommand("SELECT * FROM STA_equipes_division WHERE id_equipe=@id_equipe", connev))
                {
                    c.Parameters.AddWithValue("@id_equipe", id_equipe);

                    using (SQLiteDataReader d = c.ExecuteReader())
                    {
                        if (d.Read())
                        {
                            _divisionChamp = Convert.ToInt32(d["division"]);
                            _conference = Convert.ToInt32(d["conference"]);
                        }

                        d.Close();
                    }
                }
                    
            }
            catch (Exception e)
            {
                // The message is the runtime type name followed by the name of the current method.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// The argument is cast to EquipeClub, so any other Equipe throws InvalidCastException,
        /// which is reported and adds nothing. The new entry pairs the other team's id with this
        /// team's id, using the other team's association type and age bounds.
        /// </summary>
        public override void AjouterAssociation(Equipe equipe)
        {
            try
            {
                EquipeClub e = (EquipeClub)equipe;

                _equipesAssociees.Add(new EquipeAssociee(e.IdEquipe, id_equipe, e.TypeAssociation, e.AgeMin, e.AgeMax));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterAssociation"));
            }
        }

        /// <summary>
        /// Builds paths under images\salles beside the executing assembly, named after AbrevLogo,
        /// and tries .bmp before .png; for "abc" it checks abc.bmp, then abc.png. It returns ""
        /// when neither file exists.
        /// </summary>
        public string GetLinkSalle()
        {
            bool exists;

            string link = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\images\salles\" + AbrevLogo + ".bmp";
            exists = System.IO.File.Exists(link);

            if (exists == true)
            {
                return link;
            }
            else
            {
                link = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\images\salles\" + AbrevLogo + ".png";
                exists = System.IO.File.Exists(link);

                if (exists == true)
                {
                    return link;
                }
                else
                {
                    //ne pas mettre de image par défaut
                    return "";
                }

            }
        }

        #region Propriétés

        public int ChampionnatId
        {
            get
            {
                return championnat_id;
            }

            set
            {
                championnat_id = value;
            }
        }

        public Int16 Creation
        {
            get
            {
                return _creation;
            }

            set
            {
                _creation = value;
            }
        }

        public Int32 Budget
        {
            get
            {
                return budget;
            }

            set
            {
                budget = value;
            }
        }

        public Int32 MasseSalariale
        {
            get
            {
                return masse_salariale;
            }

            set
            {
                masse_salariale = value;
            }
        }

        public string President
        {
            get
            {
                return _president;
            }

            set
            {
                _president = value;
            }
        }

        public Int32 IdVille
        {
            get
            {
                return _idVille;
            }

            set
            {
                _idVille = value;
            }
        }

        public string Historique
        {
            get
            {
                return _historique;
            }

            set
            {
                _historique = value;
            }
        }
        public Int32 Supporters
        {
            get
            {
                return _supporters;
            }

            set
            {
                _supporters = value;
            }
        }

        public float RenomeeNationale
        {
            get
            {
                return _renomeeNationale;
            }

            set
            {
                _renomeeNationale = value;
            }
        }

        public int IdEquipeAssociee
        {
            get
            {
                return _idEquipeAssociee;
            }

            set
            {
                _idEquipeAssociee = value;
            }
        }
        public byte TypeAssociation
        {
            get
            {
                return _typeAssociation;
            }

            set
            {
                _typeAssociation = value;
            }
        }
        public byte AgeMax
        {
            get
            {
                return _ageMax;
            }

            set
            {
                _ageMax = value;
            }
        }
        public byte AgeMin
        {
            get
            {
                return _ageMin;
            }

            set
            {
                _ageMin = value;
            }
        }

        public Int32 CapaciteSalle
        {
            get
            {
                return capacite_salle;
            }

            set
            {
                capacite_salle = value;
            }
        }

        public int DivisionChamp
        {
            get
            {
                return _divisionChamp;
            }

            set
            {
                _divisionChamp = value;
            }
        }

        public int Conference
        {
            get
            {
                return _conference;
            }

            set
            {
                _conference = value;
            }
        }

        public int NbEtrangers
        {
            get
            {
                return _nbEtrangers;
            }

            set
            {
                _nbEtrangers = value;
            }
        }

        public int NbUSA
        {
            get
            {
                return _nbUSA;
            }

            set
            {
                _nbUSA = value;
            }
        }

        /// <summary>
        /// The setter also copies the venue's IdSalle into _idSalle, so both stay in step.
        /// </summary>
        public SalleXML Salle
        {
            get
            {
                return _salle;
            }

            set
            {
                _salle = value;
                _idSalle = value.IdSalle;
            }
        }

        public byte TypeRecrutement
        {
            get
            {
                return _typeRecrutement;
            }

            set
            {
                _typeRecrutement = value;
            }
        }

        public int IdSalle
        {
            get
            {
                return _idSalle;
            }

            set
            {
                _idSalle = value;
            }
        }

        /// <summary>
        /// Overrides the base property and is backed by the en_vacances column.
        /// </summary>
        public override bool EstEnVacances
        {
            get
            {
                return _estEnVacances;
            }

            set
            {
                _estEnVacances = value;
            }
        }

        public byte CategorieAgeCalendrier
        {
            get
            {
                return _categorieAgeCalendrier;
            }

            set
            {
                _categorieAgeCalendrier = value;
            }
        }
        #endregion
    }
}

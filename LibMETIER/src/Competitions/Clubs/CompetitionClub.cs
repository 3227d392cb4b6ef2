/*
 * Builds a club competition from a row of competition data, then loads its rules and its list of
 * participating team ids over the same SQLite connection. The reading constructor fills the
 * base-class fields first and gives defaults to optional columns. It decompresses the text fields
 * when the database flag is set, then queries the rules table, and calls RemplirListeEquipe last,
 * so the team list is loaded only once Id is known. The team list is rebuilt from scratch on each
 * refill and is then searched by IsEquipePresente. Any exception in either constructor or in the
 * refill is passed to Monitoring.Exception and swallowed, which leaves the object partly filled.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    public class CompetitionClub:Competition
    {
        /// <summary>
        /// Sex codes for a competition, mapped to the shared human constants so they compare equal
        /// to values stored elsewhere.
        /// </summary>
        public static class eCompetitionClubSexe
        {
            public const byte MALE = LibCONSTANTES.Humains.Humains_CONSTANTES.SEXE_MASCULIN, FEMALE = LibCONSTANTES.Humains.Humains_CONSTANTES.SEXE_FEMININ;
        }

        // Catégorie d'âge : équipes seniors ou sélections de jeunes.
        public static class eCompetitionClubType
        {
            public const byte CLUBS = LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_CATEGORIE_AGE_SENIOR, SELECTION = LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_CATEGORIE_AGE_JEUNES;
        }

        /// <summary>
        /// Raw playable flag from the row. CetteCompetitionPeutElleEtreJouable honours it only when
        /// IsActive is true.
        /// </summary>
        bool _peutElleEtreJouable;
        string _president;
        /// <summary>
        /// Backs TypeDeSimulation and is 0 when the joue column can't be read.
        /// </summary>
        byte _joue;
        /// <summary>
        /// RemplirListeEquipe and ClearListeEquipe replace this list with a new one rather than
        /// clearing it, so a caller still holding the old reference keeps the old contents.
        /// </summary>
        List<int> _listEquipes;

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

        /// <summary>
        /// Overrides the base simulation type with the value read from the joue column.
        /// </summary>
        public override byte TypeDeSimulation
        {
            get
            {
                return _joue;
            }
            set
            {
                _joue = value;
            }
        }

        public List<int> ListEquipes
        {
            get
            {
                return _listEquipes;
            }
            set
            {
                _listEquipes = value;
            }
        }

        /// <summary>
        /// Required columns come first. If one is missing or can't be converted, control jumps to
        /// the final catch and skips the loading of rules and teams.
        /// </summary>
        public CompetitionClub(SQLiteDataReader r,SQLiteConnection connev, int annee, bool isDatabaseCrypted)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdContinent = Convert.ToInt32(r["id_continent"]);
                ChampionnatPays = Convert.ToInt32(r["championnat_pays"]);
                NomOrganisateur = Convert.ToString(r["nom_ligue"]);
                AbrevChamp = Convert.ToString(r["abreviation_championnat"]);
                NomCompetition = Convert.ToString(r["nom_championnat"]);
                Division = Convert.ToInt32(r["division"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _peutElleEtreJouable = Convert.ToBoolean(r["peut_il_etre_joue"]);
                IsActive = Convert.ToBoolean(r["is_active"]);
                _typeCompetition = Convert.ToByte(r["type_competition"]);
                _competitionAssociee = Convert.ToInt32(r["competition_associee"]);
                _typeAssociation = Convert.ToByte(r["type_association"]);
                _categorieAgeCalendrier = Convert.ToByte(r["categorie_age_competition"]);
                _dateDeFin = Convert.ToInt32(r["fin_date"]);

                // Each optional column sits in its own try, so a missing column only swaps that
                // value for a default and does not abort the load. The defaults are reputation 1,
                // creation year 1960, empty president and logo, and joue 0.
                try { _reputation = Convert.ToInt32(r["reputation"]); }
                catch { _reputation = 1; }

                try { DateDeCreation = Convert.ToInt32(r["creation"]); }
                catch { DateDeCreation = 1960; }

                try { _president = Convert.ToString(r["president"]); }
                catch { _president = ""; }

                try { AbrevLogo = Convert.ToString(r["abreviation_logo"]); }
                catch { AbrevLogo = ""; }

                try { _joue = Convert.ToByte(r["joue"]); }
                catch { _joue = 0; }

                // Decompression runs after every text field has been read, including the optional
                // president and logo, so those are decoded as well.
                if (isDatabaseCrypted)
                {
                    AbrevChamp = String_Utils.DecompressString(AbrevChamp);
                    AbrevLogo = String_Utils.DecompressString(AbrevLogo);
                    NomCompetition = String_Utils.DecompressString(NomCompetition);
                    NomOrganisateur = String_Utils.DecompressString(NomOrganisateur);
                    _president = String_Utils.DecompressString(_president);
                }


                // Id is concatenated into the SQL, so it must already be set. If several rule rows
                // match, each one builds a new ReglesCompetition and only the last is kept.
                using (SQLiteCommand cmd = new SQLiteCommand(@"SELECT * FROM STA_competition_regles WHERE ligue_id=" + Id, connev))
                {

                    using (SQLiteDataReader reader2 = cmd.ExecuteReader())
                    {
                        while (reader2.Read())
                        {

                            Regles = new ReglesCompetition(reader2, connev);

                        }
                        reader2.Close();
                    }
            }

                // When no rules row matches, a default rule set with fixed values is built for
                // this Id.
                if (Regles == null)
                    Regles = new ReglesCompetition(Id, 10, 5, 4, 24, 5, 100, 100, new DateTime(2011, 10, 1));

                // Runs last so the team queries use the final Id; annee is passed through as the
                // current year.
                RemplirListeEquipe(connev, annee);
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public CompetitionClub()
        {
            // Gives a zeroed division, creation date, simulation type and reputation with an empty
            // team list, for callers that set the fields later.
            try
            {
                
                Division = 0;
                DateDeCreation = 0;
                _joue = 0;
                _reputation = 0;
                _listEquipes = new List<int>();
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Fills the team list from the qualification records of a season. If that season has none,
        /// it falls back to the teams registered directly in this competition.
        /// </summary>
        public void RemplirListeEquipe(SQLiteConnection connev, int date_actuelle_year)
        {
            try
            {
                _listEquipes = new List<int>();

                int annee = date_actuelle_year;
                // Inputs below 7 query the previous value: 5 looks up annee 4, while 2012 is used
                // unchanged.
                if (date_actuelle_year < 7)
                    annee--;
                // The count decides the source: a single qualified row is enough for DYN_equipe to
                // be ignored entirely.
                using (SQLiteCommand cmd0 = new SQLiteCommand(@"SELECT COUNT(*) FROM DYN_qualifie_competition WHERE annee=" + annee + " AND coupe_id=" + Id, connev))
                {
                    if (Convert.ToInt32(cmd0.ExecuteScalar()) > 0)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(@"SELECT id_equipe FROM DYN_qualifie_competition WHERE annee=" + annee + " AND coupe_id=" + Id, connev))
                        {
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {

                                    _listEquipes.Add(Convert.ToInt32(reader["id_equipe"]));
                                }
                                reader.Close();
                            }
                        }

                    }
                    else
                    {
                        // Fallback that takes every team whose championnat_id equals this Id,
                        // whatever the year.
                        using (SQLiteCommand cmd2 = new SQLiteCommand(@"SELECT id_equipe FROM DYN_equipe WHERE championnat_id=" + Id, connev))
                        {
                            using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                            {
                                while (reader2.Read())
                                {
                                    _listEquipes.Add(Convert.ToInt32(reader2["id_equipe"]));
                                }
                                reader2.Close();
                            }
                        }
                    }

                }

            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirListeEquipe")); }
        }

        /// <summary>
        /// Assigns a fresh empty list instead of clearing the current one in place.
        /// </summary>
        public void ClearListeEquipe()
        {
            _listEquipes = new List<int>();
        }

        /// <summary>
        /// Returns the abbreviation, already decompressed if isDatabaseCrypted was true at load.
        /// </summary>
        public override string ToString()
        {
            return AbrevChamp;
        }

        /// <summary>
        /// Scans every entry with no early exit. Duplicates don't change the result, and an empty
        /// list gives false.
        /// </summary>
        public bool IsEquipePresente(int idt)
        {
            bool t = false;
            for (int i = 0; i < _listEquipes.Count; i++)
            {
                if (_listEquipes[i] == idt)
                    t = true;
            }
            return t;
        }

        /// <summary>
        /// An inactive competition is never playable, whatever the stored flag says.
        /// </summary>
        public override bool CetteCompetitionPeutElleEtreJouable
        {
            get{

                if (!IsActive)
                    return false;
                else
                    return _peutElleEtreJouable;
            }
        }
    }
}

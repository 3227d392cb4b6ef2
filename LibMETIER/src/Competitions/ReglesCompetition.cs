/*
 * Holds the rule set of one competition: match timing, foul limits, player caps, youth and cursus
 * settings, points per result, promotion and relegation rules, imposed final rankings and
 * recruitment periods. The reader constructor copies scalar columns from one row. It then runs
 * further queries on the same connection, keyed by the competition id read from that row, to load
 * relegation and promotion rules, non-relegable teams, reward information, draft information and
 * imposed rankings. The other two constructors fill fixed defaults without touching the database.
 * Phase and recruitment-period lists start empty and must be filled through their setters or by
 * changing the returned lists. Until then the lookup methods, which search only those in-memory
 * lists, return null.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Competitions.Clubs.Draft;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Les règles de la compétition
    /// </summary>
    public class ReglesCompetition
    {
        #region Variables

        /// <summary>
        /// Read from the ligue_id column before the dependent queries run; each follow-up query
        /// filters on this value alone.
        /// </summary>
        private int _idCompetition;
        private byte _quartTempsDuree;
        private byte _dureeProlongation;
        private byte _nbQuartTemps;
        private byte _dureePossession;
        private byte _fauteMax;
        private Int32 _usaMax;
        private Int32 _etrangerMax;

        /// <summary>
        /// The initializer gives 0 to every constructor; only the reader constructor overwrites it.
        /// </summary>
        private byte _typeSalaryCap = 0;
        /// <summary>
        /// Championship start date; the reader constructor substitutes a fixed fallback when the
        /// column cannot be converted.
        /// </summary>
        private DateTime debut_championnat;

        private double _ligneTroisPoints;

        /// <summary>
        /// Current phases, searched by RechercherPhaseDepuisIndex and RechercherPhaseDepuisId; no
        /// constructor loads them, so they stay empty until supplied from outside.
        /// </summary>
        private List<PhaseCompetition> _listePhases;
        /// <summary>
        /// Searched only by RechercherPhaseDepuisId, and only after the current phases gave no
        /// match.
        /// </summary>
        private List<PhaseCompetition> _listeAnciennesPhases;
        private Boolean _equipesEspoirs;
        private Boolean _matchsAmicauxPresaison;

        private Boolean _hasCursus;
        private byte _nombreAnneesMaxCursus;
        private byte _ageMinEspoirs;
        private byte _ageMaxEspoirs;
        /// <summary>
        /// Raw localisation key, read through CleLocaCursus, which substitutes a default key when
        /// this is empty.
        /// </summary>
        private String _cleLocaCursus;

        private byte _nombrePointsVictoire;
        private byte _nombrePointsDefaites;

        private byte _nombreJoueursAutorises;

        /// <summary>
        /// Both non-database constructors default this to 255, the largest byte value.
        /// </summary>
        private byte _nombreSemainesMiniPigistesMedicaux;

        private byte _dureeMaxMonteeDeBalle;
        private byte _nombreFautesCollectivesPour2Lancers;
        private byte _nombreFautesCollectivesPour1Lancer;

        /// <summary>
        /// Entries of type 0 are relegations and entries of type 1 promotions, as filtered by
        /// RechercherRelegations and RechercherPromotions.
        /// </summary>
        private List<CompetitionRelegationPromotion> _listeRelegationsPromotions;
        /// <summary>
        /// Lookups take the first entry whose IdEquipe matches, so only one entry per team has any
        /// effect.
        /// </summary>
        private List<CompetitionEquipeNonRelegable> _listeEquipesNonRelegables;

        private List<ClassementFinalImpose> _listeClassementsFinauxImposes;

        private List<PeriodeRecrutementTheorique> _listePeriodesRecrutementTheoriques;
        /// <summary>
        /// RechercherLaPeriodeDeRecrutementSuivante works by list position, so the order of this
        /// list defines which period follows another.
        /// </summary>
        private List<PeriodeRecrutement> _listePeriodesRecrutementExacte;

        private CompetitionInformationsRecompenses _informationsRecompenses;
        /// <summary>
        /// Set only by the reader constructor, and only when a draft row exists; otherwise it stays
        /// null.
        /// </summary>
        private DraftInformations _informationsSurLaDraft;

        private byte _nombreArbitres;

        private int _nationaliteJoueursNationaux;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Builds the rules from the current row of r and loads the related tables through connev,
        /// which must be open; r must already be positioned on a row holding every column read
        /// below.
        /// </summary>
        public ReglesCompetition(SQLiteDataReader r, SQLiteConnection connev)
        {
            // Everything here shares one catch: if any conversion or query throws, the exception
            // is logged and construction goes on, so fields after the failing step keep their type
            // defaults and collections not yet created stay null.
            try
            {
                
                
                // A missing or non-convertible start date is not fatal: the inner catch replaces
                // it with a fixed date and the remaining columns are still read.
                try
                {
                    debut_championnat = Convert.ToDateTime(r["debut_championnat"]);
                }
                catch
                {
                    debut_championnat = new System.DateTime(2011, 10, 1);
                }



                this._matchsAmicauxPresaison = Convert.ToBoolean(r["matchs_amicaux_presaison"]);

                this._etrangerMax = Convert.ToInt32(r["etranger_max"]);
                this._usaMax = Convert.ToInt32(r["usa_max"]);

                this._fauteMax = Convert.ToByte(r["faute_max"]);
                this._ligneTroisPoints = Convert.ToDouble(r["ligne_trois_points"]);
                this._quartTempsDuree = Convert.ToByte(r["quart_temps_duree"]);
                this._nbQuartTemps = Convert.ToByte(r["nb_quart_temps"]);
                this._dureePossession = Convert.ToByte(r["duree_possession"]);
                // Must be read before the queries below, which pass it as their only parameter.
                this._idCompetition = Convert.ToInt32(r["ligue_id"]);

                this._typeSalaryCap = Convert.ToByte(r["type_salary_cap"]);

                this._equipesEspoirs = Convert.ToBoolean(r["equipe_espoirs"]);
                this._dureeProlongation = Convert.ToByte(r["duree_prolongation"]);

                this._hasCursus = Convert.ToBoolean(r["has_cursus"]);
                this._nombreAnneesMaxCursus = Convert.ToByte(r["nb_annees_max_cursus"]);
                this._ageMaxEspoirs = Convert.ToByte(r["age_max_espoirs"]);
                this._ageMinEspoirs = Convert.ToByte(r["age_min_espoirs"]);
                // Convert.ToString turns a database null into an empty string, which CleLocaCursus
                // then maps to its default key.
                this._cleLocaCursus = Convert.ToString(r["cle_loca_cursus"]);

                this._nombrePointsVictoire = Convert.ToByte(r["nombre_points_victoire"]);
                this._nombrePointsDefaites = Convert.ToByte(r["nombre_points_defaite"]);

                this._nombreJoueursAutorises = Convert.ToByte(r["nb_joueurs_autorises"]);

                this._nombreSemainesMiniPigistesMedicaux = Convert.ToByte(r["duree_min_pigistes_medicaux"]);

                this._dureeMaxMonteeDeBalle = Convert.ToByte(r["duree_montee_balle"]);
                this._nombreFautesCollectivesPour2Lancers = Convert.ToByte(r["fautes_collectives_2_lancers"]);
                this._nombreFautesCollectivesPour1Lancer = Convert.ToByte(r["fautes_collectives_1_lancer"]);

                this._nombreArbitres = Convert.ToByte(r["nombre_arbitres"]);

                this._nationaliteJoueursNationaux = Convert.ToInt32(r["nationalite_joueurs_nationaux"]);

                // Created empty; no query here fills them, so phases and periods have to be
                // assigned after construction.
                this._listePeriodesRecrutementTheoriques = new List<PeriodeRecrutementTheorique>();
                this._listePeriodesRecrutementExacte = new List<PeriodeRecrutement>();
                
                this._listePhases = new List<PhaseCompetition>();
                this._listeAnciennesPhases = new List<PhaseCompetition>();

                this._listeRelegationsPromotions = new List<CompetitionRelegationPromotion>();
                // Each matching row becomes one rule; with no rows the list stays empty and
                // RechercherPromotions and RechercherRelegations return empty lists.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_relegations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader sqlite_datareader = cmd.ExecuteReader())
                    {
                        while (sqlite_datareader.Read())
                        {
                            this._listeRelegationsPromotions.Add(new CompetitionRelegationPromotion(sqlite_datareader));
                        }
                        sqlite_datareader.Close();
                    }
                }

                this._listeEquipesNonRelegables = new List<CompetitionEquipeNonRelegable>();
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_equipes_non_relegables WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader sqlite_datareader = cmd.ExecuteReader())
                    {
                        while (sqlite_datareader.Read())
                        {
                            this._listeEquipesNonRelegables.Add(new CompetitionEquipeNonRelegable(sqlite_datareader));
                        }
                        sqlite_datareader.Close();
                    }
                }

                // Only one reward record is kept: if several rows match, each overwrites the
                // previous one and the last row read wins.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_recompenses_informations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader sqlite_datareader = cmd.ExecuteReader())
                    {
                        while (sqlite_datareader.Read())
                        {
                            this._informationsRecompenses = new CompetitionInformationsRecompenses(sqlite_datareader);
                        }
                        sqlite_datareader.Close();
                    }
                }

                // With no row, the object is built from the id alone, so InformationsRecompenses
                // is non-null once this line has run.
                if (this._informationsRecompenses == null) this._informationsRecompenses = new CompetitionInformationsRecompenses(this._idCompetition);

                // Same last-row-wins loop, but with no fallback afterwards, so the draft
                // information stays null when the table has no row for this competition; the
                // connection is also handed to the DraftInformations constructor.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_draft_informations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader sqlite_datareader = cmd.ExecuteReader())
                    {
                        while (sqlite_datareader.Read())
                        {
                            this._informationsSurLaDraft = new DraftInformations(sqlite_datareader, connev);
                        }
                        sqlite_datareader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            // A separate try lets the imposed rankings load even if the first block failed; if the
            // first block failed before the id was read, this query runs with id 0.
            try
            {
                // The query sorts by position_finale ascending, so list order is the imposed
                // ranking order.
                this._listeClassementsFinauxImposes = new List<ClassementFinalImpose>();
                // Liste des classements finaux imposés
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_classement_final_impose WHERE id_competition=@id_competition ORDER BY position_finale ASC", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", this._idCompetition);
                    using (SQLiteDataReader sqlite_datareader = cmd.ExecuteReader())
                    {
                        while (sqlite_datareader.Read())
                        {
                            this._listeClassementsFinauxImposes.Add(new ClassementFinalImpose(sqlite_datareader));
                        }
                        sqlite_datareader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                // On failure a fresh empty list replaces any rows already added, so callers never
                // see a partly loaded ranking or null.
                this._listeClassementsFinauxImposes = new List<ClassementFinalImpose>();
            }
        }

        /// <summary>
        /// Builds a default rule set for id_competition with no database access: four quarters of
        /// 10, overtime of 5, possession of 24, a 6.25 three-point line, 5 fouls, 2 points per win
        /// and 1 per loss, 12 players and 3 referees; draft information stays null and nationality
        /// stays 0.
        /// </summary>
        public ReglesCompetition(int id_competition = 0)
        {
            debut_championnat = new System.DateTime(2013, 9, 20);

            this._dureePossession = 24;
            this.LigneTroisPoints = 6.25;
            this._nbQuartTemps = 4;
            this._dureeProlongation = 5;
            this._matchsAmicauxPresaison = true;
            this._etrangerMax = 100;
            this._usaMax = 100;
            this._fauteMax = 5; this._nbQuartTemps = 4;
            this._quartTempsDuree = 10;
            this._idCompetition = 0;
            this._listePhases = new List<PhaseCompetition>();
            this._listeAnciennesPhases = new List<PhaseCompetition>();
            this._equipesEspoirs = true;

            this._listeRelegationsPromotions = new List<CompetitionRelegationPromotion>();

            this._nombreAnneesMaxCursus = 0;
            this._hasCursus = false;
            this._ageMinEspoirs = 17;
            this._ageMaxEspoirs = 21;
            this._cleLocaCursus = "";

            this._nombrePointsVictoire = 2;
            this._nombrePointsDefaites = 1;

            // Assigned before the reward object is created, because that object is built from this
            // id.
            this._idCompetition = id_competition;
            this._informationsRecompenses = new CompetitionInformationsRecompenses(this._idCompetition);

            this._listeEquipesNonRelegables = new List<CompetitionEquipeNonRelegable>();
            this._listeClassementsFinauxImposes = new List<ClassementFinalImpose>();

            this._listePeriodesRecrutementTheoriques = new List<PeriodeRecrutementTheorique>();
            this._listePeriodesRecrutementExacte = new List<PeriodeRecrutement>();

            this._nombreSemainesMiniPigistesMedicaux = 255;
            this._dureeMaxMonteeDeBalle = 8;
            this._nombreFautesCollectivesPour2Lancers = 5;
            this._nombreFautesCollectivesPour1Lancer = 5;

            this._nombreJoueursAutorises = 12;

            this._nombreArbitres = 3;
        }

        /// <summary>
        /// Takes the timing, foul, cap and start-date values explicitly; every other field gets the
        /// same defaults as the optional-id constructor, with no database access.
        /// </summary>
        public ReglesCompetition(int ligue_id, byte quart_temps_duree, byte duree_prolongation, byte nb_quart_temps,
                                      byte duree_possession, byte faute_max, Int32 usa_max, Int32 etranger_max, System.DateTime debut_championnat)
        {
            // The parameter has the same name as the field, so this. is needed to reach the field.
            this.debut_championnat = debut_championnat;
            this._dureeProlongation = duree_prolongation;

            this._matchsAmicauxPresaison = true;
            this._etrangerMax = etranger_max;
            this._usaMax = usa_max;
            this._fauteMax = faute_max;
            this._quartTempsDuree = quart_temps_duree;
            this._nbQuartTemps = nb_quart_temps;
            this._dureePossession = duree_possession;
            this._ligneTroisPoints = 6.25;
            this._nombrePointsVictoire = 2;
            this._nombrePointsDefaites = 1;
            this._idCompetition = ligue_id;
            this._equipesEspoirs = true;
            this._listePhases = new List<PhaseCompetition>();
            this._listeAnciennesPhases = new List<PhaseCompetition>();

            this._listeRelegationsPromotions = new List<CompetitionRelegationPromotion>();

            this._listePeriodesRecrutementTheoriques = new List<PeriodeRecrutementTheorique>();
            this._listePeriodesRecrutementExacte = new List<PeriodeRecrutement>();

            this._nombreAnneesMaxCursus = 0;
            this._hasCursus = false;
            this._ageMinEspoirs = 17;
            this._ageMaxEspoirs = 21;
            this._cleLocaCursus = "";

            // Created after the id is assigned above, so the reward object carries ligue_id.
            this._informationsRecompenses = new CompetitionInformationsRecompenses(this._idCompetition);

            this._nombreSemainesMiniPigistesMedicaux = 255;

            this._listeEquipesNonRelegables = new List<CompetitionEquipeNonRelegable>();
            this._listeClassementsFinauxImposes = new List<ClassementFinalImpose>();

            this._dureeMaxMonteeDeBalle = 8;
            this._nombreFautesCollectivesPour2Lancers = 5;
            this._nombreFautesCollectivesPour1Lancer = 5;

            this._nombreJoueursAutorises = 12;

            this._nombreArbitres = 3;
        }

        #endregion

        #region Utilisation

        /// <summary>
        /// Recherche une phase depuis son ordre de passage dans le championnat.
        /// </summary>
        /// <param name="phase">Ordre de la phase</param>
        /// <returns>Phase de compétition</returns>
        public PhaseCompetition RechercherPhaseDepuisIndex(byte phase)
        {
            // The value 255 means the last phase by list position, whatever its Ordre; any other
            // value returns the first phase whose Ordre matches. Example: with Ordre 1, 2, 3,
            // phase 2 gives the second element, 255 gives the third, and 4 gives null.
            PhaseCompetition p = null;

            // When 255 has already found a phase, p is non-null and the loop below does not run;
            // with an empty list both steps find nothing and null is returned.
            if (phase == 255 && _listePhases.Count > 0) p = _listePhases[_listePhases.Count - 1];

            for (int i = 0; i < _listePhases.Count && p == null; i++)
            {
                if (_listePhases[i].Ordre == phase) p = _listePhases[i];
            }

            return p;
        }


        public PhaseCompetition RechercherPhaseDepuisId(int id_phase, bool chercher_aussi_dans_anciennes_phases = true)
        {
            // A current phase shadows an old phase with the same Id; the old list is searched only
            // when the flag is true and the current list had no match, otherwise the result is
            // null.
            PhaseCompetition p = null;
            
            for (int i = 0; i < _listePhases.Count && p == null; i++)
            {
                if (_listePhases[i].Id == id_phase) p = _listePhases[i];
            }

            if (p == null && chercher_aussi_dans_anciennes_phases)
            {
                for (int i = 0; i < _listeAnciennesPhases.Count && p == null; i++)
                {
                    if (_listeAnciennesPhases[i].Id == id_phase) p = _listeAnciennesPhases[i];
                }
            }

            return p;
        }

        /// <summary>
        /// Indique si l'équipe peut monter ou descendre
        /// </summary>
        /// <returns></returns>
        public bool EstCeQueLEquipePeutMonterOuDescendre(int id_equipe, byte type)
        {
            // Teams absent from the non-relegable list may move in either direction, hence the
            // default of true; a listed team hands the decision for the given type to its own
            // entry.
            bool ctVraiSio = true;

            var r = _listeEquipesNonRelegables.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();

            if(r != null)
            {
                ctVraiSio = r.EstCeQueLEquipePeutMonterOuDescendre(type);
            }

            return ctVraiSio;
        }

        /// <summary>
        /// Recherche dans la liste les infos pour une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public CompetitionEquipeNonRelegable RechercherEquipeQuiNePeutPasDescendreOuMonter(int id_equipe)
        {
            // Returns null when the team has no entry.
            return _listeEquipesNonRelegables.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }

        /// <summary>
        /// Rechercher les promotions
        /// </summary>
        public List<CompetitionRelegationPromotion> RechercherPromotions()
        {
            // Builds a new list of type 1 entries, so changing the result leaves the stored rules
            // untouched; entries whose type is neither 0 nor 1 appear neither here nor in
            // RechercherRelegations.
            return ListeRelegationsPromotions.Where(promotion => promotion.Type == 1).ToList();
        }

        /// <summary>
        /// Rechercher les relégation
        /// </summary>
        public List<CompetitionRelegationPromotion> RechercherRelegations()
        {
            return ListeRelegationsPromotions.Where(relegation => relegation.Type == 0).ToList();
        }

        /// <summary>
        /// Indique si l'équipe est promu suite à cette position
        /// </summary>
        /// <returns></returns>
        public bool EstCeQueCettePositionEstPromue(byte phase, int nombre_equipe, short position, int groupe, int id_conference)
        {
            // True when at least one promotion rule matches all four criteria; the rule's position
            // comes from RechercherPosition(nombre_equipe), so it is resolved against the actual
            // team count. Example: if a rule for phase 1, group 0, conference 0 gives 2 for 18
            // teams, position 2 in that group is promoted.
            List<CompetitionRelegationPromotion> liste = RechercherPromotions();

            return liste.Count(u => u.OrdrePhase == phase
                           && u.RechercherPosition(nombre_equipe) == position
                           && u.Groupe == groupe
                           && u.IdConference == id_conference) > 0;
        }

        /// <summary>
        /// Indique si l'équipe est relegué suite à cette position
        /// </summary>
        /// <returns></returns>
        public bool EstCeQueCettePositionEstReleguee(byte phase, int nombre_equipe, short position, int groupe, int id_conference)
        {
            // Same matching as EstCeQueCettePositionEstPromue, applied to the type 0 rules.
            List<CompetitionRelegationPromotion> liste = RechercherRelegations();

            return liste.Count(u => u.OrdrePhase == phase
                           && u.RechercherPosition(nombre_equipe) == position
                           && u.Groupe == groupe
                           && u.IdConference == id_conference) > 0;
        }

        /// <summary>
        /// Rechercher la période de recrutement à laquelle le joueur correspond
        /// La liste des dates a été préalablement construite
        /// </summary>
        /// <param name="date">Date du joueur</param>
        /// <returns>La période de recrutement à laquelle correspond le joueur</returns>
        public PeriodeRecrutement RechercherPeriodeEnCours(DateTime date)
        {
            // Both bounds are inclusive, from the negotiation start to the end date; with
            // overlapping periods the first in list order wins, and with no containing period or
            // an empty list the result is null.
            return _listePeriodesRecrutementExacte.Where(u=> (u.DateDebutNegociations <= date && u.DateFin >= date)).FirstOrDefault();
        }

        /// <summary>
        /// Rechercher la période suivante en fonction de celle en cours
        /// </summary>
        /// <param name="periode"></param>
        /// <returns></returns>
        public PeriodeRecrutement RechercherLaPeriodeDeRecrutementSuivante(PeriodeRecrutement periode)
        {
            // Rechercher la position de l'actuelle position
            int i = _listePeriodesRecrutementExacte.FindIndex(u => u.Id == periode.Id);

            // FindIndex gives -1 when the Id is absent, and the last period has no successor; both
            // cases return null. Example: with periods A, B, C, passing B returns C and passing C
            // returns null. periode must not be null whenever the list is non-empty, because its
            // Id is read for each element.
            if (i > -1 && i + 1 < _listePeriodesRecrutementExacte.Count) return _listePeriodesRecrutementExacte[i + 1];
            else return null;
        }

        #endregion

        #region Getter setter

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public byte DureeProlongation
        {
            get { return _dureeProlongation; }
            set { _dureeProlongation = value; }
        }

        public Boolean EquipesEspoirs
        {
            get { return _equipesEspoirs; }
            set { _equipesEspoirs = value; }
        }

        public Boolean MatchsAmicauxPresaison
        {
            get
            {
                return _matchsAmicauxPresaison;
            }
            set
            {
                _matchsAmicauxPresaison = value;
            }
        }

        /// <summary>
        /// The getter hands out the internal list itself, so callers can add phases by changing it;
        /// a null set here makes the phase lookups throw.
        /// </summary>
        public List<PhaseCompetition> ListePhases
        {
            get { return _listePhases; }
            set { _listePhases = value; }
        }

        public List<PhaseCompetition> ListeAnciennesPhases
        {
            get { return _listeAnciennesPhases; }
            set { _listeAnciennesPhases = value; }
        }

        public double LigneTroisPoints
        {
            get { return _ligneTroisPoints; }

            set { _ligneTroisPoints = value; }
        }

        public Byte TypeSalaryCap
        {
            get { return _typeSalaryCap; }
            set { _typeSalaryCap = value; }
        }

        public DateTime DateDebutChampionnat
        {
            get { return debut_championnat; }
            set { debut_championnat = value; }
        }

        public byte NbQuartTemps
        {
            get { return _nbQuartTemps; }
            set { _nbQuartTemps = value; }
        }

        public byte DureePossession
        {
            get { return _dureePossession; }
            set { _dureePossession = value; }
        }

        public byte Faute_max
        {
            get { return _fauteMax; }
            set { _fauteMax = value; }
        }

        public byte QuartTempsDuree
        {
            get { return _quartTempsDuree; }
            set { _quartTempsDuree = value; }
        }

        public Int32 UsaMax
        {
            get
            {
                return _usaMax;
            }
            set
            {
                _usaMax = value;
            }
        }

        public Int32 EtrangerMax
        {
            get
            {
                return _etrangerMax;
            }
            set
            {
                _etrangerMax = value;
            }
        }

        public List<CompetitionRelegationPromotion> ListeRelegationsPromotions
        {
            get { return _listeRelegationsPromotions; }
            // RechercherPromotions, RechercherRelegations, RelegueNb and the position checks all
            // read this list, so replacing it affects every one of them.
            set { _listeRelegationsPromotions = value; }
        }

        /// <summary>
        /// Nombre de reléguer indiqué dans les paramétrages
        /// </summary>
        public int RelegueNb
        {
            // Counted from the type 0 entries on every read, so it follows changes made to the
            // list after construction.
            get { return _listeRelegationsPromotions.Count(u => u.Type == 0); }
        }

        public CompetitionInformationsRecompenses InformationsRecompenses
        {
            get
            {
                return _informationsRecompenses;
            }
        }

        /// <summary>
        /// Null when built by either non-database constructor or when no draft row was found.
        /// </summary>
        public DraftInformations InformationsSurLaDraft
        {
            get
            {
                return _informationsSurLaDraft;
            }
        }

        /// <summary>
        /// Read-only; false unless the reader constructor loaded has_cursus.
        /// </summary>
        public Boolean AUnCursus
        {
            get
            {
                return _hasCursus;
            }
        }

        /// <summary>
        /// Nombre d'années max durant lesquelles les joueurs pourront être en cursus double
        /// </summary>
        public byte NombreAnneesMaxCursus
        {
            get
            {
                return _nombreAnneesMaxCursus;
            }
        }

        /// <summary>
        /// Age max auquel le joueurs peut être déclaré comme un espoir
        /// </summary>
        public byte AgeMaxEspoirs
        {
            get
            {
                return _ageMaxEspoirs;
            }
        }

        /// <summary>
        /// Age mini auquel le joueurs peut être déclaré comme un espoir
        /// </summary>
        public byte AgeMinEspoirs
        {
            get
            {
                return _ageMinEspoirs;
            }
        }

        public String CleLocaCursus
        {
            get
            {
                // An empty stored key is replaced by a fixed default key, so an empty column and
                // the non-database constructors all yield that same key.
                return _cleLocaCursus.Length > 0 ? _cleLocaCursus : "CURSUS_COMPETITION_1";
            }
        }

        /// <summary>
        /// Points per win and per loss have no setters; outside the reader constructor they stay at
        /// 2 and 1.
        /// </summary>
        public byte NombrePointsVictoire
        {
            get
            {
                return _nombrePointsVictoire;
            }
        }

        public byte NombrePointsDefaite
        {
            get
            {
                return _nombrePointsDefaites;
            }
        }

        public byte NombreDeJoueursAutorises
        {
            get
            {
                return _nombreJoueursAutorises;
            }
        }

        public byte NombreArbitres
        {
            get
            {
                return _nombreArbitres;
            }
        }

        /// <summary>
        /// Durée min d'accueil d'un clubs medicaux en semaine
        /// </summary>
        public byte DureeMinPigistesMedicauxEnSemaines
        {
            get
            {
                return _nombreSemainesMiniPigistesMedicaux;
            }
            set
            {
                _nombreSemainesMiniPigistesMedicaux = value;
            }
        }

        public byte DureeMaxMonteeDeBalleEnSecondes
        {
            get
            {
                return _dureeMaxMonteeDeBalle;
            }
            set
            {
                _dureeMaxMonteeDeBalle = value;
            }
        }

        public byte NombreFautesCollectivesPour2Lancers
        {
            get
            {
                return _nombreFautesCollectivesPour2Lancers;
            }
            set
            {
                _nombreFautesCollectivesPour2Lancers = value; 
            }
        }

        public byte NombreFautesCollectivesPour1Lancer
        {
            get
            {
                return _nombreFautesCollectivesPour1Lancer;
            }
            set
            {
                _nombreFautesCollectivesPour1Lancer = value;
            }
        }

        /// <summary>
        /// Left at 0 by both non-database constructors; only the reader constructor sets it.
        /// </summary>
        public int NationaliteJoueursNationaux
        {
            get
            {
                return _nationaliteJoueursNationaux;
            }
        }

        /// <summary>
        /// Classement imposés à la fin de la phase régulière de la compétition
        /// </summary>
        public List<ClassementFinalImpose> ListeClassementsFinauxImposes
        {
            // In ascending position_finale order when loaded from the database; a list assigned
            // here keeps whatever order it already has.
            get { return _listeClassementsFinauxImposes; }
            set { _listeClassementsFinauxImposes = value; }
        }

        /// <summary>
        /// Liste des périodes de recrutement théoriques
        /// </summary>
        public List<PeriodeRecrutementTheorique> ListePeriodesRecrutementTheoriques
        {
            get { return _listePeriodesRecrutementTheoriques; }
            set { _listePeriodesRecrutementTheoriques = value; }
        }

        /// <summary>
        /// Liste des périodes de recrutement exactes sur la saison
        /// </summary>
        public List<PeriodeRecrutement> ListePeriodesRecrutement
        {
            // Backs RechercherPeriodeEnCours and RechercherLaPeriodeDeRecrutementSuivante; the
            // order of the assigned list decides which period comes next.
            get { return _listePeriodesRecrutementExacte; }
            set { _listePeriodesRecrutementExacte = value; }
        }

        #endregion
    }
}

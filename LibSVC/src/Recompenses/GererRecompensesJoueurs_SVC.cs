/*
 * Ranks players for periodic and season awards from per-player average statistics. The constructor
 * loads one statistics row per player for the given matches and attaches the player and team
 * objects to each row. CreerRecompenses dispatches on a periodicity (day, week, month, year or
 * phase) to MVP, young or rookie, sixth-man, defender and statistical-leader awards, then adds
 * all-star fives. RechercherLesJoueursEnCourse reuses the same rankings to build provisional
 * shortlists. Both entry points first store the competition and a minimum-games threshold in
 * fields that every ranking helper reads. Winners come back as TupleIndivAwardPlayer entries, and
 * a player id of 0 means no winner and is dropped.
 */
using LibDAO.Statistiques;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Recompenses
{
    /// <summary>
    /// Instances hold mutable state: the statistics list, the match list, the current competition
    /// and the threshold. Each public entry point overwrites the competition and the threshold, so
    /// interleaved calls on one instance share these values.
    /// </summary>
    public class GererRecompensesJoueurs_SVC
    {
        //Indication du nom de la classe
        private const string nomClasse = "GererRecompensesJoueurs_SVC";

        /// <summary>
        /// One statistics row per player for the constructor's matches, with Joueur and EquipeObjet
        /// resolved there. The single-statistic leader getters sort this list in place, so its
        /// order changes between calls, and ListeStatistiques exposes that order.
        /// </summary>
        private List<StatistiquesMoyennes> liste;
        /// <summary>
        /// The constructor's match list, kept so that InitialiserLeNombreDeMatchsMinimum can derive
        /// the month, year and phase thresholds from it.
        /// </summary>
        private List<CalendrierMatch> listecm;
        /// <summary>
        /// Set by CreerRecompenses and RechercherLesJoueursEnCourse. The ranking helpers read its
        /// id, rules and championship country, so they need one of those entry points to have run
        /// first.
        /// </summary>
        private Competition _competition;
        /// <summary>
        /// Minimum matches played for a player to qualify, recomputed from the periodicity at each
        /// entry point. The ranking helpers receive it by value and lower their own copy step by
        /// step when nobody qualifies.
        /// </summary>
        private int _nombreDeMatchsAJouerPourEtreDansLesRecompenses = 0;

        #region Constructeur
        /// <summary>
        /// Constructeur du service pour calculer les récompenses périodiques et annuelles
        /// </summary>
        /// <param name="listMatch"> L'ensemble des matchs pour lesquels il faut calculer des récompenses</param>
        public GererRecompensesJoueurs_SVC(List<CalendrierMatch> listMatch)
        {
            // A failure while loading or resolving is passed to the Exception extension with the
            // class and constructor name, and then swallowed, so the fields keep whatever was
            // assigned before the failure.
            try
            {
                listecm = listMatch;
                // The DAO builds the statistics rows from the given matches. Each row then gets
                // its id fields resolved into objects, because later filters cast EquipeObjet to
                // EquipeClub to read the conference, and read Joueur for age, nationality,
                // aptitudes and years in the competition.
                liste = GererRecompenses_DAO.InitialisationListStat(listMatch);

                // Each row triggers two service lookups, one for the player and one for the team,
                // so construction cost grows with the number of players.
                for (int i = 0; i < liste.Count; i++)
                {
                    liste[i].Joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(liste[i].Id_joueur);
                    liste[i].EquipeObjet = Equipes.Equipes_SVC.RechercherEquipeParId(liste[i].Id_equipe);
                }
            }
            catch (Exception ex)
            {
                // The method label is built from the runtime type plus ".ctor", unlike the other
                // catches in this class, which use the nomClasse constant.
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Returns the awards for one periodicity: 0 day, 1 week, 2 month, 3 year, 4 phase. The
        /// threshold is recomputed first, then the periodic awards are added, then the all-star
        /// fives. Periodicity 4 has no fives, so it yields only the phase MVP. An empty statistics
        /// list returns an empty result without computing anything.
        /// </summary>
        public List<TupleIndivAwardPlayer> CreerRecompenses(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, byte periodicite, int journee, int id_phase, int annee)
        {
            List<TupleIndivAwardPlayer> ret = new List<TupleIndivAwardPlayer>();
            // The helpers read this field rather than the competition parameter, so it must be
            // assigned before any of them runs.
            _competition = competition;

            // With no statistics rows there is nobody to rank. The guard also keeps the liste[0]
            // reads in the single-statistic leaders away from an empty list.
            if (liste.Count > 0)
            {
                // Each award helper has its own catch, so a failure there usually skips only that
                // award. Anything that reaches this catch stops the remaining awards, but the
                // entries already added to ret are still returned.
                try
                {
                    //On calcule le nb de matchs à effectuer pour être dans les recompenses.
                    InitialiserLeNombreDeMatchsMinimum(periodicite, listecm);

                    // Only values 0 to 4 select awards here. Any other periodicity adds no
                    // periodic award and no fives.
                    switch (periodicite)
                    {
                        case 0: //Journée

                            CreerRecompensesJournees(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;
                        case 1: //Semaine

                            CreerRecompensesSemaines(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;
                        case 2: //Mois

                            CreerRecompensesMois(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;
                        case 3: //Annee

                            CreerRecompensesAnnuelles(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;
                        case 4: //Phase
                            CreerRecompensesPhases(InformationsRecompenses, competition, periodicite, journee, id_phase, annee, ref ret);
                            break;
                    }
                    //Les 5 majeurs de chaque récompense :
                    CreerLesRecompensesPourLesCinqsMajeurs(InformationsRecompenses, competition, ref ret, periodicite);
                }
                catch(Exception ex)
                {
                    // The exception is logged and swallowed, and the partly filled list is
                    // returned below.
                    ex.Exception(string.Concat(nomClasse, " > ", MethodInfoHelper.GetCurrentMethod("CreerRecompenses")));
                }
            }

            return ret;
        }
        /// <summary>
        /// Méthode qui permet de calculer le nombre minimum de match à avoir fait pour être un outsender
        /// </summary>
        /// <param name="periodicite">La récurrence de la récompense à générer (jour, semaine, mois, année, phase)</param>
        /// <param name="listecm">La master liste de tous les matchs joués.</param>
        private void InitialiserLeNombreDeMatchsMinimum(byte periodicite, List<CalendrierMatch> listecm)
        {
            // Day requires 1 match and week 2. Month and year take the most matches played by any
            // team in listecm and require 60% of it, rounded down, with the month value capped at
            // 12. Phase takes 60% of the whole match count. An unknown periodicity leaves the
            // previous value in the field.
            switch (periodicite)
            {
                case 0:
                    this._nombreDeMatchsAJouerPourEtreDansLesRecompenses = 1;
                    break;
                case 1:
                    this._nombreDeMatchsAJouerPourEtreDansLesRecompenses = 2;
                    break;
                case 2:
                    // Groups the matches by home team, then adds that team's away matches: a team
                    // with 14 home and 13 away games counts 27, and the highest count is kept.
                    // Teams that never appear as home team form no group. 27 × 0.6 = 16.2 floors
                    // to 16, and the cap below lowers it to 12. An empty list gives 0.
                    int maxmois = listecm.Count > 0 ? listecm.GroupBy(u => new { equipeHome = u.EquipeHome }).Select(u => new { equipeHome = u.Key.equipeHome, NombreMatchs = u.ToList().Count + listecm.Count(w => w.EquipeAway == u.Key.equipeHome) }).OrderByDescending(a => a.NombreMatchs).FirstOrDefault().NombreMatchs : 0;
                    _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(maxmois * 0.6));

                    // The cap applies only to the month threshold: a maximum of 25 team games
                    // gives floor(15.0) = 15, which becomes 12.
                    if (_nombreDeMatchsAJouerPourEtreDansLesRecompenses > 12)
                        _nombreDeMatchsAJouerPourEtreDansLesRecompenses = 12;
                    break;
                case 3:
                    // Same per-team count as for the month but without a cap: a maximum of 27 team
                    // games requires floor(16.2) = 16 matches.
                    int maxannee = listecm.Count > 0 ? listecm.GroupBy(u => new { equipeHome = u.EquipeHome }).Select(u => new { equipeHome = u.Key.equipeHome, NombreMatchs = u.ToList().Count + listecm.Count(w => w.EquipeAway == u.Key.equipeHome) }).OrderByDescending(a => a.NombreMatchs).FirstOrDefault().NombreMatchs : 0;
                    _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(maxannee * 0.6));
                    break;
                case 4:
                    // Counts every match in the list rather than per team: 30 matches give
                    // floor(18.0) = 18, and an empty list gives 0.
                    int maxphase = listecm.Count;
                    _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(maxphase * 0.6));
                    break;
            }
        }
        /// <summary>
        /// Month awards: the MVP, then one young-player award whose kind depends on TypeChoixJeune.
        /// </summary>
        private void CreerRecompensesMois(CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardPlayer> ret)
        {
            try
            {
                #region Pour les MVP de mois
                // The month MVP uses the fixed award value 53 rather than a value from
                // InformationsRecompenses. The distribution still comes from
                // TypeRepartitionMVPMois.
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPMois, periodicite, 53);
                #endregion

                #region Pour les Rookie de mois
                // 1 ranks players in their first year in the competition, and 0 ranks players by
                // age up to AgeMaxJeune. Any other value adds no young award for the month.
                switch (InformationsRecompenses.TypeChoixJeune)
                {
                    case 1:

                        CreerRecompenseMVPRookie(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneMois, periodicite, InformationsRecompenses.TypeRecompenseJeuneMois);
                        break;
                    case 0:

                        CreerRecompenseMVPJeune(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneMois, periodicite, InformationsRecompenses.TypeRecompenseJeuneMois, InformationsRecompenses.AgeMaxJeune);
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesMois"));
            }
        }
        /// <summary>
        /// Week awards consist only of the MVP, with distribution and award value taken from the
        /// week settings.
        /// </summary>
        private void CreerRecompensesSemaines(CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardPlayer> ret)
        {
            try
            {
                #region Pour les MVP de semaines

                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPSemaine, periodicite, InformationsRecompenses.TypeRecompenseMVPSemaine);

                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesSemaines"));
            }
        }
        /// <summary>
        /// Phase awards consist only of the MVP.
        /// </summary>
        private void CreerRecompensesPhases(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, byte periodicite, int journee, int id_phase, int annee, ref List<TupleIndivAwardPlayer> ret)
        {
            try
            {
                #region Pour les MVP de phases

                // The distribution type comes from the phase found by id in the competition rules,
                // while the award value comes from InformationsRecompenses. Periodicity 4 reaches
                // CreerRecompenseMVP, which sets no phase filter for it.
                CreerRecompenseMVP(journee, id_phase, (short)annee, ref ret, competition.Regles.RechercherPhaseDepuisId(id_phase, true).TypeMVPPhase, periodicite, InformationsRecompenses.TypeRecompenseMVPPhase);

                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesPhases"));
            }
        }
        /// <summary>
        /// Day awards consist only of the MVP, using the day distribution and award value.
        /// </summary>
        private void CreerRecompensesJournees(CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardPlayer> ret)
        {
            try
            {
                #region Pour les MVP de journée

                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJournee, periodicite, InformationsRecompenses.TypeRecompenseMVPJournee);

                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesJournees"));
            }
        }
        /// <summary>
        /// Season awards, added in a fixed order: MVP, young or rookie, sixth man, best defender,
        /// then six statistical leaders.
        /// </summary>
        private void CreerRecompensesAnnuelles(CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardPlayer> ret)
        {
            try
            {
                #region MVP annuel
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPAnnee, periodicite, InformationsRecompenses.TypeRecompenseMVPAnnee);
                #endregion

                #region Pour les Rookie de l'année
                // Same choice as for the month (1 rookie, 0 age-based), but with the season
                // distribution and award value.
                switch (InformationsRecompenses.TypeChoixJeune)
                {
                    case 1:

                        CreerRecompenseMVPRookie(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneAnnee, periodicite, InformationsRecompenses.TypeRecompenseJeuneAnnee);
                        break;
                    case 0:

                        CreerRecompenseMVPJeune(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneAnnee, periodicite, InformationsRecompenses.TypeRecompenseJeuneAnnee, InformationsRecompenses.AgeMaxJeune);
                        break;
                }
                #endregion

                #region 6eme Homme
                // Only the competition-wide distribution (1) produces a sixth-man winner. Other
                // values add nothing.
                CreerRecompense6emeHomme(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartition6emeHommeAnnee, periodicite, InformationsRecompenses.TypeRecompense6EmeHommeAnnee);
                #endregion

                #region Defenseur
                // As for the sixth man, only distribution 1 adds a defender award.
                CreerRecompenseMeilleurDefenseur(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionDefenseurAnnee, periodicite, InformationsRecompenses.TypeRecompenseDefenseurAnnee);
                #endregion

                #region Récompenses annuelles supplementaires

                // The leader awards use the fixed award values 7 to 12 and apply no minimum-games
                // filter. Each getter re-sorts liste in place, so after this block liste is
                // ordered by Contres, the last criterion.
                addRecompense(ref ret, GetMeilleursEval(), 7);
                addRecompense(ref ret, GetMeilleursMarqueurs(), 8);
                addRecompense(ref ret, GetMeilleursPasseurs(), 9);
                addRecompense(ref ret, GetMeilleursRebondeur(), 10);
                addRecompense(ref ret, GetMeilleursIntercepteur(), 11);
                addRecompense(ref ret, GetMeilleursContreurs(), 12);
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesAnnuelles"));
            }
        }
        /// <summary>
        /// Appends an award only for a positive player id. This is how the {0} results of the
        /// ranking helpers and the zero slots of an unfilled five become no award. id_conference
        /// and groupe default to 0 for competition-wide awards.
        /// </summary>
        private void addRecompense(ref List<TupleIndivAwardPlayer> list, int id_joueur, byte recomp, int id_conference = 0, int groupe = 0)
        {
            if (id_joueur > 0)
                list.Add(new TupleIndivAwardPlayer(id_joueur, recomp, id_conference, groupe));
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">le type de la récompense (MVP, Rookie, Jeune, Defense, 6eme homme) - Les récompenses sont stockées dans un int pour des raisons techniques.</param>
        /// <param name="nombre_de_joueurs_a_retourner">Le nombre de joueurs en course à sélectionner</param>
        /// <param name="id_conference">Un id de conférence à utiliser si on veut les joueurs en course d'une conférence</param>
        /// <param name="groupe">Info inutile mais qui peut servir à le faire ressortir dans le TupleIndivAward final. Ne pas utiliser sil'on a un id_conference.</param>
        /// <returns>La liste des id des joueurs en course de chaque confèrences, par le nb de joueurs à retourner</returns>
        public List<int> RechercherLesJoueursEnCourse(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference = 0, int groupe = 0)
        {
            // Provisional shortlists always use the season threshold (periodicity 3), whatever
            // period the caller has in mind. type_recompense 1 selects rookies, 2 young players, 5
            // sixth man and 6 defenders. 0, 3 and 4 select the MVP ranking, where 3 and 4 only
            // matter for the nationality distribution. Any other code, or an exception, returns an
            // empty list.
            List<int> players = new List<int>();
            try
            {
                // Stored in the field because the Get helpers called below read _competition, not
                // the parameter.
                this._competition = _competition;
                //On calcule le nb de matchs à effectuer pour être dans les recompenses.
                InitialiserLeNombreDeMatchsMinimum(3, listecm);

                switch (type_recompense)
                {
                    case 1: //Rookie
                        players = RechercherLesJoueursEnCourseRookieAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 2: //Jeune
                        players = RechercherLesJoueursEnCourseJeuneAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 5: //6eme homme
                        players = RechercherLesJoueursEnCourse6EmeHommeAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 6: //Defense
                        players = RechercherLesJoueursEnCourseMeilleurDefenseurAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 0: //MVP
                    case 3:
                    case 4:
                        players = RechercherLesJoueursEnCourseMVPAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception("GererRecompensesJoueurs_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursEnCourse"));
            }

            return players;
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">Le type de la récompense à annoncer</param>
        /// <param name="nombre_de_joueurs_a_retourner">le nombre de joueurs en course à calculer</param>
        /// <param name="id_conference">La conférence concernée</param>
        /// <returns></returns>
        private List<int> RechercherLesJoueursEnCourseMVPAnnee(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> ret = new List<int>();

            // The phase filter is the Ordre of the last phase in the rules, or 255 (no filter)
            // when there are no phases. It is then lowered to the competition's current
            // advancement. Example: last phase Ordre 4 with advancement 2 gives 2, so GetMVP keeps
            // players whose OrdrePhaseMax is at least 2.
            byte phase_finale = _competition.Regles.ListePhases.Count > 0 ? _competition.Regles.ListePhases[_competition.Regles.ListePhases.Count - 1].Ordre : (byte)255;
            var phase_avancement = LibSVC.Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(_competition.Id);
            if (phase_finale > phase_avancement)
                phase_finale = phase_avancement;

            // Distribution 1 ranks the whole competition and 2 a single conference. Distribution
            // 40 splits by nationality: code 4 ranks players whose nationality differs from the
            // championship country, and 3 those who share it. The conference branch applies no
            // phase filter, and any other distribution returns an empty list.
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee)
            {
                case 1: //Compétition
                    ret = GetMVP(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale, nombre_de_joueurs_a_retourner);
                    break;
                case 2: //Conférence
                    ret = GetMVPConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, id_conference, nombre_de_joueurs_a_retourner);
                    break;
                case 40: //Nationalité
                    switch (type_recompense)
                    {
                        case 4:
                            ret = GetMeilleursJoueursParNat(_competition.ChampionnatPays, false, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale, nombre_de_joueurs_a_retourner);
                            break;
                        case 3:
                            ret = GetMeilleursJoueursParNat(_competition.ChampionnatPays, true, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale, nombre_de_joueurs_a_retourner);
                            break;
                    }
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">Le type de la récompense à annoncer</param>
        /// <param name="nombre_de_joueurs_a_retourner">le nombre de joueurs en course à calculer</param>
        /// <param name="id_conference">La conférence concernée</param>
        /// <returns></returns>
        private List<int> RechercherLesJoueursEnCourseJeuneAnnee(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            // Ranks by age up to AgeMaxJeune, either competition-wide (1) or within one conference
            // (2). Any other distribution gives an empty list.
            List<int> ret = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee)
            {
                case 1: //Compétition
                    ret = GetMeilleurJeune(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _competition.Regles.InformationsRecompenses.AgeMaxJeune, nombre_de_joueurs_a_retourner);
                    break;
                case 2: //Conférence
                    ret = GetMeilleurJeuneConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _competition.Regles.InformationsRecompenses.AgeMaxJeune, id_conference, nombre_de_joueurs_a_retourner);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">Le type de la récompense à annoncer</param>
        /// <param name="nombre_de_joueurs_a_retourner">le nombre de joueurs en course à calculer</param>
        /// <param name="id_conference">La conférence concernée</param>
        /// <returns></returns>
        private List<int> RechercherLesJoueursEnCourse6EmeHommeAnnee(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            // Only the competition-wide distribution is handled. Candidates need a CinqMajeurMoyen
            // of at most 0.22.
            List<int> ret = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartition6emeHommeAnnee)
            {
                case 1: //Compétition
                    ret = GetMeilleur6Homme(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">Le type de la récompense à annoncer</param>
        /// <param name="nombre_de_joueurs_a_retourner">le nombre de joueurs en course à calculer</param>
        /// <param name="id_conference">La conférence concernée</param>
        /// <returns></returns>
        private List<int> RechercherLesJoueursEnCourseMeilleurDefenseurAnnee(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            // Only the competition-wide distribution is handled, with players ranked by
            // NoteDefense.
            List<int> ret = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionDefenseurAnnee)
            {
                case 1: //Compétition
                    ret = GetMeilleurDefenseur(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Méthode qui permet de rechercher les récompenses qui sont en course d'après le résultat des journées effectuées. Utilisé pour les résultats provisoires
        /// </summary>
        /// <param name="_competition">La competition concernée</param>
        /// <param name="type_recompense">Le type de la récompense à annoncer</param>
        /// <param name="nombre_de_joueurs_a_retourner">le nombre de joueurs en course à calculer</param>
        /// <param name="id_conference">La conférence concernée</param>
        /// <returns></returns>
        private List<int> RechercherLesJoueursEnCourseRookieAnnee(Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            // Reads the young-player distribution setting (TypeRepartitionMVPJeuneAnnee), with 1
            // and 2 meaning competition and conference as they do there. Rookies are players with
            // zero years completed in this competition.
            List<int> ret = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee)
            {
                case 1: //Compétition
                    ret = GetMeilleurRookie(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
                case 2: //Conférence
                    ret = GetMeilleurRookieConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, id_conference, nombre_de_joueurs_a_retourner);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Dispatches the all-star fives by periodicity. Phase (4) and unknown values add none, and
        /// type is used only for this choice.
        /// </summary>
        private void CreerLesRecompensesPourLesCinqsMajeurs(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, ref List<TupleIndivAwardPlayer> list, byte type)
        {
            switch (type)
            {
                case 0: //Journée
                    CreerLes5MajeursDeLaJournee(InformationsRecompenses, competition, ref list, type);
                    break;
                case 1: //Semaine
                    CreerLes5MajeursDeLaSemaine(InformationsRecompenses, competition, ref list, type);
                    break;
                case 2: //Mois
                    CreerLes5MajeursDuMois(InformationsRecompenses, competition, ref list, type);
                    break;
                case 3: //Annee
                    CreerLes5MajeursDeLAnnee(InformationsRecompenses, competition, ref list, type);
                    break;
            }
        }

        /// <summary>
        /// Season all-star fives. Up to three general fives are built, each rank getting its own
        /// award value from nivRecs (30, 31, 32). Up to two fives of players with few years in the
        /// competition are built, with values from nivRecsRookie (33, 34). A request for 2 general
        /// fives asks GetMeilleurs5 for 10 ids: ids 0 to 4 get 30 and ids 5 to 9 get 31.
        /// </summary>
        private void CreerLes5MajeursDeLAnnee(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, ref List<TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                byte[] nivRecs = new byte[] { 30, 31, 32 };
                byte[] nivRecsRookie = new byte[] { 33, 34 };

                int[] classement = { };

                #region Annee
                int nb = InformationsRecompenses.Nombre5AGenererAnnee;
                // The caps on nb and nbr keep r inside nivRecs and nivRecsRookie. A setting of 0
                // asks for an empty ranking and adds nothing.
                if (nb > 3)
                    nb = 3;
                int nbr = InformationsRecompenses.Nombre5JeuneAGenererAnnee;
                if (nbr > 2)
                    nbr = 2;

                //On va vérifier les 5 premiers de chaque conférence
                switch (InformationsRecompenses.Type5AGenererAnnee)
                {
                    case 1:
                        // A conference id of 0 makes GetMeilleurs5 rank the whole competition.
                        classement = GetMeilleurs5(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, 0, 0, nb * 5);
                        // Five r covers indexes r*5 to r*5+4. Slots left at zero because the
                        // ranking could not be filled are dropped by addRecompense.
                        for (int r = 0; r < nb; r++)
                        {
                            int debut = r * 5;
                            for (int z = debut; z < debut + 5; z++)
                            {
                                addRecompense(ref list, classement[z], nivRecs[r], 0, 0);
                            }
                        }
                        break;
                    case 2: //Conférence
                        // One ranking per conference, each award tagged with the conference id.
                        // Candidates are relaxed competition-wide before the conference filter, so
                        // a small conference can fall below the 15 and 10 guard in GetMeilleurs5
                        // and get no five.
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);
                        foreach (var conf in l)
                        {
                            classement = GetMeilleurs5(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, conf.Id, 0, nb * 5);
                            for (int r = 0; r < nb; r++)
                            {
                                int debut = r * 5;
                                for (int z = debut; z < debut + 5; z++)
                                {
                                    addRecompense(ref list, classement[z], nivRecs[r], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }

                //On va vérifier les 5 premiers rookies de chaque conférence
                switch (InformationsRecompenses.Type5JeuneAGenererAnnee)
                {
                    case 1:
                        // AgeMaxJeune is passed as nb_annees_max, which the rookie candidate
                        // helpers compare with AnneesEffectuees in the competition.
                        classement = GetMeilleurs5Rookies(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, 0, 0, nbr * 5, InformationsRecompenses.AgeMaxJeune);
                        for (int r = 0; r < nbr; r++)
                        {
                            int debut = r * 5;
                            for (int z = debut; z < debut + 5; z++)
                            {
                                addRecompense(ref list, classement[z], nivRecsRookie[r], 0, 0);
                            }
                        }
                        break;
                    case 2: //Conférence
                        // Same per-conference loop as the general fives, using the rookie ranking
                        // and the rookie award values.
                        var l2 = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);
                        foreach (var conf in l2)
                        {
                            classement = GetMeilleurs5Rookies(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, conf.Id, 0, nbr * 5, InformationsRecompenses.AgeMaxJeune);

                            for (int r = 0; r < nbr; r++)
                            {
                                int debut = r * 5;
                                for (int z = debut; z < debut + 5; z++)
                                {
                                    addRecompense(ref list, classement[z], nivRecsRookie[r], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLAnnee"));
            }
        }

        /// <summary>
        /// Month all-star: at most one five, with award value 54. It uses a fixed minimum of 3
        /// matches rather than the computed threshold.
        /// </summary>
        private void CreerLes5MajeursDuMois(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, ref List<TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                byte[] nivRecs = new byte[] { 54 };

                int[] classement = { };

                #region Mois
                int nb = InformationsRecompenses.Nombre5AGenererMois;
                if (nb > 1)
                    nb = 1;

                //On va vérifier les 5 premiers de chaque conférence
                switch (InformationsRecompenses.Type5AGenererMois)
                {
                    case 1:
                        // 3 is the starting minimum, which the candidate helpers lower while they
                        // have fewer than 10 players.
                        classement = GetMeilleurs5(3, 0, 0, nb * 5);
                        for (int r = 0; r < nb; r++)
                        {
                            int debut = r * 5;
                            for (int z = debut; z < debut + 5; z++)
                            {
                                addRecompense(ref list, classement[z], nivRecs[r], 0, 0);
                            }
                        }
                        break;
                    case 2: //Conférence
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);
                        foreach (var conf in l)
                        {
                            classement = GetMeilleurs5(3, conf.Id, 0, nb * 5);
                            for (int r = 0; r < nb; r++)
                            {
                                int debut = r * 5;
                                for (int z = debut; z < debut + 5; z++)
                                {
                                    addRecompense(ref list, classement[z], nivRecs[r], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDuMois"));
            }
        }

        /// <summary>
        /// Week all-star: at most one five, with award value 90 and a fixed starting minimum of 2
        /// matches.
        /// </summary>
        private void CreerLes5MajeursDeLaSemaine(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, ref List<TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                byte[] nivRecs = new byte[] { 90 };

                int[] classement = { };

                #region Semaine
                int nb = InformationsRecompenses.Nombre5AGenererSemaine;
                if (nb > 1)
                    nb = 1;

                //On va vérifier les 5 premiers de chaque conférence
                switch (InformationsRecompenses.Type5AGenererSemaine)
                {
                    case 1:
                        classement = GetMeilleurs5(2, 0, 0, nb * 5);
                        for (int r = 0; r < nb; r++)
                        {
                            int debut = r * 5;
                            for (int z = debut; z < debut + 5; z++)
                            {
                                addRecompense(ref list, classement[z], nivRecs[r], 0, 0);
                            }
                        }
                        break;
                    case 2: //Conférence
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);
                        foreach (var conf in l)
                        {
                            classement = GetMeilleurs5(2, conf.Id, 0, nb * 5);
                            for (int r = 0; r < nb; r++)
                            {
                                int debut = r * 5;
                                for (int z = debut; z < debut + 5; z++)
                                {
                                    addRecompense(ref list, classement[z], nivRecs[r], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLaSemaine"));
            }
        }

        /// <summary>
        /// Day all-star: at most one five, with award value 77 and a fixed starting minimum of 1
        /// match.
        /// </summary>
        private void CreerLes5MajeursDeLaJournee(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, ref List<TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                byte[] nivRecs = new byte[] { 77 };

                int[] classement = { };

                #region Jour
                int nb = InformationsRecompenses.Nombre5AGenererJournee;
                if (nb > 1)
                    nb = 1;

                //On va vérifier les 5 premiers de chaque conférence
                switch (InformationsRecompenses.Type5AGenererJournee)
                {
                    case 1:
                        classement = GetMeilleurs5(1, 0, 0, nb * 5);
                        for (int r = 0; r < nb; r++)
                        {
                            int debut = r * 5;
                            for (int z = debut; z < debut + 5; z++)
                            {
                                addRecompense(ref list, classement[z], nivRecs[r], 0, 0);
                            }
                        }
                        break;
                    case 2: //Conférence
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id);
                        foreach (var conf in l)
                        {
                            classement = GetMeilleurs5(1, conf.Id, 0, nb * 5);
                            for (int r = 0; r < nb; r++)
                            {
                                int debut = r * 5;
                                for (int z = debut; z < debut + 5; z++)
                                {
                                    addRecompense(ref list, classement[z], nivRecs[r], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLaJournee"));
            }
        }

        /// <summary>
        /// Linear search of an id in the partly filled ranking. Slots not yet filled hold 0.
        /// </summary>
        private bool IsPresent(int[] tableau, int idj)
        {
            for (int x = 0; x < tableau.Length; x++)
            {
                if (tableau[x] == idj)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns nombre_joueurs ids laid out as consecutive fives of three exterior players then
        /// two interior players, each list taken in descending NoteMVP order. nb is the starting
        /// minimum of matches, relaxed inside the candidate helpers. If fewer than 15 exteriors or
        /// 10 interiors remain, the array stays all zeros. If anything throws, it keeps what was
        /// filled before.
        /// </summary>
        public int[] GetMeilleurs5(int nb, int id_conference, int groupe, int nombre_joueurs)
        {
            int[] classement = new int[nombre_joueurs];
            try
            {
                List<StatistiquesMoyennes> lstExterieurs = GetMeilleursExterieurs(nb);
                List<StatistiquesMoyennes> lstInterieurs = GetMeilleursInterieurs(nb);
                // A conference id other than 0 filters both candidate lists through the EquipeClub
                // cast of each row's team.
                if (id_conference != 0)
                {
                    lstExterieurs = lstExterieurs.Where(u => ((EquipeClub)u.EquipeObjet).Conference == id_conference).ToList();
                    lstInterieurs = lstInterieurs.Where(u => ((EquipeClub)u.EquipeObjet).Conference == id_conference).ToList();
                }

                int i = 0;
                int j = 0;
                int k = 0;

                // The guard requires 15 exteriors and 10 interiors before filling anything. Three
                // fives use 9 and 6 of them, leaving spare candidates for the skips below.
                if (lstExterieurs.Count >= 15 && lstInterieurs.Count >= 10)
                {
                    while (i < nombre_joueurs)
                    {
                        // Skips players already placed, for two reasons. The candidate helpers can
                        // append the same player twice while relaxing, and a player rated 80 or
                        // more in both groups appears in both lists. Example: exteriors [A, B, A,
                        // C] give A, B and C for the first three slots.
                        while(IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i] = lstExterieurs[j].Id_joueur;
                        j++;
                        while (IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i + 1] = lstExterieurs[j].Id_joueur;
                        j++;
                        while (IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i + 2] = lstExterieurs[j].Id_joueur;
                        j++;

                        // Interiors use their own cursor k, so each list resumes where it stopped
                        // when the next five starts.
                        while (IsPresent(classement, lstInterieurs[k].Id_joueur))
                            k++;
                        classement[i + 3] = lstInterieurs[k].Id_joueur;
                        k++;
                        while (IsPresent(classement, lstInterieurs[k].Id_joueur))
                            k++;
                        classement[i + 4] = lstInterieurs[k].Id_joueur;
                        k++;
                        i += 5;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurs5"));
            }
            return classement;
        }
        /// <summary>
        /// Same filling as GetMeilleurs5, with candidates limited to players whose AnneesEffectuees
        /// in the competition is at most nb_annees_max. The exterior helper only returns candidates
        /// for one competition, so elsewhere the 15-exterior guard fails and the result stays all
        /// zeros.
        /// </summary>
        public int[] GetMeilleurs5Rookies(int nb, int id_conference, int groupe, int nombre_joueurs, int nb_annees_max)
        {
            int[] classement = new int[nombre_joueurs];
            try
            {
                List<StatistiquesMoyennes> lstExterieurs = GetMeilleursExterieursRookies(nb, nb_annees_max);
                List<StatistiquesMoyennes> lstInterieurs = GetMeilleursInterieursRookies(nb, nb_annees_max);
                if (id_conference != 0)
                {
                    lstExterieurs = lstExterieurs.Where(u => ((EquipeClub)u.EquipeObjet).Conference == id_conference).ToList();
                    lstInterieurs = lstInterieurs.Where(u => ((EquipeClub)u.EquipeObjet).Conference == id_conference).ToList();
                }

                int i = 0;
                int j = 0;
                int k = 0;

                if (lstExterieurs.Count >= 15 && lstInterieurs.Count >= 10)
                {
                    while (i < nombre_joueurs)
                    {
                        while(IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i] = lstExterieurs[j].Id_joueur;
                        j++;
                        while (IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i + 1] = lstExterieurs[j].Id_joueur;
                        j++;
                        while (IsPresent(classement, lstExterieurs[j].Id_joueur))
                            j++;
                        classement[i + 2] = lstExterieurs[j].Id_joueur;
                        j++;

                        while (IsPresent(classement, lstInterieurs[k].Id_joueur))
                            k++;
                        classement[i + 3] = lstInterieurs[k].Id_joueur;
                        k++;
                        while (IsPresent(classement, lstInterieurs[k].Id_joueur))
                            k++;
                        classement[i + 4] = lstInterieurs[k].Id_joueur;
                        k++;
                        i += 5;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurs5Rookies"));
            }
            return classement;
        }

        #region Méthodes privées
        /// <summary>
        /// Adds the MVP for one period. Distribution 1 adds the competition's best NoteMVP, and 2
        /// adds one winner per conference tagged with its id. 40 applies only to the season and
        /// adds two awards with the fixed codes 4 and 3, for players outside and inside the
        /// championship country, without using valeur_mvp.
        /// </summary>
        private void CreerRecompenseMVP(int journee, int id_phase, short annee, ref List<TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                // For the season, with phases defined, the filter is the last phase's Ordre, so
                // GetMVP prefers players who reached that phase. Unlike the provisional ranking,
                // it is not lowered to the current advancement. Otherwise 255 disables the filter.
                byte phase_finale = _competition.Regles.ListePhases.Count > 0 && periodicite == 3 ? _competition.Regles.ListePhases[_competition.Regles.ListePhases.Count - 1].Ordre : (byte)255;
                switch (type_repartition_mvp)
                {
                    case 1: //Compétition
                        // [0] takes the top id. The helper returns {0} when nobody qualifies, and
                        // addRecompense then adds nothing.
                        addRecompense(ref ret, GetMVP(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale)[0], valeur_mvp);
                        break;
                    case 2: //Conférence
                        // Conferences are looked up by competition id on each call, and each gets
                        // its own winner from its own relaxed ranking.
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < l.Count; i++)
                        {
                            addRecompense(ref ret, GetMVPConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, l[i].Id)[0], valeur_mvp, l[i].Id);
                        }
                        break;
                    case 40: //Nationalité
                        if (periodicite == 3)
                        {
                            // Code 4 goes to the best player whose nationality differs from
                            // ChampionnatPays, and code 3 to the best one who shares it. Both
                            // rankings use the same phase filter and threshold.
                            addRecompense(ref ret, GetMeilleursJoueursParNat(_competition.ChampionnatPays, false, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale)[0], 4);
                            addRecompense(ref ret, GetMeilleursJoueursParNat(_competition.ChampionnatPays, true, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, phase_finale)[0], 3);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVP"));
            }
        }
        /// <summary>
        /// Rookie award, ranked by NoteMVP among players with zero years in the competition.
        /// Distribution 1 adds one competition-wide winner, 2 adds one winner per conference, and
        /// other values add nothing.
        /// </summary>
        private void CreerRecompenseMVPRookie(int journee, byte phase, short annee, ref List<TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case 1: //Compétition
                        addRecompense(ref ret, GetMeilleurRookie(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp);
                        break;
                    case 2: //Conférence
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < l.Count; i++)
                        {
                            addRecompense(ref ret, GetMeilleurRookieConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, l[i].Id)[0], valeur_mvp, l[i].Id);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVPRookie"));
            }
        }
        /// <summary>
        /// Young-player award for players whose age is at most age_max, with the same distributions
        /// as the rookie award.
        /// </summary>
        private void CreerRecompenseMVPJeune(int journee, byte phase, short annee, ref List<TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp, byte age_max)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case 1: //Compétition
                        addRecompense(ref ret, GetMeilleurJeune(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, age_max)[0], valeur_mvp);
                        break;
                    case 2: //Conférence
                        var l = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < l.Count; i++)
                        {
                            addRecompense(ref ret, GetMeilleurJeuneConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, age_max, l[i].Id)[0], valeur_mvp, l[i].Id);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVPJeune"));
            }
        }
        /// <summary>
        /// Sixth-man award. Only distribution 1 adds a winner, taken from GetMeilleur6Homme.
        /// </summary>
        private void CreerRecompense6emeHomme(int journee, byte phase, short annee, ref List<TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case 1: //Compétition
                        addRecompense(ref ret, GetMeilleur6Homme(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompense6emeHomme"));
            }
        }
        /// <summary>
        /// Best-defender award. Only distribution 1 adds a winner, ranked by NoteDefense.
        /// </summary>
        private void CreerRecompenseMeilleurDefenseur(int journee, byte phase, short annee, ref List<TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case 1: //Compétition
                        addRecompense(ref ret, GetMeilleurDefenseur(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Exception(GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMeilleurDefenseur"));
            }
        }
        #endregion

        /// <summary>
        /// Recherche le meilleur rookie parmi tous les matchs envoyés lors de l'instanciation de cette classe.
        /// </summary>
        /// <param name="nb">le minimum de match à effectuer pour faire ce classement</param>
        /// <returns>Le joueur qui a obtenu la meilleur note MVP sur la précédente journée ou le meilleur de chaque conférence si nécessaire</returns>
        public List<int> GetMeilleurRookie(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            // Collects players with zero years in the competition who played at least nb matches.
            // While none qualify, it lowers nb by one and scans again, down to 0. Example:
            // starting at 16 with the best rookie at 14 games, the scans at 16 and 15 find nothing
            // and the scan at 14 finds him. Results are ordered by NoteMVP, highest first, and cut
            // to nb_joueurs_a_renvoyer.
            try
            {
                List<StatistiquesMoyennes> newList = new List<StatistiquesMoyennes>();
                for (int i = 0; i < liste.Count; i++)
                {
                    var cursus = liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true);
                    if (cursus.AnneesEffectuees == 0 && liste[i].Nb_match >= nb)
                    {
                        newList.Add(liste[i]);
                    }
                }

                // The retry only runs while the list is still empty, so each scan adds to an empty
                // list and no row is added twice.
                while (newList.Count == 0 && nb > 0)
                {
                    nb--;
                    for (int i = 0; i < liste.Count; i++)
                    {
                        var cursus = liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true);
                        if (cursus.AnneesEffectuees == 0 && liste[i].Nb_match >= nb)
                        {
                            newList.Add(liste[i]);
                        }
                    }
                }
                newList.Sort(TrierJoueursParMVPDesc);

                // The single-element list {0} stands for no candidate, so callers can always read
                // [0].
                if (newList.Count == 0)
                    return new List<int> { 0 };
                else
                    return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();

            }
            catch (Exception ex)
            {
                // On failure the same {0} is returned, which callers turn into no award.
                ex.Exception("GererRecompensesJoueurs_SVC > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurRookie") + " > ");
                return new List<int> { 0 };
            }
        }
        /// <summary>
        /// Same relaxation as GetMeilleurRookie, restricted to one conference through the
        /// EquipeClub cast. It has no catch of its own, so exceptions reach the caller's.
        /// </summary>
        public List<int> GetMeilleurRookieConference(int nb, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> newList = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference &&
                    liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0 &&
                    liste[i].Nb_match >= nb)
                {
                    newList.Add(liste[i]);
                }
            }

            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference &&
                        liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0 &&
                        liste[i].Nb_match >= nb)
                    {
                        newList.Add(liste[i]);
                    }
                }
            }
            newList.Sort(TrierJoueursParMVPDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        /// <summary>
        /// Filters on the Age of each player's JoueurEtatCivil, age_max inclusive, and on matches
        /// played. It relaxes nb while the list is empty, then ranks by NoteMVP.
        /// </summary>
        private List<int> GetMeilleurJeune(int nb, byte age_max, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> newList = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max && liste[i].Nb_match >= nb)
                {
                    newList.Add(liste[i]);
                }
            }

            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max && liste[i].Nb_match >= nb)
                    {
                        newList.Add(liste[i]);
                    }
                }
            }
            newList.Sort(TrierJoueursParMVPDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        /// <summary>
        /// Conference version of GetMeilleurJeune: the conference, age and match conditions must
        /// all hold, with the same relaxation and {0} result on no candidate.
        /// </summary>
        public List<int> GetMeilleurJeuneConference(int nb, byte age_max, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> newList = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference && ((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max && liste[i].Nb_match >= nb)
                {
                    newList.Add(liste[i]);
                }
            }
            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference && ((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max && liste[i].Nb_match >= nb)
                    {
                        newList.Add(liste[i]);
                    }
                }
            }
            newList.Sort(TrierJoueursParMVPDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        /// <summary>
        /// Each single-statistic leader sorts the shared liste by one statistic, highest first, and
        /// returns the first id, with no minimum-games filter. List.Sort is unstable, so among tied
        /// players the returned one is not fixed.
        /// </summary>
        private int GetMeilleursMarqueurs()
        {
            liste.Sort(TrierJoueursParPointsDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on Evaluation.
        /// </summary>
        private int GetMeilleursEval()
        {
            liste.Sort(TrierJoueursParEvalDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on PassesDecisives.
        /// </summary>
        private int GetMeilleursPasseurs()
        {
            liste.Sort(TrierJoueursParPdDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on Contres.
        /// </summary>
        private int GetMeilleursContreurs()
        {
            liste.Sort(TrierJoueursParContreDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on BallesPerdues, highest first.
        /// </summary>
        private int GetMeilleursBP()
        {
            liste.Sort(TrierJoueursParBPDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on the sum of defensive and offensive rebounds.
        /// </summary>
        private int GetMeilleursRebondeur()
        {
            liste.Sort(TrierJoueursParRebondsDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// Same pattern on Interceptions.
        /// </summary>
        private int GetMeilleursIntercepteur()
        {
            liste.Sort(TrierJoueursParInterceptionsDesc);
            return liste[0].Id_joueur;
        }
        /// <summary>
        /// The first pass keeps players with at least nb matches and, unless phase_finale is 255,
        /// an OrdrePhaseMax at least phase_finale, lowering nb until someone qualifies. If nobody
        /// qualifies even at 0, nb is reset and lowered again without the phase condition. Example:
        /// nb 16 and phase 3 that nobody reached: the first loop ends empty at 0, and the second
        /// loop tries 15 first, since it decrements before filtering.
        /// </summary>
        private List<int> GetMVP(int nb, byte phase_finale = 255, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> newList = liste.Where(u => u.Nb_match >= nb && (phase_finale == 255 || u.OrdrePhaseMax >= phase_finale)).ToList();
            // nb2 saves the starting threshold so that the fallback restarts from it.
            int nb2 = nb;
            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                newList = liste.Where(u => u.Nb_match >= nb && (phase_finale == 255 || u.OrdrePhaseMax >= phase_finale)).ToList();
            }

            nb = nb2;
            //Si personne à été trouvé, on le recherche cette fois sans la contrainte phase
            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                newList = liste.Where(u => u.Nb_match >= nb).ToList();
            }

            // Highest NoteMVP first. Take limits the result to nb_joueurs_a_renvoyer ids, fewer if
            // the list is shorter.
            newList.Sort(TrierJoueursParMVPDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        /// <summary>
        /// Conference-restricted MVP ranking with the usual relaxation while empty and no phase
        /// condition.
        /// </summary>
        private List<int> GetMVPConference(int nb, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> newList = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference && liste[i].Nb_match >= nb)
                {
                    newList.Add(liste[i]);
                }
            }
            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((EquipeClub)liste[i].EquipeObjet).Conference == id_conference && liste[i].Nb_match >= nb)
                    {
                        newList.Add(liste[i]);
                    }
                }
            }
            newList.Sort(TrierJoueursParMVPDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        /// <summary>
        /// Ranks by NoteDefense. The relaxation rebuilds the list with Where at each lower nb, so
        /// there are no repeats.
        /// </summary>
        private List<int> GetMeilleurDefenseur(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            var newList = liste.Where(u => u.Nb_match >= nb).ToList();

            while (newList.Count == 0 && nb > 0)
            {
                nb--;
                newList = liste.Where(u => u.Nb_match >= nb).ToList();
            }
            newList.Sort(TrierJoueursParDefenseDesc);

            if (newList.Count == 0)
                return new List<int> { 0 };
            else
                return newList.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// A candidate is a resolved player with an aptitude of at least 80 as meneur, arriere or
        /// ailier, who played at least nb matches. While fewer than 10 are found, nb drops and the
        /// whole list is scanned again and appended, so earlier finds are added again. Example: 6
        /// found at nb 12; the pass at 11 adds those 6 again plus anyone with exactly 11 games.
        /// GetMeilleurs5 skips these repeats.
        /// </summary>
        private List<StatistiquesMoyennes> GetMeilleursExterieurs(int nb)
        {
            List<StatistiquesMoyennes> ret = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null &&
                    liste[i].Nb_match >= nb &&
                    (liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 ||
                    liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 ||
                    liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80))
                {
                    ret.Add(liste[i]);
                }
            }
            while (ret.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null &&
                        liste[i].Nb_match >= nb &&
                    (
                        liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80
                    ))
                    {
                        ret.Add(liste[i]);
                    }
                }
            }
            ret.Sort(TrierJoueursParMVPDesc);
            return ret;
        }

        /// <summary>
        /// Same rule and relaxation as the exterior helper, using an interieur or pivot aptitude of
        /// at least 80.
        /// </summary>
        private List<StatistiquesMoyennes> GetMeilleursInterieurs(int nb)
        {
            List<StatistiquesMoyennes> ret = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null &&
                    liste[i].Nb_match >= nb &&
                    (
                        liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80
                    ))
                {
                    ret.Add(liste[i]);
                }
            }
            while (ret.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null &&
                        liste[i].Nb_match >= nb &&
                    (
                        liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80
                    ))
                    {
                        ret.Add(liste[i]);
                    }
                }
            }
            ret.Sort(TrierJoueursParMVPDesc);
            return ret;
        }

        /// <summary>
        /// Fills the list only when the competition id equals the league id constant on
        /// Competition. For any other competition it returns an empty list. Candidates also need
        /// AnneesEffectuees at most nb_annees_max_ligue, and the below-10 relaxation appends
        /// repeats as in GetMeilleursExterieurs.
        /// </summary>
        private List<StatistiquesMoyennes> GetMeilleursExterieursRookies(int nb, int nb_annees_max_ligue)
        {
            List<StatistiquesMoyennes> ret = new List<StatistiquesMoyennes>();
            if (_competition.Id == Competition.LIGUE_NBA_ID)
            {
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null &&
                        liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue &&
                        liste[i].Nb_match >= nb &&
                        (
                            liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 ||
                            liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 ||
                            liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80
                        ))
                    {
                        ret.Add(liste[i]);
                    }
                }
                while (ret.Count < 10 && nb > 0)
                {
                    nb--;
                    for (int i = 0; i < liste.Count; i++)
                    {
                        if (liste[i].Joueur != null &&
                            liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue &&
                            liste[i].Nb_match >= nb &&
                        (
                            liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 ||
                            liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 ||
                            liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80
                        ))
                        {
                            ret.Add(liste[i]);
                        }
                    }
                }
                ret.Sort(TrierJoueursParMVPDesc);
            }
            return ret;
        }

        /// <summary>
        /// Interior counterpart of the rookie exterior helper, but without the competition id
        /// check, so it returns candidates in every competition.
        /// </summary>
        private List<StatistiquesMoyennes> GetMeilleursInterieursRookies(int nb, int nb_annees_max_ligue)
        {
            List<StatistiquesMoyennes> ret = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null &&
                    liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue &&
                    liste[i].Nb_match >= nb &&
                    (
                        liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80
                    ))
                {
                    ret.Add(liste[i]);
                }
            }
            while (ret.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null &&
                        liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue &&
                        liste[i].Nb_match >= nb &&
                    (
                        liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 ||
                        liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80
                    ))
                    {
                        ret.Add(liste[i]);
                    }
                }
            }
            ret.Sort(TrierJoueursParMVPDesc);
            return ret;
        }

        /// <summary>
        /// Keeps players with a CinqMajeurMoyen of at most 0.22 and at least nb matches. There is
        /// no relaxation, so when nobody meets both conditions it returns {0}.
        /// </summary>
        private List<int> GetMeilleur6Homme(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> lstret = new List<StatistiquesMoyennes>();
            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].CinqMajeurMoyen <= 0.22 && liste[i].Nb_match >= nb)
                {
                    lstret.Add(liste[i]);
                }
            }
            lstret.Sort(TrierJoueursParMVPDesc);

            if (lstret.Count == 0)
                return new List<int> { 0 };
            else
                return lstret.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// p true keeps players whose nationality equals nat, and false keeps the others.
        /// </summary>
        private List<int> GetMeilleursJoueursParNat(int nat, bool p, int nb, byte phase_finale = 255, int nb_joueurs_a_renvoyer = 1)
        {
            List<StatistiquesMoyennes> temp = new List<StatistiquesMoyennes>();
            List<StatistiquesMoyennes> ret = new List<StatistiquesMoyennes>();
            try
            {
                for (int i = 0; i < liste.Count; i++)
                {
                    if (p && ((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Nationalite == nat)
                    {
                        temp.Add(liste[i]);
                    }
                    else if (!p && !(((JoueurEtatCivil)liste[i].Joueur.EtatCivil).Nationalite == nat))
                    {
                        temp.Add(liste[i]);
                    }
                }
                // The first filter applies the matches and phase conditions. If nobody passes
                // while some players match the nationality rule, nb is lowered, decrementing
                // before each try, and the phase condition is dropped. Example: nb 16 with nobody
                // at the last phase retries at 15, 14 and so on until someone qualifies.
                ret = temp.Where(u => u.Nb_match >= nb && (phase_finale == 255 || u.OrdrePhaseMax >= phase_finale)).ToList();
                if (temp.Count != 0)
                {
                    //Si personne à été trouvé, on le recherche cette fois sans la contrainte phase ou nb match
                    while (ret.Count == 0 && nb > 0)
                    {
                        nb--;
                        ret = temp.Where(u => u.Nb_match >= nb).ToList();
                    }
                    ret.Sort(TrierJoueursParMVPDesc);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the method still returns what was ranked, or {0}.
                ex.Exception("GererRecompensesJoueurs_SVC > " + MethodInfoHelper.GetCurrentMethod("GetMeilleursJoueursParNat"));
            }

            if (ret.Count == 0)
                return new List<int> { 0 };
            else
                return ret.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }
        #region comparer
        /// <summary>
        /// Each comparator negates CompareTo so that List.Sort orders from highest to lowest.
        /// </summary>
        private static Comparison<StatistiquesMoyennes> TrierJoueursParPointsDesc = (p1, p2) => -1 * (p1.Points.CompareTo(p2.Points));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParPdDesc = (p1, p2) => -1 * (p1.PassesDecisives.CompareTo(p2.PassesDecisives));
        /// <summary>
        /// Rebounds are ranked on the sum of defensive and offensive rebounds.
        /// </summary>
        private static Comparison<StatistiquesMoyennes> TrierJoueursParRebondsDesc = (p1, p2) => -1 * ((p1.RebondsDef + p1.RebondsOff).CompareTo(p2.RebondsDef + p2.RebondsOff));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParEvalDesc = (p1, p2) => -1 * (p1.Evaluation.CompareTo(p2.Evaluation));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParContreDesc = (p1, p2) => -1 * (p1.Contres.CompareTo(p2.Contres));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParInterceptionsDesc = (p1, p2) => -1 * (p1.Interceptions.CompareTo(p2.Interceptions));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParBPDesc = (p1, p2) => -1 * (p1.BallesPerdues.CompareTo(p2.BallesPerdues));
        /// <summary>
        /// NoteMVP is the key for every MVP, young, rookie, sixth-man, all-star and nationality
        /// ranking.
        /// </summary>
        private static Comparison<StatistiquesMoyennes> TrierJoueursParMVPDesc = (p1, p2) => -1 * (p1.NoteMVP.CompareTo(p2.NoteMVP));
        private static Comparison<StatistiquesMoyennes> TrierJoueursParDefenseDesc = (p1, p2) => -1 * (p1.NoteDefense.CompareTo(p2.NoteDefense));
        #endregion
        #endregion

        #region Getter / Setter
        /// <summary>
        /// Returns the same list instance the class works on, so its order depends on which leader
        /// getter ran last.
        /// </summary>
        public List<StatistiquesMoyennes> ListeStatistiques
        {
            get { return liste; }
        }
        #endregion
    }
}

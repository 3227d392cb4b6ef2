/*
 * Computes, stores and reads team standings for the three ranking layouts a competition phase can
 * use: one table, groups, and conferences with divisions. It also resolves ties and builds the
 * end-of-competition final ranking. After a match, MettreAJourLesVictoiresDefaitesApresUnMatch
 * passes the winner and loser to the DAO update for the phase's layout.
 * MettreAJourTousLesClassements then runs DoClassement for each flagged competition inside one
 * SQLite transaction. Each recompute sorts rows by points or win percentage, then by games played,
 * and sends every run of equal values through TrierLEgalite, which orders them by head-to-head
 * wins and then by a ratio taken from the calendar. CreerLeClassementFinal chains the phases'
 * final orderings, persists them, and hands out trophies, coach renown and end-of-competition
 * processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER;
using LibMEMOIRE;
using LibDAO.Classements;
using LibMETIER.Calendrier;
using LibMEMOIRE.Championnats;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Competitions.Phases;
using LibDAO.Competitions.Clubs;
using LibDAO.Calendriers;
using LibMETIER.Competitions.Regles;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibSVC.Competitions.Phases;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Joueurs;
using LibMETIER.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Nationales;
using LibMETIER.Competitions.Nationales;
using LibSVC.Competitions.Clubs;
using LibSVC.Achievements;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Statistiques;
using LibMEMOIRE.IHM;
using LibMETIER.Classements;
using LibMETIER.Equipes.Clubs;
using LibCONSTANTES.Competitions;

namespace LibSVC.Classements
{
    /// <summary>
    /// Static-only service with no instance state. Its only field is the constant used in log
    /// messages, so standings are always read and written through Classements_DAO, Calendrier_DAO
    /// and the other services rather than kept in memory here.
    /// </summary>
    public class Classements_SVC
    {
        #region Declaration

        /// <summary>
        /// Classe des Classements
        /// </summary>
        private const string nomClasse = "Classements_SVC";

        #endregion

        #region Classements généraux

        /// <summary>
        /// Rechercher le nombre de points et la position dans le classement d'une équipe donnée
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static ClassementClassique RechercherClassementClassique(int id_competition, int id_equipe, int id_phase, short annee)
        {
            // Pass-through to the DAO row for one team in a competition, phase and season. The
            // parameter order here is phase then year, while UpdateClassementVictoireClassique
            // below takes year then phase.
            return Classements_DAO.RechercherClassementClassique(id_competition, id_equipe, id_phase, annee);
        }

        public static ClassementClassique RechercherClassementClassiqueDepuisPosition(int id_competition, short position, int id_phase, short annee)
        {
            // Same lookup as RechercherClassementClassique, keyed by a position instead of a team
            // id; the position is passed to the DAO unchanged.
            return Classements_DAO.RechercherClassementClassiqueDepuisPosition(id_competition, position, id_phase, annee);
        }
        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une victoire
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementVictoireClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            // Called from MettreAJourLesVictoiresDefaitesApresUnMatch for the winner of a
            // classic-table match. Positions themselves are recomputed separately by
            // FaireLeClassementClassique when DoClassement runs.
            Classements_DAO.UpdateClassementVictoireClassique(id_equipe, competition, annee, id_phase);
        }

        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une défaite
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementDefaiteClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            // Loser counterpart of UpdateClassementVictoireClassique.
            // MettreAJourLesVictoiresDefaitesApresUnMatch calls it right after the winner's
            // update, with the same competition and year and with the match's phase.
            Classements_DAO.UpdateClassementDefaiteClassique(id_equipe, competition, annee, id_phase);
        }

        /// <summary>
        /// Rechercher l'équipe depuis une position dans le classement général de la compétition classique
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        /// <returns></returns>
        public static int RechercherEquipeAPartirDeLaPositionClassique(int id_competition, int positionClassement, short annee, int id_phase)
        {
            // positionClassement is narrowed to byte before the DAO call. In C#'s default
            // unchecked context a value above 255 wraps (256 becomes 0) instead of failing.
            return LibDAO.Classements.Classements_DAO.RechercherEquipeParPositionClassique(id_competition, (byte)positionClassement, annee, id_phase);
        }

        /// <summary>
        /// Insérer un classement classique pour la compétition donnée
        /// </summary>
        public static void InsererClassementsCompetitionClassique(LibMETIER.Competitions.Competition competition, PhaseCompetition phase, List<Equipe> _equipes)
        {
            try
            {
                // The budget/renown offset is looked up for the phase after this one (Ordre + 1),
                // while the STA objectives are fetched for this phase's Ordre. Both are computed
                // once and shared by every team inserted in the loop.
                int decalage_budget_renomee = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
                List<ObjectifCompetition> objectifsSTACompetition = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);
                // The season year is part of the row key. FaireLeClassementClassique reads the
                // rows back with Calculs.GetAnneeDebut() as well, so both calls must fall in the
                // same season for the rows to be found.
                short annee = Calculs.GetAnneeDebut();
                // Starting positions follow the order of _equipes: index 0 gets position 1, index
                // 1 gets position 2, and so on. Every team starts with zero wins, losses and
                // points. An empty list inserts nothing.
                for (int i = 0; i < _equipes.Count; i++)
                {
                    // The whole participant list is passed down with every team, so objective
                    // creation can look at all participants, not only the team being inserted.
                    AjouterClassementEquipeClassique(competition, _equipes[i].IdEquipe, annee, (byte)(i + 1), 0, 0, 0, phase, objectifsSTACompetition, _equipes, decalage_budget_renomee);
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed. A failure in the two lookups above abandons the whole
                // insertion. A failure for a single team is caught inside
                // AjouterClassementEquipeClassique, so the loop carries on with the next team.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajouter le classement d'une équipe
        /// Ainsi que la création de ses objectifs STA
        /// </summary>
        public static void AjouterClassementEquipeClassique(LibMETIER.Competitions.Competition competition, int id_equipe, short annee, byte position, byte victoires, byte defaites, byte points, PhaseCompetition phase, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Builds the classic-table row from the arguments. IdCompetition and IdPhase are
                // read from the competition and phase objects, so neither may be null.
                ClassementClassique classement = new ClassementClassique()
                {
                    IdCompetition = competition.Id,
                    IdEquipe = id_equipe,
                    Annee = annee,
                    Position = position,
                    Victoires = victoires,
                    Defaites = defaites,
                    Points = points,
                    IdPhase = phase.Id
                };
                // The row is persisted before the team's STA objectives are created. If
                // PersisterClassement throws, control jumps to the catch and
                // AjouterObjectifAUneEquipe is not called for this team.
                Classements_DAO.PersisterClassement(classement);
                LibSVC.Objectifs.Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region Classements Classiques

        /// <summary>
        /// Rechercher tous les classements pour une phase en particulier
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementClassique> RechercherLesClassementsClassiques(int id_competition, short annee, int id_phase)
        {
            // No ordering is applied at this layer. FaireLeClassementClassique re-sorts whatever
            // order comes back before ranking.
            return LibDAO.Classements.Classements_DAO.RechercherLesClassementsClassiques(id_competition, annee, id_phase);
        }


        /// <summary>
        /// Faire un classement depuis une compétition en particulier
        /// </summary>
        /// <param name="competition"></param>
        public static void FaireLeClassementClassique(PhaseClassement phaseObjet)
        {
            try
            {
                // Same season key as at insertion; rows stored under another year are not part of
                // this recompute.
                short annee = Calculs.GetAnneeDebut();
                List<ClassementClassique> _classements = RechercherLesClassementsClassiques(phaseObjet.IdCompetition, annee, phaseObjet.Id);
                // The primary key is points, highest first. The secondary key is games played
                // (wins + losses), most first. Example: two teams on 20 points with 12 and 11
                // games come out 12 then 11. Teams level on points are then reordered by
                // TrierLEgalite, which starts from this order.
                _classements = _classements.OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();
                // points holds the value of the run being scanned. debut_egalite is the index
                // where the current run of equal values starts, or -1 while no tie is open.
                double points = 0;
                int debut_egalite = -1;
                for (int i = 0; i < _classements.Count; i++)
                {
                    // The first row only seeds the value being tracked; a tie needs at least two
                    // rows, so it cannot open here.
                    if (i == 0)
                    {
                        points = _classements[i].Points;
                    }
                    else if (points == _classements[i].Points)
                    {
                        if (debut_egalite == -1)
                        {
                            // The second team with the same points opens a run starting at the
                            // previous index. Further equal teams extend the run without moving
                            // its start.
                            debut_egalite = i - 1;
                        }
                        // A run that reaches the end of the list is resolved here, because no
                        // later different value will close it. Example with points 30, 24, 24: at
                        // i = 2 the run [1, 2] is open and i is the last index, so positions 2 and
                        // 3 are tie-broken.
                        if (debut_egalite != -1 && i == _classements.Count - 1)
                        {
                            TrierLEgalite(ref _classements, phaseObjet.Id, debut_egalite, i);
                        }
                    }
                    else
                    {
                        // A different value closes the open run at i - 1. Example with points 30,
                        // 24, 24, 24, 18: the run opens at 1, and at i = 4 TrierLEgalite reorders
                        // indices 1 to 3. Index 4 is untouched, because the tie-break only
                        // reshuffles entries inside its own range, so the scan can continue
                        // safely.
                        if (debut_egalite != -1)
                        {
                            TrierLEgalite(ref _classements, phaseObjet.Id, debut_egalite, i - 1);
                        }
                        else if (debut_egalite != -1 && i == _classements.Count - 1)
                        {
                            TrierLEgalite(ref _classements, phaseObjet.Id, debut_egalite, i);
                        }
                        // Reset, and start tracking the new value from index i; it may open the
                        // next run.
                        debut_egalite = -1;
                        points = _classements[i].Points;
                    }
                }

                // max is one more than the highest Journee in the history of the first row after
                // sorting, or 0 when that row has no history yet. Example: Journee values 1 to 5
                // give max = 6.
                int max = 0;
                if (_classements.Count > 0 && _classements[0].EtatsHistorique.Count > 0)
                {
                    max = _classements[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;
                }

                int nb = 0;
                for (int i = 0; i < _classements.Count; i++)
                {
                    // Counts the rows whose games played (wins + losses) reach max. Only the
                    // leader's history sets the threshold; the other rows' histories are not read.
                    if (_classements[i].Victoires + _classements[i].Defaites >= max)
                    {
                        nb++;
                    }
                }
                // A history snapshot is taken only when every row has reached max games. With max
                // = 6 and one team still on 5 games, no snapshot is added this time, but positions
                // are still written below. With no history yet, max is 0 and the check passes for
                // any table.
                bool peut_faire_etat = nb == _classements.Count;
                for (int i = 0; i < _classements.Count; i++)
                {
                    if (peut_faire_etat)
                    {
                        // The snapshot records games played, the new 1-based position and the
                        // points cast to short. It is added to the in-memory row and reaches
                        // storage through EtatsHistoriqueString in the update that follows.
                        _classements[i].AjouterEtatHistorique(_classements[i].Defaites + _classements[i].Victoires, (byte)(i + 1), (short)_classements[i].Points);
                    }
                    // Every row's position is rewritten as its index + 1 in the final order,
                    // together with its serialized history, whether or not a snapshot was added.
                    Classements_DAO.UpdatePositionClassique(phaseObjet.IdCompetition, _classements[i].IdEquipe, (byte)(i + 1), annee, phaseObjet.Id, _classements[i].EtatsHistoriqueString);
                }

                //Ajouté pour la gestion des états
                Competitions_Memoire.LeClassementAEteFait(phaseObjet.IdCompetition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Trie l'égalité entre plusieurs classements
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        static void TrierLEgalite(ref List<ClassementClassique> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            // Reorders in place the inclusive slice debut_egalite..fin_egalite. The slice's rows
            // and team ids are copied out, the ids are reordered by
            // TrierLEgaliteParConfrontations, the slice is removed, and the rows are reinserted in
            // the new id order. Entries outside the slice keep their indices, which is what lets
            // the callers' scanning loops continue at the next index.
            try
            {
                // Competition id and year come from the first row of the whole list, not from the
                // slice. Callers load each list for a single competition, so any row would give
                // the same competition.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                List<ClassementClassique> new_classements = new List<ClassementClassique>();
                List<int> _EquipesAEgalite = new List<int>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    new_classements.Add(_classements[i]);
                    _EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                // Only the id list is reordered. Rows are matched back by IdEquipe below, so each
                // team id must appear once in the slice.
                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref _EquipesAEgalite);

                // RemoveRange takes a count, hence 1 + fin - debut: a slice [3, 5] removes three
                // rows.
                _classements.RemoveRange(debut_egalite, 1 + fin_egalite - debut_egalite);
                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                {
                    // Inserting at an advancing index keeps the new order. For ids reordered to C,
                    // A, B with debut 3, C goes to index 3, A to 4 and B to 5.
                    _classements.Insert(debut_egalite, new_classements.Where(u => u.IdEquipe == _EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region Classements Poules

        /// <summary>
        /// Faire le classement d'une compétition composée de poules
        /// </summary>
        static void DoClassementPoules(PhaseClassement phaseObjet)
        {
            try
            {
                // Acts only on a non-null group-type phase. Any other phase is ignored without
                // logging.
                if (phaseObjet != null && phaseObjet.TypeClassement == Championnats_Variables.C_TYPE_CLASSEMENT_POULES)
                {
                    PhaseCompetition ph = phaseObjet as PhaseCompetition;
                    // The phase's group count, first group number and teams per group are handed
                    // to the overload that does the per-group work.
                    DoClassementPoules(phaseObjet.IdCompetition, phaseObjet.Id, ph.NombreGroupes, ph.NumeroDepartGroupes, ph.NombreEquipesParGroupe);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher le nombre de groupe dans la compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static byte RechercherLeNombreDeGroupesDeLaCompetition(int id_competition, int id_phase, short annee)
        {
            // Pass-through; the group count comes from the stored rows for this competition, phase
            // and year.
            return LibDAO.Classements.Classements_DAO.RechercherLeNombreDeGroupeDelaCompetition(id_competition, id_phase, annee);
        }
        /// <summary>
        /// Rechercher le classement d'une équipe
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static ClassementPoule RechercherClassementPoule(int id_competition, int id_equipe, int id_phase, short annee)
        {
            // Returns the group row of one team; RechercherLeClassementDeLEquipe uses it for
            // group-type phases.
            return LibDAO.Classements.Classements_DAO.RechercherClassementPoule(id_competition, id_equipe, id_phase, annee);
        }

        /// <summary>
        /// Lancer le classement des équipes pour une compétition donnée
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <param name="nbpoule"></param>
        /// <param name="nombre_premiere_poule"></param>
        public static void DoClassementPoules(int id_competition, int id_phase, byte nbpoule, byte nombre_premiere_poule, byte nombre_equipe_par_poule)
        {
            try
            {
                // The season key is read once, so every group in this pass is ranked for the same
                // year.
                short annee = Calculs.GetAnneeDebut();

                // Each group is ranked independently, one loop pass per group number starting at
                // nombre_premiere_poule. A group number with no rows gives an empty list, so
                // nothing is sorted or written for it.
                for (int i = nombre_premiere_poule; i <= nombre_premiere_poule + nbpoule; i++)
                {
                    List<ClassementPoule> _classements = RechercherLesClassementsPoules(id_competition, annee, (byte)i, id_phase);
                    // Same ordering as the classic table, points then games played, restricted to
                    // one group's rows.
                    _classements = _classements.OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();
                    double points = 0;
                    int debut_egalite = -1;
                    // Same run detection as FaireLeClassementClassique, scoped to one group. The
                    // slice indices refer to this group's list, so only teams of the group are
                    // ever tie-broken together.
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (j == 0)
                        {
                            points = _classements[j].Points;
                        }
                        else if (points == _classements[j].Points)
                        {
                            if (debut_egalite == -1)
                            {
                                debut_egalite = j - 1;
                            }
                            if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                        }
                        else
                        {
                            if (debut_egalite != -1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j - 1);
                            }
                            else if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                            debut_egalite = -1;
                            points = _classements[j].Points;
                        }
                    }

                    // The history threshold is computed per group from that group's first row. One
                    // group can therefore take a snapshot while another still waits for a match to
                    // be played.
                    int max = 0;
                    if (_classements.Count > 0 && _classements[0].EtatsHistorique.Count > 0)
                    {
                        max = _classements[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;
                    }

                    int nb = 0;
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (_classements[j].Victoires + _classements[j].Defaites >= max)
                        {
                            nb++;
                        }
                    }
                    bool peut_faire_etat = nb == _classements.Count;
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (peut_faire_etat)
                        {
                            _classements[j].AjouterEtatHistorique(_classements[j].Defaites + _classements[j].Victoires, (byte)(j + 1), (short)_classements[j].Points);
                        }
                        // Positions are 1-based inside the group, not across the phase, and are
                        // written with the group row's serialized history.
                        Classements_DAO.UpdatePositionPoules(id_competition, _classements[j].IdEquipe, id_phase, (byte)(j + 1), annee, _classements[j].EtatsHistoriqueString);
                    }
                }

                //Ajouté pour la gestion des états
                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Trie l'égalité entre plusieurs classements
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        static void TrierLEgalite(ref List<ClassementPoule> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // Group counterpart of the classic TrierLEgalite. It uses the same copy, reorder,
                // remove and reinsert steps on the inclusive slice, and the head-to-head search
                // runs over the whole competition phase for the tied team ids.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                byte groupe = _classements[0].Groupe;
                List<int> _EquipesAEgalite = new List<int>();
                List<ClassementPoule> new_classements = new List<ClassementPoule>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    _EquipesAEgalite.Add(_classements[i].IdEquipe);
                    new_classements.Add(_classements[i]);
                }

                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref _EquipesAEgalite);
                _classements.RemoveRange(debut_egalite, 1 + fin_egalite - debut_egalite);
                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, new_classements.Where(u => u.IdEquipe == _EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une victoire
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementVictoirePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            // Group-table winner update. Unlike the classic variant, the phase id comes before the
            // year in this signature and in the DAO call.
            Classements_DAO.UpdateClassementVictoirePoules(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une défaite
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementDefaitePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            // Loser counterpart of UpdateClassementVictoirePoules, called right after it with the
            // same arguments except the team.
            Classements_DAO.UpdateClassementDefaitePoules(id_equipe, competition, id_phase, annee);
        }

        /// <param name="competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="groupe"></param>
        /// <param name="phase"></param>
        /// <param name="position"></param>
        /// <param name="victoires"></param>
        /// <param name="defaites"></param>
        /// <param name="points"></param>
        /// <param name="objectifsSTACompetition"></param>
        /// <param name="listeEquipesQuiParticipentALaCompetition"></param>
        public static void AjouterClassementEquipePoules(Competition competition, int id_equipe, short annee, byte groupe, PhaseCompetition phase, byte position, byte victoires, byte defaites, byte points, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Group row: Groupe is the value RechercherLesClassementsPoules filters on when
                // DoClassementPoules ranks group by group, and Position is the team's starting
                // rank inside that group.
                ClassementPoule classement = new ClassementPoule()
                {
                    IdCompetition = competition.Id,
                    IdEquipe = id_equipe,
                    Annee = annee,
                    Groupe = groupe,
                    IdPhase = phase.Id,
                    Position = position,
                    Victoires = victoires,
                    Defaites = defaites,
                    Points = points
                };
                // Same order as the classic insertion: the row is persisted first, and an
                // exception there skips the objective creation for this team.
                Classements_DAO.PersisterClassement(classement);
                LibSVC.Objectifs.Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher dans la bdd la liste des classements de la compétition suivant les critères
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="groupe"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<ClassementPoule> RechercherLesClassementsPoules(int id_competition, short annee, byte groupe, int id_phase)
        {
            // Returns one group's rows for a competition, year and phase. DoClassementPoules calls
            // it once per group number.
            return LibDAO.Classements.Classements_DAO.RechercherLesClassementsPoules(id_competition, annee, groupe, id_phase);
        }
        /// <summary>
        /// Recherche le groupe d'une équipe
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static byte RechercherLeGroupeDUneEquipeClassementPoule(int id_competition, short annee, int id_equipe, int id_phase)
        {
            // Pass-through returning the group number stored for a team in the given phase and
            // year.
            return LibDAO.Classements.Classements_DAO.RechercherLeGroupeDUneEquipeClassementPoule(id_competition, annee, id_equipe, id_phase);
        }

        /// <summary>
        /// Rechercher le classement des poules de la phase en cours
        /// </summary>
        static List<ClassementPoule> RechercherTousLesClassementsDeLaPhasePoules(PhaseCompetition phase_precedente, short annee)
        {
            // Returns the group rows of a phase in one list rather than per group.
            // RechercherTousLesClassementsDeLaPhase uses it for group-type phases.
            return Classements_DAO.RechercherTousLesClassementsDeLaPhasePoules(phase_precedente, annee);
        }

        #endregion

        #region Classements Conférences

        /// <summary>
        /// Rechercher le classement d'une équipe pour une conférence donnée
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static ClassementConference RechercherClassementConference(int id_competition, int id_equipe, int id_phase, short annee)
        {
            // Returns one team's conference row. RechercherLeClassementDeLEquipe uses it for
            // conference-type phases.
            return LibDAO.Classements.Classements_DAO.RechercherClassementConference(id_competition, id_equipe, id_phase, annee);
        }

        /// <summary>
        /// Faire le classement des divisions d'un championnat
        /// </summary>
        /// <param name="id_competition"></param>
        public static void FaireLeClassementDesDivisions(int id_competition, int id_phase)
        {
            try
            {
                // Division pass of the ID_NBA ranking. DoClassement calls it just before
                // FaireLeClassementDesConferences.
                short annee = Calculs.GetAnneeDebut();
                // Divisions come straight from ConferenceChampionnat_DAO. Each division id is
                // narrowed to byte for the row lookup.
                List<DivisionChampionnat> contenus = ConferenceChampionnat_DAO.RechercherLesDivisionsDuChampionnat(id_competition);
                foreach (DivisionChampionnat el in contenus)
                {
                    List<ClassementConference> _classements = RechercherLesClassementsConferencesOrderByPositionDivAsc(id_competition, annee, (byte)el.Id, id_phase);
                    // The ranking key here is win percentage (Pourcentage) rather than points,
                    // then games played. A team with a higher percentage ranks above a team with
                    // more wins but a lower percentage.
                    _classements = _classements.OrderByDescending(u => u.Pourcentage).ThenByDescending(o => o.Victoires + o.Defaites).ToList();
                    double points = 0;
                    int debut_egalite = -1;
                    // Same run scan as the classic table, applied to percentages. Values are
                    // compared with exact equality, so only identical percentages are grouped and
                    // sent to the tie-break.
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (j == 0)
                        {
                            points = _classements[j].Pourcentage;
                        }
                        else if (points == _classements[j].Pourcentage)
                        {
                            if (debut_egalite == -1)
                            {
                                debut_egalite = j - 1;
                            }
                            if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                        }
                        else
                        {
                            if (debut_egalite != -1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j - 1);
                            }
                            else if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                            debut_egalite = -1;
                            points = _classements[j].Pourcentage;
                        }
                    }
                    // Only rows whose division position actually changed are written. This pass
                    // stores no history snapshot; the conference pass records PositionDivision in
                    // its own snapshot.
                    for (int i = 0; i < _classements.Count; i++)
                    {
                        if (i + 1 != _classements[i].PositionDivision)
                            Classements_DAO.UpdatePositionDivisionConferences(id_competition, _classements[i].IdEquipe, id_phase, (byte)(i + 1), annee);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Trie l'égalité entre plusieurs classements
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        static void TrierLEgalite(ref List<ClassementConference> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // Conference counterpart of the classic TrierLEgalite, shared by the division,
                // conference and NCAA passes. Rows are matched back by team id, so their division
                // and conference fields travel with them.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                short divisionEquipe = _classements[0].Division;
                short conference = _classements[0].Conference;
                List<ClassementConference> new_classements = new List<ClassementConference>();
                List<int> _EquipesAEgalite = new List<int>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    new_classements.Add(_classements[i]);
                    _EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref _EquipesAEgalite);

                _classements.RemoveRange(debut_egalite, 1 + fin_egalite - debut_egalite);
                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, new_classements.Where(u => u.IdEquipe == _EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Rechercher le classement des conférences de la phase en cours
        /// </summary>
        static List<ClassementConference> RechercherTousLesClassementsDeLaPhaseConference(PhaseCompetition phase_precedente, short annee)
        {
            return Classements_DAO.RechercherTousLesClassementsDeLaPhaseConferences(phase_precedente, annee);
        }

        /// <summary>
        /// Faire le classement des conferences d'un championnat
        /// </summary>
        /// <param name="id_competition"></param>
        public static void FaireLeClassementDesConferences(int id_competition, int id_phase)
        {
            try
            {
                // Conference pass. Each conference of the championship is ranked on its own, with
                // the same percentage ordering and tie handling as the division pass.
                short annee = Calculs.GetAnneeDebut();
                List<ConferenceChampionnat> contenus = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);
                for (int k = 0; k < contenus.Count; k++)
                {
                    int el = contenus[k].Id;
                    // Rows for one conference; the id is narrowed to byte for the lookup.
                    List<ClassementConference> _classements = RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, (byte)el, id_phase);
                    _classements = _classements.OrderByDescending(u => u.Pourcentage).ThenByDescending(o => o.Victoires + o.Defaites).ToList();
                    double points = 0;
                    int debut_egalite = -1;
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (j == 0)
                        {
                            points = _classements[j].Pourcentage;
                        }
                        else if (points == _classements[j].Pourcentage)
                        {
                            if (debut_egalite == -1)
                            {
                                debut_egalite = j - 1;
                            }
                            if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                        }
                        else
                        {
                            if (debut_egalite != -1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j - 1);
                            }
                            else if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                            debut_egalite = -1;
                            points = _classements[j].Pourcentage;
                        }
                    }




                    // peut_faire_etat decides whether a history snapshot is added for this
                    // conference. est_saison_speciale is passed to AjouterEtatHistorique and is
                    // true only for the ID_NBA competition.
                    bool peut_faire_etat = false;
                    bool est_saison_speciale = false;
                    //Gestion des saisons speciales
                    if (id_competition == Competitions_CONSTANTES.ID_NBA)
                    {
                        est_saison_speciale = true;
                        // For ID_NBA the snapshot does not depend on a games-played threshold. It
                        // is taken unless a displayed control keyed "JouerUnMatch" carries a
                        // CalendrierMatch of this competition. The loop stops at the first such
                        // match, and controls holding null or another type do not block the
                        // snapshot.
                        List<Tuple<string, object>> controles = LibMEMOIRE.IHM.IHM_Memoire.GetControlesAAfficher().Where(u => u.Item1 == "JouerUnMatch").ToList();
                        peut_faire_etat = true;
                        for (int i = 0; i < controles.Count && peut_faire_etat; i++)
                        {
                            if (controles[i].Item2 != null && controles[i].Item2 is CalendrierMatch)
                            {
                                CalendrierMatch cm = (CalendrierMatch)controles[i].Item2;
                                peut_faire_etat = cm.IdCompetition != id_competition;
                            }
                        }

                    }
                    else
                    {
                        // Other competitions use the same games-played threshold as
                        // FaireLeClassementClassique, computed from this conference's first row.
                        int max = 0;
                        if (_classements.Count > 0 && _classements[0].EtatsHistorique.Count > 0)
                        {
                            max = _classements[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;
                        }
                        int nb = 0;
                        for (int j = 0; j < _classements.Count; j++)
                        {
                            if (_classements[j].Victoires + _classements[j].Defaites >= max)
                            {
                                nb++;
                            }
                        }
                        peut_faire_etat = nb == _classements.Count;
                    }

                    for (int i = 0; i < _classements.Count; i++)
                    {
                        if (peut_faire_etat)
                        {
                            // The snapshot includes the division position held on the row as
                            // loaded. In DoClassement the division pass has already run for this
                            // competition before this method.
                            _classements[i].AjouterEtatHistorique(_classements[i].Defaites + _classements[i].Victoires, (byte)(i + 1), _classements[i].PositionDivision, (short)_classements[i].Points, est_saison_speciale);
                        }
                        // The conference position is always rewritten as index + 1 with the
                        // serialized history, whether or not a snapshot was added.
                        Classements_DAO.UpdatePositionConferences(id_competition, _classements[i].IdEquipe, id_phase, (byte)(i + 1), annee, _classements[i].EtatsHistoriqueString);
                    }
                }

                //Ajouté pour la gestion des états
                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Faire le classement des conferences d'un championnat
        /// </summary>
        /// <param name="id_competition"></param>
        public static void FaireLeClassementDesConferencesNCAA(int id_competition, int id_phase)
        {
            try
            {
                // ID_NCAA variant. Conferences are ranked on conference-only results, with rows
                // fetched through Ncaa_SVC using a short conference id.
                short annee = Calculs.GetAnneeDebut();
                List<ConferenceChampionnat> contenus = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);
                for (int k = 0; k < contenus.Count; k++)
                {
                    int el = contenus[k].Id;
                    List<ClassementConference> _classements = Ncaa_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, (short)el, id_phase);
                    // Ordered by PourcentageConference, then by conference games
                    // (VictoiresConference + DefaitesConference). Overall results play no part in
                    // the order.
                    _classements = _classements.OrderByDescending(u => u.PourcentageConference).ThenByDescending(o => o.VictoiresConference + o.DefaitesConference).ToList();

                    double points = 0;
                    int debut_egalite = -1;
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (j == 0)
                        {
                            points = _classements[j].PourcentageConference;
                        }
                        else if (points == _classements[j].PourcentageConference)
                        {
                            if (debut_egalite == -1)
                            {
                                debut_egalite = j - 1;
                            }
                            if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                        }
                        else
                        {
                            if (debut_egalite != -1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j - 1);
                            }
                            else if (debut_egalite != -1 && j == _classements.Count - 1)
                            {
                                TrierLEgalite(ref _classements, id_phase, debut_egalite, j);
                            }
                            debut_egalite = -1;
                            points = _classements[j].PourcentageConference;
                        }
                    }

                    // Unlike the ordering, the snapshot threshold uses overall wins and losses,
                    // not conference games.
                    int max = 0;
                    if (_classements.Count > 0 && _classements[0].EtatsHistorique.Count > 0)
                    {
                        max = _classements[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;
                    }
                    int nb = 0;
                    for (int j = 0; j < _classements.Count; j++)
                    {
                        if (_classements[j].Victoires + _classements[j].Defaites >= max)
                        {
                            nb++;
                        }
                    }
                    bool peut_faire_etat = nb == _classements.Count;


                    for (int i = 0; i < _classements.Count; i++)
                    {
                        if (peut_faire_etat)
                        {
                            // The snapshot records the position in the conference, the stored
                            // division position and overall Points. The special-season flag is
                            // always false here.
                            _classements[i].AjouterEtatHistorique(_classements[i].Defaites + _classements[i].Victoires, (byte)(i + 1), _classements[i].PositionDivision, (short)_classements[i].Points, false);
                        }
                        Classements_DAO.UpdatePositionConferences(id_competition, _classements[i].IdEquipe, id_phase, (byte)(i + 1), annee, _classements[i].EtatsHistoriqueString);
                    }
                }
                // Reported once, after every conference of the championship has been processed.
                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une victoire
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementVictoireConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            // Conference-layout winner update, called from
            // MettreAJourLesVictoiresDefaitesApresUnMatch with the match's phase.
            Classements_DAO.UpdateClassementVictoireConferences(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// Mettre à jour le classement des victoires, des défaites, ainsi que l'objectif STA après une défaite
        /// </summary>
        /// <param name="cm"></param>
        public static void UpdateClassementDefaiteConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            // Loser counterpart of UpdateClassementVictoireConferences, called right after it.
            Classements_DAO.UpdateClassementDefaiteConferences(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// Ajouter le classement d'une équipe
        /// Ainsi que la création de ses objectifs STA
        /// </summary>
        public static void AjouterClassementEquipeConferences(Competition competition, int id_equipe, short annee, byte position_div, byte position_conf, short conference, short division, byte victoires, byte defaites, byte points, PhaseCompetition phase, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Conference row. position_div and position_conf are separate ranks inside the
                // division and inside the conference. InsererClassementInitialConferences passes 0
                // for the division rank and a running count for the conference rank.
                ClassementConference classement = new ClassementConference()
                {
                    IdCompetition = competition.Id,
                    IdEquipe = id_equipe,
                    Annee = annee,
                    PositionDivision = position_div,
                    PositionConference = position_conf,
                    Conference = conference,
                    Division = division,
                    Victoires = victoires,
                    Defaites = defaites,
                    Points = points,
                    IdPhase = phase.Id
                };
                // Persisted before objectives, as in the classic and group insertions; an
                // exception skips the objective creation for this team.
                Classements_DAO.PersisterClassement(classement);
                LibSVC.Objectifs.Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher dans la bdd la liste des classements par divisions de la compétition suivant les critères
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="division"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionDivAsc(int id_competition, short annee, int division, int id_phase)
        {
            // Fetches one division's rows. FaireLeClassementDesDivisions re-sorts whatever order
            // comes back.
            return LibDAO.Classements.Classements_DAO.RechercherLesClassementsConferencesOrderByPositionDivAsc(id_competition, annee, division, id_phase);
        }

        /// <summary>
        /// Rechercher dans la bdd la liste des classements par conférences de la compétition suivant les critères
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="conference"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, int conference, int id_phase)
        {
            // Fetches one conference's rows. FaireLeClassementDesConferences re-sorts whatever
            // order comes back.
            return LibDAO.Classements.Classements_DAO.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, conference, id_phase);
        }

        /// <summary>
        /// Rechercher l'équipe depuis le classement des conférences
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        /// <param name="annee"></param>
        /// <param name="id_phase"></param>
        /// <param name="id_conference"></param>
        /// <returns></returns>
        public static int RechercherEquipeAPartirDeLaPositionConference(int id_competition, int positionClassement, short annee, int id_phase, int id_conference)
        {
            // Position is narrowed to byte. The conference id is passed through, so the same
            // position can name different teams in different conferences.
            return LibDAO.Classements.Classements_DAO.RechercherEquipeParPositionConference(id_competition, (byte)positionClassement, annee, id_phase, id_conference);
        }

        /// <param name="competition"></param>
        /// <param name="id_phase"></param>
        /// <param name="listeEquipesQuiParticipentALaCompetition"></param>
        public static void InsererClassementInitialConferences(LibMETIER.Competitions.Competition competition, PhaseCompetition phase, List<Equipe> listeEquipesQuiParticipentALaCompetition)
        {
            int id_competition = competition.Id;
            if (competition != null)
            {
                try
                {
                    // Same offset and objective lookups as the classic insertion: the offset for
                    // the next phase's order and the objectives for the current one, shared by all
                    // teams.
                    int decalage_budget_renomee = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
                    List<ObjectifCompetition> objectifsSTACompetition = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);
                    short annee = Calculs.GetAnneeDebut();

                    int positionDansLeGroupe = 1;
                    List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);
                    for (int i = 0; i < conferences.Count; i++)
                    {
                        // positionDansLeGroupe restarts at 1 for each conference. Teams are
                        // numbered 1..n in the order getEquipesByConferences returns them.
                        positionDansLeGroupe = 1;
                        List<int> equipes_conf = CompetitionsClubs_SVC.getEquipesByConferences(conferences[i].Id, id_competition);
                        for (int j = 0; j < equipes_conf.Count; j++)
                        {
                            int id_equipe = equipes_conf[j];
                            int division = 0;
                            // Per-team division lookup. A team without a division row is stored
                            // with division 0.
                            EquipeDivision ce = ConferenceChampionnat_DAO.RechercherLaDivisionDuChampionnatParEquipe(id_competition, id_equipe);
                            if (ce != null)
                                division = ce.Division;
                            // Every team starts with division position 0, zero wins, losses and
                            // points, and the full participant list passed for objective creation.
                            AjouterClassementEquipeConferences(
                                competition,
                                id_equipe,
                                annee,
                                0,
                                (byte)(positionDansLeGroupe),
                                (short)conferences[i].Id,
                                (short)division,
                                0,
                                0,
                                0,
                                phase,
                                objectifsSTACompetition,
                                listeEquipesQuiParticipentALaCompetition,
                                decalage_budget_renomee
                                );
                            StatistiquesEquipeMoyenne sem = new StatistiquesEquipeMoyenne()
                            {
                                IdChampionnat = id_competition,
                                IdEquipe = id_equipe,
                                Coupe = 0,
                            };
                            positionDansLeGroupe++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                }
            }
        }
        #endregion

        #region Classements généraux 2

        /// <summary>
        /// Tri des classements égalité
        /// </summary>
        /// <param name="_classements"></param>
        /// <returns></returns>
        public static List<Classement> TrierLEgalite(List<Classement> _classements, PhaseCompetition phase)
        {
            // Applies the points / games-played ordering and the same tie scan to a mixed list of
            // Classement rows. The list is replaced by a new sorted copy, so the caller's list is
            // not reordered and the return value must be used.
            try
            {
                // Sorting on the base Classement fields lets group, conference and classic rows be
                // ranked together with one ordering.
                _classements = _classements.OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();
                double points = 0;
                int debut_egalite = -1;
                for (int i = 0; i < _classements.Count; i++)
                {
                    if (i == 0)
                    {
                        points = _classements[i].Points;
                    }
                    else if (points == _classements[i].Points)
                    {
                        if (debut_egalite == -1)
                        {
                            debut_egalite = i - 1;
                        }
                        if (debut_egalite != -1 && i == _classements.Count - 1)
                        {
                            TrierLEgalite(ref _classements, phase.Id, debut_egalite, i);
                        }
                    }
                    else
                    {
                        if (debut_egalite != -1)
                        {
                            TrierLEgalite(ref _classements, phase.Id, debut_egalite, i - 1);
                        }
                        else if (debut_egalite != -1 && i == _classements.Count - 1)
                        {
                            TrierLEgalite(ref _classements, phase.Id, debut_egalite, i);
                        }
                        debut_egalite = -1;
                        points = _classements[i].Points;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Returned even after a logged exception, in whatever order had been reached by then.
            return _classements;
        }

        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        static void TrierLEgalite(ref List<Classement> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // Base-class version of the slice reorder. The steps are the same as the typed
                // overloads, and id and year are read from the list's first row.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                List<Classement> new_classements = new List<Classement>();
                List<int> _EquipesAEgalite = new List<int>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    new_classements.Add(_classements[i]);
                    _EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref _EquipesAEgalite);

                _classements.RemoveRange(debut_egalite, 1 + fin_egalite - debut_egalite);
                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, new_classements.Where(u => u.IdEquipe == _EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Trie l'égalité entre plusieurs classements
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        static void TrierLEgaliteParConfrontations(int id_competition, int id_phase, int debut_egalite, int fin_egalite, ref List<int> _EquipesAEgalite)
        {
            try
            {
                // Each entry pairs a team id with its head-to-head win count. Counts start at 0,
                // in the incoming order of the tied ids.
                List<int[]> headTohead = new List<int[]>();

                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                {
                    headTohead.Add(new int[] { _EquipesAEgalite[i], 0 });
                }

                //on va regarder les matches entre les équipes à égalité.
                List<CalendrierMatch> cms = Calendrier_DAO.RechercherLesConfrontationsEntrePlusieursEquipes(id_competition, id_phase, (int)Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, _EquipesAEgalite);
                // The matches searched are bounded to this competition, phase and season, up to
                // Partie_Memoire.DateActuelle, and to games between the listed teams.
                foreach (CalendrierMatch confrontation in cms)
                {
                    //on recupère le score de la confrontation
                    int[] valeurs_score = Calendrier_SVC.RechercherResultatMatch(confrontation.IdMatch);
                    //on regarde si le cm était une victoire pour l'équipe 1
                    if (valeurs_score[0] > valeurs_score[1])
                    {
                        // The home side is credited when the first score value is higher. Any
                        // other outcome, equal values included, credits the away side. Example: a
                        // 98-91 result adds one win to EquipeHome.
                        headTohead[headTohead.FindIndex(u => u[0] == confrontation.EquipeHome)][1]++;
                    }
                    else
                    {
                        headTohead[headTohead.FindIndex(u => u[0] == confrontation.EquipeAway)][1]++;
                    }
                }
                //A la fin on classe les équipes selon leurs victoires en confrontations directes.
                headTohead = headTohead.OrderByDescending(u => u[1]).ToList();

                // The id list is rebuilt from the sorted pairs. OrderByDescending is stable, so
                // teams with equal head-to-head wins keep their incoming order. Example: A with 2
                // wins, B with 0 and C with 2 becomes A, C, B.
                _EquipesAEgalite.Clear();
                for (int i = 0; i < headTohead.Count; i++)
                {
                    _EquipesAEgalite.Add(headTohead[i][0]);
                }

                // Second scan, the same shape as the points scan, over head-to-head wins. Each run
                // of equal counts is handed to TrierLEgaliteParDifference. Continuing the example,
                // A and C form the run [0, 1] and B stays third. The indices line up with
                // _EquipesAEgalite because it was rebuilt in headTohead order.
                int points = 0;
                int debut_egalite_fin = -1;
                for (int i = 0; i < headTohead.Count; i++)
                {
                    if (i == 0)
                    {
                        points = headTohead[i][1];
                    }
                    else if (points == headTohead[i][1])
                    {
                        if (debut_egalite_fin == -1)
                        {
                            debut_egalite_fin = i - 1;
                        }
                        if (debut_egalite_fin != -1 && i == headTohead.Count - 1)
                        {
                            // A run of equal win counts that reaches the last index is resolved
                            // here, as in the points scan.
                            TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i);
                        }
                    }
                    else
                    {
                        if (debut_egalite_fin != -1)
                        {
                            TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i - 1);
                        }
                        else if (debut_egalite_fin != -1 && i == headTohead.Count - 1)
                        {
                            TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i);
                        }
                        debut_egalite_fin = -1;
                        points = headTohead[i][1];
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Classer les equipes à égalité au classement général 
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <param name="_EquipesAEgalite"></param>
        static void TrierLEgaliteParDifference(int id_competition, int id_phase, ref List<int> _EquipesAEgalite, int debut_egalite_fin, int fin_egalite)
        {
            try
            {
                // Collects the still-level ids from the inclusive slice of _EquipesAEgalite.
                List<int> potentielles_equipes = new List<int>();

                for (int i = debut_egalite_fin; i <= fin_egalite; i++)
                {
                    potentielles_equipes.Add(_EquipesAEgalite[i]);
                }
                // The DAO returns one int array per team, bounded to this competition, phase,
                // season and current game date. Index 0 is the team id used for reinsertion below.
                List<int[]> lpma = LibDAO.Calendriers.Calendrier_DAO.RechercherLesPointsAveragesDesEquipes(id_competition, id_phase, Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, potentielles_equipes);
                // The sort key is element 1 divided by (element 2 + 1), highest first, then
                // element 1 itself. The + 1 keeps the divisor above zero when element 2 is 0.
                // Example: rows [7, 90, 80] and [9, 85, 75] score 90/81 ≈ 1.111 and 85/76 ≈ 1.118,
                // so team 9 is placed first.
                lpma = lpma.OrderByDescending(u => (double)u[1] / (u[2] + 1)).ThenByDescending(c => c[1]).ToList();
                // The slice is replaced by the ids in lpma order, inserted at an advancing index
                // as in TrierLEgalite. The number of ids put back equals the number of rows the
                // DAO returned.
                _EquipesAEgalite.RemoveRange(debut_egalite_fin, fin_egalite + 1 - debut_egalite_fin);
                for (int i = 0; i < lpma.Count; i++)
                {
                    _EquipesAEgalite.Insert(debut_egalite_fin, lpma[i][0]);
                    debut_egalite_fin++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static double[] RechercherLesPointsMarquesEtEncaissesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            // Pass-through returning per-match scored and conceded values as a double array for
            // one team in one phase.
            return Classements_DAO.RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static double RechercherLesPointsMarquesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            // Pass-through returning one team's per-match scored value in the phase.
            return Classements_DAO.RechercherLesPointsMarquesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }

        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static double RechercherLesPointsEncaissesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            // Pass-through returning one team's per-match conceded value in the phase.
            return Classements_DAO.RechercherLesPointsEncaissesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// Créer le classement final depuis un classement provisoire
        /// </summary>
        /// <param name="competition"></param>
        public static void CreerLeClassementFinal(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                // The season start year keys the persisted final rows.
                short annee = Calculs.GetAnneeDebut();
                int id_competition = competition.Id;
                List<int> classement = new List<int>();

                //Remplir les classements imposes
                short annee_salle = annee;
                // Trophy years: club competitions store the season start year and the year after.
                // CompetitionInternationale stores the calendar year of the current game date and
                // 0 as the second year.
                short annee_saisie = (short)(annee + 1);
                if (competition is CompetitionInternationale)
                {
                    annee_salle = (short)Partie_Memoire.DateActuelle.Year;
                    annee_saisie = 0;
                }
                // clts records each processed phase's index together with the size of the final
                // list once that phase has been applied. It is used below to find the phase in
                // which each position was decided.
                List<Tuple<byte, int>> clts = new List<Tuple<byte, int>>();
                {
                    // Imposed placements are put at the head of the list before any phase
                    // contributes.
                    classement = MettreLesClassementsFinauxImposes(competition, classement, annee);
                    // Phases are walked from last to first, and each receives the list built so
                    // far and returns the updated list. Example with three phases: index 2 gives 2
                    // teams, stored as (2, 2); index 1 brings the total to 4, (1, 4); index 0
                    // brings it to 16, (0, 16).
                    for (int i = competition.Regles.ListePhases.Count - 1; i >= 0; i--)
                    {
                        classement = competition.Regles.ListePhases[i].RetournerLeClassementFinalDeLaPhase(classement);
                        clts.Add(new Tuple<byte, int>((byte)i, classement.Count));
                    }
                    for (int i = 0; i < classement.Count; i++)
                    {
                        // Positions are 1-based in the final order.
                        int position = i + 1;
                        //On met le moral des joueurs au top
                        if (i == 0)
                        {
                            // Only the team at position 1 gets the morale boost for winning the
                            // competition.
                            LibSVC.Joueurs.EtatJoueurs_SVC.AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition(classement[i], competition);
                        }

                        //On ajoute le trophée pour la salle des trophées
                        if (i <= 1 || (competition is CompetitionInternationale && i == 2))
                        {
                            // Trophies go to positions 1 and 2, and also to position 3 for a
                            // CompetitionInternationale. The coach id is looked up first so it can
                            // be stored with the trophy.
                            int id_coachParEquipe = Coachs_SVC.RechercherCoachIdEquipe(classement[i]);
                            Trophee_SVC.AjouterUnNouveauTrophe(classement[i], id_competition, i + 1, 0, annee_salle, annee_saisie, id_coachParEquipe, classement);

                            //Tous les coachs n'ont pas de renommée, on vérifie que l'équipe a bien un coach.
                            if (id_coachParEquipe > 0)
                            {
                                Coach c = Coachs_SVC.RechercherCoachParId(id_coachParEquipe);
                                // The renown gain comes from GainRenomeeCoachALaFinDeLaCompetition
                                // and is persisted immediately. A team whose coach id is 0 or less
                                // still gets the trophy, without any renown change.
                                c.Renomee = c.Renomee + GainRenomeeCoachALaFinDeLaCompetition(c, competition, i + 1);
                                Coachs_SVC.PersisterRenomeeCoach(c);
                            }

                            //On vérifie le trophée Tant pis
                            if (i == classement.Count - 1 && classement[i] == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0 && competition.Id == EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).ChampionnatId)
                                Achievements_SVC.AjouterAchievment("TANT_PIS");
                        }
                        // The first clts entry whose cumulative count reaches the position gives
                        // the phase where the team finished. With (2, 2), (1, 4), (0, 16),
                        // position 3 maps to phase 1 and position 1 maps to phase 2.
                        byte phase = clts.Where(u => u.Item2 >= position).FirstOrDefault().Item1;
                        // One final row per team is persisted;
                        // RechercherClassementFinalDepuisCompetition reads these rows back once
                        // the competition has ended.
                        AjouterClassementEquipeFinal(id_competition, classement[i], annee, (short)position, phase);

                        //On met l'équipe en vacances si l'équipe ne dispute plus aucune compétition dans le jeu.
                        if (competition is CompetitionClub && Calendrier_DAO.EstCeQueLEquipeEstElimineeDesAutresCompetitions(competition.Id, classement[i]))
                            EquipesClubs_SVC.MettreUneEquipeEnVacances(classement[i]);
                    }
                }

                //On génère les récompenses de l'année
                if (competition.Regles.InformationsRecompenses.OrdrePhaseGenererRecompensesAnnuelles == Championnats_Variables.C_ORDRE_PHASE_GENERER_RECOMPENSES_ANNUELLES_FIN_COMPETITION)
                    Recompenses_SVC.GenererRecompensesAnnee(id_competition);

                //On termine les objectifs STA
                Objectifs_SVC.SatisfactionObjectifFinChamp(competition);

                //On met un commentaire de fin de compétition
                Phases_SVC.AjouterLeMessageDeResumeDeLaCompetition(competition, annee, classement);

                //On met à jour l'état de la compétition à la phase finale terminée
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Championnats_Variables.AVANCEMENT_FIN_COMPETITION);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Nethode des classements finaux imposes
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        private static List<int> MettreLesClassementsFinauxImposes(LibMETIER.Competitions.Competition competition, List<int> classement, short annee)
        {
            try
            {
                // Nothing is added when the rules list no imposed placements. Otherwise the
                // placements are sorted by PositionFinale, and the sorted list is written back
                // onto competition.Regles, so later readers of the rules see the new order.
                if (competition.Regles.ListeClassementsFinauxImposes.Count > 0)
                {
                    competition.Regles.ListeClassementsFinauxImposes = competition.Regles.ListeClassementsFinauxImposes.OrderBy(u => u.PositionFinale).ToList();
                    for (int i = 0; i < competition.Regles.ListeClassementsFinauxImposes.Count; i++)
                    {
                        // Each rule is resolved to a team through
                        // RechercherEquipeIdClassementDepuisPosition with type_position 0. That
                        // value selects the ranking-type lookup, not case 6 or 7, in the phase
                        // given by OrdrePhase, with the rule's conference and group.
                        int id_equipe = RechercherEquipeIdClassementDepuisPosition(
                            competition.Regles.RechercherPhaseDepuisIndex(competition.Regles.ListeClassementsFinauxImposes[i].OrdrePhase),
                            competition.Regles.ListeClassementsFinauxImposes[i].PositionEquipePhase,
                            0,
                            annee,
                            competition.Regles.ListeClassementsFinauxImposes[i].ConferenceEquipe,
                            competition.Regles.ListeClassementsFinauxImposes[i].GroupeEquipe
                            );
                        // An unresolved rule (team id 0) is skipped. The next imposed team then
                        // takes its place, and the result can be shorter than the rule list.
                        if (id_equipe > 0)
                            classement.Add(id_equipe);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return classement;
        }

        /// <param name="coach"></param>
        /// <param name="competition"></param>
        /// <param name="position_finale"></param>
        /// <returns></returns>
        static float GainRenomeeCoachALaFinDeLaCompetition(Coach coach, LibMETIER.Competitions.Competition competition, int position_finale)
        {
            //En fin de compétition on gagnera la réputation en fonction de :
            //La réputation de la compétition
            //Notre position finale
            //La difficulté à atteindre l'objectif
            //Pour l'instant on va juste mettre la réputation de la compétition
            int repu_comp = competition.Reputation;
            // Renown is a fourth-degree polynomial in the competition's reputation. Example:
            // reputation 50 gives 4.375 - 11.25 + 7.5 + 5.645 + 2.9161 ≈ 9.19, and reputation 0
            // gives the constant 2.9161.
            float renomee_gagnee = Convert.ToSingle(0.0000007 * Math.Pow(repu_comp, 4) - 0.000090 * Math.Pow(repu_comp, 3) + 0.0030 * Math.Pow(repu_comp, 2) + 0.1129 * repu_comp + 2.9161);

            // The winner keeps the full amount and the runner-up gets half (≈ 4.59 for reputation
            // 50). Any other position gets 0, including third place in an international
            // competition, which still receives a trophy.
            if (position_finale == 2)
            {
                renomee_gagnee = renomee_gagnee / 2;
            }
            else if (position_finale == 1)
            {

            }
            else
            {
                renomee_gagnee = 0;
            }

            return renomee_gagnee;
        }
        /// <summary>
        /// Rechercher du classement final depuis l'équipe id et l'annee
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="id_championnat"></param>
        /// <returns></returns>
        public static short RechercherClassementFinalDepuisEquipeId(int id_equipe, int id_championnat, short annee)
        {
            // Pass-through returning the stored final position of a team for one championship and
            // season.
            return Classements_DAO.RechercherClassementFinalDepuisEquipeId(id_equipe, id_championnat, annee);
        }

        /// <summary>
        /// Recherche du classement final depuis le championnat et l'annee
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static List<ClassementFinal> RechercherClassementFinalDepuisCompetition(int id_competition, short annee)
        {
            // Returns the persisted final rows. RechercherLeClassementDeLaCompetition uses it once
            // the competition's progress is AVANCEMENT_FIN_COMPETITION.
            return Classements_DAO.RechercherClassementFinal(id_competition, annee);
        }

        /// <summary>
        /// Ajouter le classement d'une équipe
        /// </summary>
        public static void AjouterClassementEquipeFinal(int id_competition, int id_equipe, short annee, short position, byte phase_elimination)
        {
            try
            {
                // The constructor takes position before year, unlike this method's parameters
                // (year before position).
                ClassementFinal classement = new ClassementFinal(id_competition, id_equipe, position, annee, phase_elimination);
                Classements_DAO.PersisterClassement(classement);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche du classement provisoire depuis le championnat et l'annee
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static List<ClassementFinal> RechercherClassementFinalProvisoireDepuisCompetition(int id_competition, short annee)
        {
            // Builds the same phase-by-phase final order as CreerLeClassementFinal, without
            // imposed placements and without writing anything.
            // RechercherLeClassementDeLaCompetition uses it while the competition has not ended.
            List<ClassementFinal> retour = new List<ClassementFinal>();
            // The competition is loaded by id, and its Regles drive the phase chaining below.
            LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            List<int> classement = new List<int>();
            List<Tuple<byte, int>> clts = new List<Tuple<byte, int>>();
            {
                for (int i = competition.Regles.ListePhases.Count - 1; i >= 0; i--)
                {
                    classement = competition.Regles.ListePhases[i].RetournerLeClassementFinalDeLaPhase(classement);
                    clts.Add(new Tuple<byte, int>((byte)i, classement.Count));
                }
                for (int i = 0; i < classement.Count; i++)
                {
                    short position = (short)(i + 1);
                    // Same phase mapping as in CreerLeClassementFinal: the first cumulative count
                    // that reaches the position gives the phase of elimination.
                    byte phase = clts.Where(u => u.Item2 >= position).FirstOrDefault().Item1;
                    retour.Add(new ClassementFinal(id_competition, classement[i], position, annee, phase));
                }
            }
            return retour;
        }

        /// <summary>
        /// Rechercher l'id de l'équipe en fonction du classement final
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static int RechercherEquipeAPartirDuClassementFinal(int id_competition, int positionClassement, short annee)
        {
            // Position narrowed to byte before looking up the team in the persisted final rows.
            return Classements_DAO.RechercherEquipeParPositionFinal(id_competition, (byte)positionClassement, annee);
        }
        #endregion

        #region Méthodes génériques pour les classements

        /// <summary>
        /// Générique qui lance le classement d'après la phase en cours
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <param name="type_classement"></param>
        /// <param name="id_vic"></param>
        /// <param name="id_def"></param>
        public static void MettreAJourLesVictoiresDefaitesApresUnMatch(LibMETIER.Competitions.Competition competition, CalendrierMatch cm, int id_vic, int id_def, PhaseCompetition phase_objet)
        {
            try
            {
                // The season key applies to the winner and loser updates alike.
                short annee = Calculs.GetAnneeDebut();
                //on récupère le type de classement pour le jouer...
                switch (phase_objet.TypeClassement)
                {
                    // Dispatch on the phase's ranking type. The winner's row is updated first,
                    // then the loser's, both for cm.IdPhase (the match's phase) rather than
                    // phase_objet.Id. A type outside the three cases updates nothing.
                    case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                        UpdateClassementVictoirePoules(id_vic, competition, cm.IdPhase, annee);
                        UpdateClassementDefaitePoules(id_def, competition, cm.IdPhase, annee);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                        // The classic updates take (year, phase), while the group and conference
                        // updates take (phase, year).
                        UpdateClassementVictoireClassique(id_vic, competition, annee, cm.IdPhase);
                        UpdateClassementDefaiteClassique(id_def, competition, annee, cm.IdPhase);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES:
                        UpdateClassementVictoireConferences(id_vic, competition, cm.IdPhase, annee);
                        UpdateClassementDefaiteConferences(id_def, competition, cm.IdPhase, annee);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region Méthodes Utilitaires

        /// <summary>
        /// Retoruner la position de l'équipe dans le classement de la phase donnée du championnat ou coupe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static short RechercherLeClassementDeLEquipe(int id_equipe, int id_competition, short annee, int id_phase)
        {
            // A default of 1 is returned when id_competition is 0 or negative, when no phase
            // matches id_phase, or when an exception is logged.
            short classement = 1;
            try
            {
                if (id_competition > 0)
                {
                    // The phase object is resolved from the competition's rules so that
                    // RechercherClassementEquipe can pick the lookup for its ranking type.
                    LibMETIER.Competitions.Phases.PhaseCompetition pc = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true);
                    if (pc != null)
                    {
                        classement = RechercherClassementEquipe(pc, id_equipe, annee);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return classement;
        }

        /// <summary>
        /// Rechercher le classement d'une équipe pour une phase donnée
        /// </summary>
        /// <param name="phase"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public static short RechercherClassementEquipe(LibMETIER.Competitions.Phases.PhaseCompetition phase, int id_equipe, short annee)
        {
            // A default of 0 is returned for an unknown ranking type or after a logged exception,
            // unlike the overload above, which starts at 1.
            short classement = 0;
            try
            {
                switch (phase.TypeClassement)
                {
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                        // The classic DAO call takes (competition, team), while the conference and
                        // group calls below take (team, competition).
                        classement = Classements_DAO.RechercherPositionClassique(phase.IdCompetition, id_equipe, annee, phase.Id);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES:
                        classement = Classements_DAO.RechercherPositionConference(id_equipe, phase.IdCompetition, annee, phase.Id);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                        classement = Classements_DAO.RechercherPositionPoule(id_equipe, phase.IdCompetition, annee, phase.Id);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return classement;
        }

        /// <summary>
        /// Rechercher tous les classements de la phase donnée
        /// </summary>
        /// <param name="phase"></param>
        /// <param name="annee"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<Classement> RechercherTousLesClassementsDeLaPhase(PhaseCompetition phase, bool gerer_les_egalites = false)
        {
            // Rows are always read for the current season start year; no year parameter is taken.
            List<Classement> classements = new List<Classement>();
            short annee = Calculs.GetAnneeDebut();

            // Each layout is loaded with its own query and cast to the common Classement base. An
            // unknown type leaves the list empty.
            switch (phase.TypeClassement)
            {
                case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                    classements = RechercherLesClassementsClassiques(phase.IdCompetition, annee, phase.Id).Cast<Classement>().ToList();
                    break;
                case Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES:
                    classements = RechercherTousLesClassementsDeLaPhaseConference(phase, annee).Cast<Classement>().ToList();
                    break;
                case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                    classements = RechercherTousLesClassementsDeLaPhasePoules(phase, annee).Cast<Classement>().ToList();
                    break;
            }
            // Tie resolution is opt-in. Without it, rows come back in the DAO's order.
            if (gerer_les_egalites)
            {
                classements = TrierLEgalite(classements, phase);
            }
            return classements;
        }

        /// <summary>
        /// Rechercher le classement de la compétition depuis la compétition et la phase
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static List<Classement> RechercherLeClassementDeLaCompetition(int id_competition, int id_phase)
        {
            List<Classement> classements = new List<Classement>();
            // id_phase is compared with the end-of-competition phase constant. That value selects
            // the final ranking, and any other value is treated as a real phase id.
            switch (id_phase)
            {
                // Stored final rows are used once progress is AVANCEMENT_FIN_COMPETITION. Before
                // that, the provisional order is rebuilt from the phases on every call.
                case Championnats_Variables.C_ORDRE_PHASE_FIN_COMPETITION:
                    {
                        //Au cas où le classement est final, on attribue les points des classements finaux
                        if (LibSVC.Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition) == LibMEMOIRE.Championnats.Championnats_Variables.AVANCEMENT_FIN_COMPETITION)
                            classements = RechercherClassementFinalDepuisCompetition(id_competition, Calculs.GetAnneeDebut()).Cast<Classement>().ToList();
                        //Sinon c'est provisoire
                        else
                            classements = RechercherClassementFinalProvisoireDepuisCompetition(id_competition, Calculs.GetAnneeDebut()).Cast<Classement>().ToList();
                    }
                    break;
                // Any other value is looked up as a phase of the competition, and its rows are
                // returned tie-resolved.
                default:
                    //Au cas où le classement est provisoire, on attribue les points par rapport au classement de la phase en cours
                    classements = RechercherTousLesClassementsDeLaPhase(Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true), true);
                    break;
            }
            return classements;
        }

        /// <summary>
        /// Recherche l'équipe depuis le classement de la phase, le classement et l'année
        /// </summary>
        /// <param name="phase"></param>
        /// <param name="position"></param>
        /// <param name="type_position"></param>
        /// <param name="annee"></param>
        /// <param name="id_conference"></param>
        /// <param name="groupe"></param>
        /// <returns></returns>
        public static int RechercherEquipeIdClassementDepuisPosition(PhaseCompetition phase, short position, byte type_position, short annee, int id_conference, int groupe)
        {
            // 0 is returned when no team is found: a position beyond the list, a phase that is
            // neither PhaseClassement nor PhaseElimination, or a logged exception.
            int id_equipe = 0;
            try
            {
                if (phase is PhaseClassement)
                {
                    // type_position picks the lookup. Case 6 ranks the whole phase with tie
                    // resolution and takes the 1-based position. Case 7 does the same after
                    // keeping only teams whose championship id equals id_conference. Any other
                    // value uses the layout-specific DAO lookup.
                    switch (type_position)
                    {
                        //classement final
                        case 6:
                            {
                                List<Classement> classements = RechercherTousLesClassementsDeLaPhase(phase, true);
                                if (position <= classements.Count)
                                    id_equipe = classements[position - 1].IdEquipe;
                            }
                            break;
                        //classement poule global
                        case 7:
                            {
                                // Each row triggers a team lookup through EquipesClubs_SVC to read
                                // ChampionnatId. In this case id_conference is compared with a
                                // championship id.
                                List<Classement> classements = RechercherTousLesClassementsDeLaPhase(phase, true).Where(u => EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).ChampionnatId == id_conference).ToList();
                                if (position <= classements.Count)
                                    id_equipe = classements[position - 1].IdEquipe;
                            }
                            break;
                        default:
                            switch (phase.TypeClassement)
                            {
                                case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                                    // The classic lookup ignores id_conference and groupe. The
                                    // conference and group lookups below add one of them as a
                                    // filter.
                                    id_equipe = Classements_DAO.RechercherEquipeParPositionClassique(phase.IdCompetition, position, annee, phase.Id);
                                    break;
                                case Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES:
                                    id_equipe = Classements_DAO.RechercherEquipeParPositionConference(phase.IdCompetition, position, annee, phase.Id, id_conference);
                                    break;
                                case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                                    {
                                        id_equipe = Classements_DAO.RechercherEquipeParPositionPoule(phase.IdCompetition, position, (byte)groupe, annee, phase.Id);
                                    }
                                    break;
                            }
                            break;
                    }
                }
                else if (phase is LibMETIER.Competitions.Phases.PhaseElimination)
                {
                    // For an elimination phase, an entry whose Position equals the requested
                    // position is preferred. When none matches, the entry at index position - 1 is
                    // used if the list is long enough.
                    List<Classement> classements = ((PhaseElimination)phase).RechercherLeClassementDeLaPhase(id_conference, groupe);
                    Classement cl = classements.Where(u => u.Position == position).FirstOrDefault();
                    if (cl != null)
                        id_equipe = cl.IdEquipe;
                    else if (classements.Count >= position)
                        id_equipe = classements[position - 1].IdEquipe;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return id_equipe;
        }
        #endregion

        #region Motyages (à comprendre)
        /// <summary>
        /// Rechercher le classement depuis l'equipe l'annee et la compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Classement RechercherLeClassementDeLEquipe(int id_competition, short annee, int id_equipe)
        {
            // Null is returned when id_competition is 0 or negative, or after a logged exception.
            Classement cl = null;
            try
            {
                if (id_competition > 0)
                {
                    LibMETIER.Competitions.Competition championnat = Competitions_SVC.RechercherCompetitionParId(id_competition);
                    byte avancement_competition = Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition);
                    // The phase is the one whose index equals the competition's current progress
                    // value, so the result follows the phase being played now.
                    PhaseCompetition pc = championnat.Regles.RechercherPhaseDepuisIndex(avancement_competition);

                    cl = RechercherLeClassementDeLEquipe(pc, annee, id_equipe);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return cl;
        }

        /// <summary>
        /// Rechercher le classement d'une équipe pour une phase donnée
        /// </summary>
        /// <param name="phase_objet"></param>
        /// <param name="annee"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Classement RechercherLeClassementDeLEquipe(PhaseCompetition phase_objet, short annee, int id_equipe)
        {
            // Dispatch to the three typed lookups. The result is the typed row seen through the
            // Classement base, or null for an unknown type.
            Classement cl = null;
            try
            {
                switch (phase_objet.TypeClassement)
                {
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                        cl = Classements_SVC.RechercherClassementClassique(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES:
                        cl = Classements_SVC.RechercherClassementConference(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;
                    case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                        cl = Classements_SVC.RechercherClassementPoule(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return cl;
        }

        /// <summary>
        /// Recherche le nombre de victoires de l'équipe dans la competition
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        /// <param name="annee_debut"></param>
        /// <returns></returns>
        public static int RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            // Delegates to Calendrier_DAO rather than Classements_DAO, for the given season start
            // year.
            return Calendrier_DAO.RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(id_equipe, id_competition, annee_debut);
        }

        /// <summary>
        /// Recherche le nombre de défaites de l'équipe dans la competition
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        /// <param name="annee_debut"></param>
        /// <returns></returns>
        public static int RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            // Delegates to Calendrier_DAO, mirroring the victory count above.
            return Calendrier_DAO.RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(id_equipe, id_competition, annee_debut);
        }
        #endregion

        #region Generaux

        /// <summary>
        /// Méthode pour faire le classement provisoire ou final
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="avancement"></param>
        public static void DoClassement(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                // The current phase is the one indexed by the competition's progress value. When
                // none is found, nothing is recomputed.
                PhaseCompetition phase_en_cours = competition.Regles.RechercherPhaseDepuisIndex(Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id));

                //S'il y a phase, et que la compétition est encore en cours
                if (phase_en_cours != null && phase_en_cours.TypeClassement != Championnats_Variables.C_ORDRE_PHASE_FIN_COMPETITION)
                {
                    byte type_classement = phase_en_cours.TypeClassement;
                    // ID_NCAA and ID_NBA are special-cased by id before the generic switch. NCAA
                    // gets the conference-results pass. NBA gets the division pass followed by the
                    // conference pass, whose snapshot reads the division positions.
                    if (competition.Id == Competitions_CONSTANTES.ID_NCAA)
                    {
                        FaireLeClassementDesConferencesNCAA(competition.Id, phase_en_cours.Id);
                    }
                    else if (competition.Id == Competitions_CONSTANTES.ID_NBA)
                    {
                        FaireLeClassementDesDivisions(competition.Id, phase_en_cours.Id);
                        FaireLeClassementDesConferences(competition.Id, phase_en_cours.Id);
                    }
                    else
                    {
                        // Other competitions are ranked by type. Only the classic and group types
                        // are handled here, and both casts expect the current phase to be a
                        // PhaseClassement.
                        switch (type_classement)
                        {
                            case Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE:
                                FaireLeClassementClassique((PhaseClassement)phase_en_cours);
                                break;
                            case Championnats_Variables.C_TYPE_CLASSEMENT_POULES:
                                DoClassementPoules((PhaseClassement)phase_en_cours);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode pour mettre tous les classements à jour après une journée
        /// </summary>
        /// <param name="debut"></param>
        public static void MettreAJourTousLesClassements(int debut)
        {
            try
            {
                //s'il n'y a pas de clasement au mois de juillet de toute facon
                if (Partie_Memoire.DateActuelle.Month != 7)
                {
                    // All recomputes below share one SQLite transaction, committed once at the
                    // end. If an exception is caught, the commit is not reached.
                    SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                    //On fait le classement des compétitions clubs
                    List<LibMETIER.Competitions.Clubs.CompetitionClub> championnats = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true);
                    for (int i = 0; i < championnats.Count; i++)
                    {
                        // A club competition is recomputed when Competitions_Memoire flags it, or
                        // when debut is 1, which forces every club competition and cup to be
                        // ranked.
                        if (Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(championnats[i].Id) || debut == 1)
                        {
                            DoClassement(championnats[i]);

                            //on génère les récompenses des saisons régulières en fin de journée (barème de points propre à la compétition.
                            if (debut != 1)
                            {
                                // Matchday rewards are skipped on the debut pass.
                                Recompenses_SVC.GenererRecompensesJourneesPourLaCompetition(championnats[i].Id);
                            }

                            // The display flag Classement_a_change is set only when the recomputed
                            // competition is the player's league, Partie_Memoire.LigueJoueur.
                            if (championnats[i].Id == LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur)
                            {
                                IHM_Memoire.Classement_a_change = 1;
                            }

                            // Reported to Competitions_Memoire after each ranking, as the
                            // FaireLeClassement methods also do.
                            Competitions_Memoire.LeClassementAEteFait(championnats[i].Id);
                        }
                    }

                    //On fait le classement des compétitions nationales
                    List<CompetitionInternationale> coupes = CompetitionsNationales_SVC.RechercherToutesLesCompetitions();
                    // Cups come from CompetitionsNationales_SVC and go through the same
                    // DoClassement call, without matchday rewards or the player-league check.
                    for (int i = 0; i < coupes.Count; i++)
                    {
                        if (Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(coupes[i].Id) || debut == 1)
                        {
                            DoClassement(coupes[i]);
                            Competitions_Memoire.LeClassementAEteFait(coupes[i].Id);
                        }
                    }

                    //Au final on commit tout le classement d'un coup
                    Connexion_Bdd.CommiterTransaction(transaction);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion
    }
}

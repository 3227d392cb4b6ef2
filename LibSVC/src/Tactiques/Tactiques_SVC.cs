/*
 * Builds, checks and stores match line-ups for teams, keeps each team's tactic records in step
 * with its roster, moves surplus players to associated teams and refreshes per-player shot flags.
 * CreerComposition drives the main path. It loads the team and competition and hands the roster to
 * CreerCompositionAPartirDesJoueurs, through the club or national wrapper, which sorts players
 * into starters (postes 1–5), bench (6) and unused (7). CreerLesRoles, CalculerMoyenneComposition
 * and CreerLesTempsDeJeu then set roles and playing time, and the result can be persisted. Playing
 * time is kept in milliseconds, 60000 per minute. Shared state comes from Partie_Memoire (managed
 * team ids, current date, shared random generator) and from the Connexion_Bdd SQLite connection.
 * Most methods catch exceptions, log them through Monitoring and return what they had built so far
 * or a default.
 */
using LibBDD;
using LibDAO.Tactiques;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Tactiques;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using LibCONSTANTES.Competitions;

namespace LibSVC.Tactiques
{
    /// <summary>
    /// Stateless service class: every member is static, and results pass between methods only
    /// through arguments, the database and Partie_Memoire.
    /// </summary>
    public class Tactiques_SVC
    {
        /// <summary>
        /// Prefix written before the method name in every Monitoring.Exception call of this class,
        /// so log entries can be traced back here.
        /// </summary>
        static string nomClasse = "tactique_service";

        /// <summary>
        /// Returns the team's stored tactics, aligned with its current roster. When none exist and
        /// create_if_null is true, it builds one TactiqueJoueur per roster player and saves them
        /// all. When tactics exist, it adds and saves an entry for each roster player who lacks
        /// one, then saves the whole set. When none exist and create_if_null is false, it returns
        /// null. On an exception the partly updated object is returned as it stood.
        /// </summary>
        public static TactiqueEquipe RechercherLesTactiquesDeLEquipe(int id_equipe,bool create_if_null)
        {
            // The DAO read sits outside the try block, so a failure here reaches the caller
            // instead of being logged.
            TactiqueEquipe tac = Tactiques_DAO.RechercherLesTactiquesDeLEquipe(id_equipe);
            try
            {
                // If the team lookup yields null, reading equi.IdEquipe throws; the catch logs it
                // and the method returns the tactics read above unchanged.
                Equipe equi = Equipes_SVC.RechercherEquipeParId(id_equipe);
                List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(equi.IdEquipe);
                // For clubs, youth and reserve players are merged into the roster, so they also
                // get individual tactics.
                if (equi is EquipeClub)
                    EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(_joueurs, (EquipeClub)equi);
                if (tac==null && create_if_null)
                {
                    tac = new TactiqueEquipe(id_equipe);
                    for (int _ji = 0; _ji < _joueurs.Count; _ji++)
                        tac.IndividualTactics.Add(new TactiqueJoueur(_joueurs[_ji].EtatCivil.IdJoueur, id_equipe));
                    Tactiques_DAO.PersisterLesTactiques(tac, false);
                }
                else if (tac!=null)
                {
                    for (int _joui = 0; _joui < _joueurs.Count; _joui++)
                    {
                        // Matching is by player id only, so calling this method repeatedly never
                        // adds a second entry for the same player.
                        if (tac.IndividualTactics.Where(u => u.IdJoueur == _joueurs[_joui].EtatCivil.IdJoueur).Count() == 0)
                        {
                            TactiqueJoueur newTac = new TactiqueJoueur(_joueurs[_joui].EtatCivil.IdJoueur, id_equipe);
                            // Each new individual tactic is saved on its own before the collective
                            // save below, which also passes false for persist_only_collective.
                            Tactiques_DAO.PersisterTactique(newTac);
                            tac.IndividualTactics.Add(newTac);
                        }
                    }
                    Tactiques_DAO.PersisterLesTactiques(tac, false);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesTactiquesDeLEquipe"));
            }
            return tac;
        }

        /// <summary>
        /// Thin pass-through to the DAO. persist_only_collective defaults to false, the value the
        /// tactic lookup above also passes.
        /// </summary>
        public static void PersisterTactiques(TactiqueEquipe tactiqueEquipe, bool persist_only_collective = false)
        {
            Tactiques_DAO.PersisterLesTactiques(tactiqueEquipe, persist_only_collective);
        }

        public static void PersisterTactique(TactiqueJoueur tactique)
        {
            Tactiques_DAO.PersisterTactique(tactique);
        }

        /// <summary>
        /// The parameter order here differs from the CompositionEquipe constructor, which takes
        /// team, player, time, formation, poste, role. formation and poste are cast to byte, so in
        /// the default unchecked context values above 255 keep only their low byte.
        /// </summary>
        public static void PersisterComposition(Int32 id_joueur,int poste, int id_equipe, int formation, byte temps_jeu, byte role)
        {
            Tactiques_DAO.PersisterComposition(new CompositionEquipe(id_equipe, id_joueur, temps_jeu, (byte)formation, (byte)poste, role));
        }

        /// <summary>
        /// Saves a whole list in one DAO call. CreerComposition uses it after roles and minutes
        /// have been filled in.
        /// </summary>
        public static void PersisterLesCompositions(List<CompositionEquipe> composition)
        {
            Tactiques_DAO.PersisterCompositions(composition);
        }

        public static void PersisterComposition(CompositionEquipe composition)
        {
            Tactiques_DAO.PersisterComposition(composition);
        }

        /// <summary>
        /// Deletes the stored line-up of one team. CreerCompositionAPartirDesJoueurs calls it first
        /// when asked to persist, so a rebuilt line-up replaces the old one instead of adding to
        /// it.
        /// </summary>
        public static void SupprimerLaCompositionDUneEquipe(int id_equipe)
        {
            Tactiques_DAO.SupprimerLaCompositionDUneEquipe(id_equipe);
        }

        /// <summary>
        /// id_equipe defaults to 0. MettreUnJoueurADispositionDUneEquipe passes the team the player
        /// is currently placed with.
        /// </summary>
        public static void SupprimerLaCompositionPourUnJoueur(int idj, int id_equipe = 0)
        {
            Tactiques_DAO.SupprimerLaCompositionPourUnJoueur(idj,id_equipe);
        }

        /// <summary>
        /// Returns the DAO's stored line-up entries for the team id _idt.
        /// </summary>
        public static List<CompositionEquipe> RechercherLesCompositionsDeLEquipe(int _idt)
        {
            return Tactiques_DAO.RechercherLesJoueursDeLaComposition(_idt);
        }

        #region "Créer Composition"
        /// <summary>
        /// Builds a full line-up for id_equipe for the given match. Players are picked from the
        /// roster, roles and minutes are set when more than four entries exist, and the line-up is
        /// optionally saved. For a computer-run club in a club competition, unused players are then
        /// sent to associated teams and players who play are recalled. The result is empty if the
        /// team is neither a club nor a national team, or if an exception happens early.
        /// </summary>
        public static List<CompositionEquipe> CreerComposition(int id_equipe, CalendrierMatch game, bool persister, bool only_minutes = false)
        {
            List<CompositionEquipe> _composition = new List<CompositionEquipe>();
            try
            {

                // Item1 is the connection handed down to the formation write; Item2 says whether
                // the connection must be reset when this method ends.
                DatabaseInfos _dbinfos = Connexion_Bdd.getCurrentSQLiteConnection();

                Equipe equi = Equipes_SVC.RechercherEquipeParId(id_equipe);
                // The competition is looked up from the match's competition id and type, with 0 as
                // the third argument and the team's sex.
                Competition comp = Competitions_SVC.RechercherCompetitionDepuisLesParametres(game.IdCompetition, game.Type_competition, 0, equi.Sexe);
                // Friendly matches take the quarter length and quarter count from the club's own
                // league, so the minutes computed below fit that league's game length. For
                // example, a league of 4 quarters of 10 minutes gives a 40-minute friendly.
                if (comp is CompetitionAmicale)
                {
                    if (equi is EquipeClub && ((EquipeClub)equi).ChampionnatId > 0)
                    {
                        Competition comp_ref = CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)equi).ChampionnatId);
                        if (comp_ref != null)
                        {
                            comp.Regles.QuartTempsDuree = comp_ref.Regles.QuartTempsDuree;
                            comp.Regles.NbQuartTemps = comp_ref.Regles.NbQuartTemps;
                        }
                    }
                }
                if (equi != null && equi is EquipeClub)
                    _composition = CreerCompositionClub((EquipeClub)equi,_dbinfos.Item1, comp, game, persister);
                else if (equi != null && equi is EquipeNationale)
                    _composition = CreerCompositionNationale((EquipeNationale)equi, _dbinfos.Item1, comp, game, persister);
                // Roles and minutes need more than four entries. The count includes bench and
                // unused entries, so a roster of five or more players always qualifies.
                if (_composition.Count > 4) {
                    CreerLesRoles(_composition);
                    // moyennes[0] is the mean player rating and moyennes[1] the mean absolute
                    // deviation; CreerLesTempsDeJeu uses both to share out minutes.
                    double[] moyennes = CalculerMoyenneComposition(_composition);
                    // forcer_temps_de_jeu is true here, so every non-unused player's minutes are
                    // recomputed from ratings and any earlier TempsJeu is ignored.
                    CreerLesTempsDeJeu(_composition, comp, moyennes[0], moyennes[1],true, only_minutes);
                    if (persister) {
                        PersisterLesCompositions(_composition);
                    }
                }

                // The moves below run only for club competitions, and only when the team is
                // neither the human-managed club nor the managed national team.
                if (comp is CompetitionClub && id_equipe != Partie_Memoire.Equipe_id && !(id_equipe==Partie_Memoire.EquipeNationaleId))
                {
                    // Unused entries (poste 7) who belong to this team, strongest
                    // EtatCivil.Moyenne first. Players borrowed from another team are left out by
                    // the IdEquipe test.
                    List<Joueur> _joueursPasAssezForts = _composition.Where(u => u.Poste == 7 && u.JoueurObjetMatch.ObjetJoueur.EtatCivil.IdEquipe == id_equipe).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.EtatCivil.Moyenne).Select(u => u.JoueurObjetMatch.ObjetJoueur).ToList();
                    EquipeClub equipe_res_1 = null;

                    // The first R1-type association is the fallback destination for players no
                    // age-limited team will take.
                    EquipeAssociee equipe_associee = equi.EquipesAssociees.Where(u => u.TypeAssociation == (byte)EquipeAssociee.TypeEquipeAssociee.R1).FirstOrDefault();
                    if (equipe_associee != null)
                        equipe_res_1 = EquipesClubs_SVC.RechercherEquipeParId(equipe_associee.IdEquipe);

                    // The index starts at 1, so the best unused player stays with the team and
                    // every other unused player is offered a move.
                    for (int _i2 = 1; _i2 < _joueursPasAssezForts.Count; _i2++)
                    {
                        // Picks the age-limited associated team with the smallest AgeMax still
                        // above the player's age. A 19-year-old facing teams with AgeMax 18, 21
                        // and 23 goes to the 21 team.
                        EquipeAssociee equipe_associee_re = equi.EquipesAssociees.Where(u => u.TypeAssociation == (byte)EquipeAssociee.TypeEquipeAssociee.AGE && u.AgeMax > _joueursPasAssezForts[_i2].EtatCivil.Age).OrderBy(u => u.AgeMax).FirstOrDefault();
                        if (equipe_associee_re != null)
                        {
                            MettreUnJoueurADispositionDUneEquipe(_joueursPasAssezForts[_i2], equipe_associee_re.IdEquipe);
                        }
                        else if (equipe_res_1 != null)
                        {
                            MettreUnJoueurADispositionDUneEquipe(_joueursPasAssezForts[_i2], equipe_res_1.IdEquipe);
                        }
                    }

					// Own players in the line-up with playing time who are currently placed with
					// another team (IdEquipeDisposition > 0) are recalled by placing them with
					// team 0.
					List<Joueur> _joueursTropForts = _composition.Where(u => u.Poste != 7 && u.JoueurObjetMatch.ObjetJoueur.EtatCivil.IdEquipe == id_equipe && u.TempsJeu>0 && u.JoueurObjetMatch.ObjetJoueur.EtatCivil.IdEquipeDisposition > 0).Select(u => u.JoueurObjetMatch.ObjetJoueur).ToList();
					for (int _i2 = 0; _i2 < _joueursTropForts.Count; _i2++)
					{
						MettreUnJoueurADispositionDUneEquipe(_joueursTropForts[_i2], 0);
					}
				}
				// The reset is inside the try block, so it runs only when every step above
				// finished without an exception.
				if(_dbinfos.Item2)
					Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerComposition"));
            }
            return _composition;
        }

        /// <summary>
        /// Returns two values: the mean of the players' Moyenne and the mean absolute deviation
        /// from it. For ratings 60, 70 and 80 the mean is 70, the deviations are 10, 0 and 10, and
        /// the result is [70, 6.67]. An empty list divides a double by zero and yields NaN without
        /// throwing.
        /// </summary>
        public static double[] CalculerMoyenneComposition(List<CompositionEquipe> _composition)
        {
            double[] res = new double[2];//0= moyenne 1=ecart moyen
            try
            {
                int _k = 0;
                double moyenne_equipe = 0;
                while (_k < _composition.Count)
                {
                    moyenne_equipe += _composition[_k].JoueurObjetMatch.ObjetJoueur.Moyenne;
                    _k++;
                }
                moyenne_equipe = moyenne_equipe / _composition.Count;
                _k = 0;
                double ecart_moyen = 0;
                while (_k < _composition.Count)
                {
                    double ecart = Math.Abs(_composition[_k].JoueurObjetMatch.ObjetJoueur.Moyenne - moyenne_equipe);
                    ecart_moyen += ecart;
                    _k++;
                }
                ecart_moyen = ecart_moyen / _composition.Count;
                res[0] = moyenne_equipe;
                res[1] = ecart_moyen;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenneComposition"));
            }
            return res;
        }

        /// <summary>
        /// Club wrapper: loads the roster and, unless the opponent is one of the club's associated
        /// teams, adds youth and reserve players before the shared selection.
        /// </summary>
        private static List<CompositionEquipe> CreerCompositionClub(EquipeClub equipe,SQLiteConnection connev, Competition competition, CalendrierMatch game, bool persister)
        {
            try
            {
                List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);
                // The opponent is whichever side of the match is not this club.
                int id_equipe_autre = game.EquipeHome == equipe.IdEquipe ? game.EquipeAway : game.EquipeHome;
                if (equipe.EquipesAssociees.Where(u => u.IdEquipe == id_equipe_autre).Count() == 0)
                    EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(_joueurs, equipe);

                return CreerCompositionAPartirDesJoueurs(_joueurs, connev, equipe, competition, game, persister);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerCompositionClub"));
                return new List<CompositionEquipe>();
            }
        }

        /// <summary>
        /// National-team wrapper: selects only from the players returned for the team id, with no
        /// reserves added.
        /// </summary>
        private static List<CompositionEquipe> CreerCompositionNationale(EquipeNationale equipe, SQLiteConnection connev, Competition competition, CalendrierMatch game, bool persister)
        {
            try
            {
                List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);
                return CreerCompositionAPartirDesJoueurs(_joueurs, connev, equipe, competition, game, persister);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerCompositionNationale"));
                return new List<CompositionEquipe>();
            }
        }

        /// <summary>
        /// Core selection. It optionally deletes the saved line-up, picks a formation from how many
        /// interior-capable players are available, then fills the five starting slots in two passes
        /// and the bench in a third. Quotas are enforced in all three passes, and every leftover
        /// player becomes an unused entry. The formation is saved to DYN_formation. Each roster
        /// player appears exactly once in the result.
        /// </summary>
        private static List<CompositionEquipe> CreerCompositionAPartirDesJoueurs(List<Joueur> _joueurs, SQLiteConnection connev, Equipe equipe, Competition competition, CalendrierMatch game, bool persister)
        {
            List<CompositionEquipe> _composition = new List<CompositionEquipe>();
            try
            {
                if (persister)
                {
                    SupprimerLaCompositionDUneEquipe(equipe.IdEquipe);
                }
                Int32 max_joueurs_compo = 12;
                if (competition != null) max_joueurs_compo = competition.Regles.NombreDeJoueursAutorises;

                // Orders players by Blesse ascending, then by aptitude average from best down, so
                // the counting loop below meets the higher-ordered players first.
                _joueurs = _joueurs.OrderBy(u => u.Blesse).ThenByDescending(u => u.Aptitudes.Moyenne).ToList();

                List<int> _joueursDansLaCompo = new List<int>();

                // _j starts at 1 and rises only for available players, so at most
                // NombreDeJoueursAutorises players feed the position counts.
                int _j = 1;
                double nb_meneur = 0;
                double nb_arriere = 0;
                double nb_ailier = 0;
                double nb_interieur = 0;
                double nb_pivot = 0;

                foreach (Joueur mj in _joueurs)
                {
                    int id_joueur_en_cours = mj.EtatCivil.IdJoueur;
                    if (_j <= competition.Regles.NombreDeJoueursAutorises && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(mj, equipe, true))
                    {
                        // Each position is scored on a sliding scale: aptitude 100 counts as one
                        // player, 80–99 as half, 60–79 as a fifth, anything lower as nothing. A
                        // player with interior 85 and pivot 100 adds 0.5 to nb_interieur and 1 to
                        // nb_pivot.
                        if (mj.Aptitudes.Aptitude_meneur == 100) nb_meneur += 1;
                        else if (mj.Aptitudes.Aptitude_meneur >= 80) nb_meneur += 0.5;
                        else if (mj.Aptitudes.Aptitude_meneur >= 60) nb_meneur += 0.2;
                        if (mj.Aptitudes.Aptitude_arriere == 100) nb_arriere += 1;
                        else if (mj.Aptitudes.Aptitude_arriere >= 80) nb_arriere += 0.5;
                        else if (mj.Aptitudes.Aptitude_arriere >= 60) nb_arriere += 0.2;
                        if (mj.Aptitudes.Aptitude_ailier == 100) nb_ailier += 1;
                        else if (mj.Aptitudes.Aptitude_ailier >= 80) nb_ailier += 0.5;
                        else if (mj.Aptitudes.Aptitude_ailier >= 60) nb_ailier += 0.2;
                        if (mj.Aptitudes.Aptitude_interieur == 100) nb_interieur += 1;
                        else if (mj.Aptitudes.Aptitude_interieur >= 80) nb_interieur += 0.5;
                        else if (mj.Aptitudes.Aptitude_interieur >= 60) nb_interieur += 0.2;
                        if (mj.Aptitudes.Aptitude_pivot == 100) nb_pivot += 1;
                        else if (mj.Aptitudes.Aptitude_pivot >= 80) nb_pivot += 0.5;
                        else if (mj.Aptitudes.Aptitude_pivot >= 60) nb_pivot += 0.2;
                        _j++;
                    }
                }
                // Formation 0 needs at least three interior equivalents. Three players at 80 give
                // 1.5, so formation 1 is chosen; only nb_interieur affects the choice.
                Int32 formation = 0;

                // position intérieur min 3
                if (nb_interieur < 3)
                {
                    formation = 1;
                }
                else
                {
                    formation = 0;
                }

                // The nationality used for the foreign quota. It stays 0, and pays stays null, for
                // national teams, friendlies and competition id 0; the quota check then counts
                // only the special nationality case.
                Int32 nationalite = 0;
                Pays pays = null;
                if (competition.Id !=0 && competition.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    if (equipe is EquipeNationale) nationalite = 0;
                    else nationalite = competition.Regles.NationaliteJoueursNationaux > 0 ? competition.Regles.NationaliteJoueursNationaux : competition.ChampionnatPays;
                }
                if (nationalite > 0)
                {
                    pays = Pays_SVC.RechercherPaysParId(nationalite);
                }

                // Both caps come from the competition and apply to every pass below, through the
                // shared counters nb_etranger and nb_usa.
                Int32 nb_max_etrangers = 0;
                nb_max_etrangers = CompetitionsClubs_SVC.RechercherEtrangerMax(competition);

                Int32 nb_max_usa = 0;
                nb_max_usa = CompetitionsClubs_SVC.RechercherUSAMax(competition);
                // ATTRIBUTION DES POSTES
                // compte le nombre de fois que les postes sont attribués
                int[] nb_poste = new int[5];
                // Reused later as the bench counter.
                int _k = 0;
				int nb_usa = 0;
                int nb_etranger = 0;
                // Pass one: slot _i becomes poste _i+1 and takes the best available player with
                // aptitude exactly 100 at the wanted position.
                for (int _i = 0; _i < 5; _i++)
                {
                    int add = _i + 1;
					int poste_voulu = _i + 1;
                    // In formation 1 the fourth slot looks for players rated 100 at index 3 rather
                    // than 4, but the entry is still recorded with poste 4 through add.
                    if (_i == 3 && formation == 1)
                    {
                        poste_voulu = 3;
                    }
                    else
                    {
                        poste_voulu = _i + 1;
                    }
                    // Aptitudes.Poste is indexed from 1 to 5 here, matching the poste numbers.
                    List<Joueur> _joueurs_poste = _joueurs.Where(u => u.Aptitudes.Poste[poste_voulu] == 100).OrderByDescending(u => u.Aptitudes.Moyenne).ToList();
                    foreach (Joueur bdd in _joueurs_poste)
                    {
                        // nb_poste[_i] == 0 lets each slot take only its first acceptable
                        // candidate; later candidates are skipped.
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(bdd, equipe, true) && nb_poste[_i] == 0 && !_joueursDansLaCompo.Contains(bdd.EtatCivil.IdJoueur))
                        {
                            // The quota counters are written back from the result only when the
                            // player is accepted.
                            Tuple<int, int, bool> res = EstCeQueLesQuotasSontRespectes(bdd, nb_etranger, nb_usa, nb_max_usa, nb_max_etrangers,pays);
                            bool est_ok = res.Item3;
                            if (est_ok)
                            {
                                nb_etranger = res.Item1;
                                nb_usa = res.Item2;
                                // Starters get time 0 and role 0 for now. The fifth JoueurMatch
                                // argument is 1 here and 0 for bench and unused entries.
                                CompositionEquipe newComp = new CompositionEquipe(equipe.IdEquipe, bdd.EtatCivil.IdJoueur, 0, (byte)formation, (byte)add, 0);
                                newComp.JoueurObjetMatch = new LibMETIER.Matchs.JoueurMatch(bdd, equipe.IdEquipe, game.IdCompetition, game.IdPhase, 1, newComp);
                                _composition.Add(newComp);
                                nb_poste[_i]++;
                                _joueursDansLaCompo.Add(bdd.EtatCivil.IdJoueur);
                            }
                        }
                    }
                }
                // si non trouvé depuis les meilleurs joueurs de chaque poste (donc aptitude 100), on les choisit sur les meilleur moyennes
                for (int _i = 0; _i < 5; _i++)
                {
                    // Pass two fills any slot still empty, choosing by highest aptitude at the
                    // slot's own poste and then by EtatCivil.Moyenne. It does not use the
                    // formation substitution.
                    if (nb_poste[_i] == 0)
                    {
                        int poste = _i + 1;
                        List<Joueur> _joueurs_poste = _joueurs.OrderByDescending(u => u.Aptitudes.Poste[poste]).ThenByDescending(n => n.EtatCivil.Moyenne).ToList();
                        // The loop stops as soon as the slot is filled, or when the list runs out
                        // and the slot stays empty.
                        for (int _y = 0; _y < _joueurs_poste.Count && nb_poste[_i] == 0; _y++)
                        {
                            if (!_joueursDansLaCompo.Contains(_joueurs_poste[_y].EtatCivil.IdJoueur) && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(_joueurs_poste[_y], equipe, true))
                            {
                                Tuple<int, int, bool> res = EstCeQueLesQuotasSontRespectes(_joueurs_poste[_y], nb_etranger, nb_usa, nb_max_usa, nb_max_etrangers, pays);
                                bool est_ok = res.Item3;
                                if (est_ok)
                                {
                                    nb_etranger = res.Item1;
                                    nb_usa = res.Item2;
                                    CompositionEquipe newComp = new CompositionEquipe(equipe.IdEquipe, _joueurs_poste[_y].EtatCivil.IdJoueur, 0, (byte)formation, (byte)poste, 0);
                                    newComp.JoueurObjetMatch = new LibMETIER.Matchs.JoueurMatch(_joueurs_poste[_y], equipe.IdEquipe, game.IdCompetition, game.IdPhase, (byte)1, newComp);
                                    _composition.Add(newComp);
                                    nb_poste[_i]++;
                                    _joueursDansLaCompo.Add(_joueurs_poste[_y].EtatCivil.IdJoueur);
                                }
                            }
                        }
                    }
                }

                // Pass three takes up to NombreDeJoueursAutorises − 5 bench players (poste 6),
                // ordered by EtatCivil.Moyenne. With 12 allowed that is 7, counted whether or not
                // all five slots were filled.
                _k = 0;
                List<Joueur> _joueursParMoyenneGenerale = _joueurs.OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                foreach (Joueur mj1 in _joueursParMoyenneGenerale)
                {
                    if (_k < competition.Regles.NombreDeJoueursAutorises - 5
                        && !_joueursDansLaCompo.Contains(mj1.EtatCivil.IdJoueur)
                        && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(mj1, equipe, true))
                    {
                        Tuple<int, int, bool> res = EstCeQueLesQuotasSontRespectes(mj1, nb_etranger, nb_usa, nb_max_usa, nb_max_etrangers, pays);
                        bool est_ok = res.Item3;
                        if (est_ok)
                        {
                            nb_etranger = res.Item1;
                            nb_usa = res.Item2;
                            CompositionEquipe newComp = new CompositionEquipe(equipe.IdEquipe, mj1.EtatCivil.IdJoueur, 0, (byte)formation, (byte)6, 0);
                            newComp.JoueurObjetMatch = new LibMETIER.Matchs.JoueurMatch(mj1, equipe.IdEquipe, game.IdCompetition, game.IdPhase, (byte)0, newComp);
                            _composition.Add(newComp);
                            _joueursDansLaCompo.Add(mj1.EtatCivil.IdJoueur);
                            _k++;
                        }
                    }
                }

                // Everyone not yet placed becomes poste 7 without any quota or availability check,
                // including injured players and players rejected for quotas.
                List<Joueur> _autres = _joueurs.Where(u => !_joueursDansLaCompo.Contains(u.EtatCivil.IdJoueur)).ToList();
                for (int _j1 = 0; _j1 < _autres.Count; _j1++)
                {
                    CompositionEquipe newComp = new CompositionEquipe(equipe.IdEquipe, _autres[_j1].EtatCivil.IdJoueur, 0, (byte)formation, (byte)7, 0);
                    newComp.JoueurObjetMatch = new LibMETIER.Matchs.JoueurMatch(_autres[_j1], equipe.IdEquipe, game.IdCompetition, game.IdPhase, (byte)0, newComp);
                    _composition.Add(newComp);
                    _joueursDansLaCompo.Add(_autres[_j1].EtatCivil.IdJoueur);
                }

                //sauvegarder la formation
                using (SQLiteCommand myCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_formation WHERE id_equipe=@id_equipe", connev))
                {
                    myCommand.Parameters.AddWithValue("@id_equipe", equipe.IdEquipe);
                    if (Convert.ToInt32(myCommand.ExecuteScalar()) == 0)
                    {
                        myCommand.CommandText = "INSERT INTO DYN_formation (id_equipe, formation) VALUES(@id_equipe, @formation)";
                        myCommand.Parameters.AddWithValue("@formation", formation);
                        myCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        myCommand.CommandText = "UPDATE DYN_formation SET formation=@formation WHERE id_equipe=@id_equipe";
                        myCommand.Parameters.AddWithValue("@formation", formation);
                        myCommand.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerCompositionAPartirDesJoueurs"));
            }
            return _composition;
        }

        /// <summary>
        /// Checks whether adding joueur keeps the quotas and returns (new foreign count, new USA
        /// count, accepted). A player whose Nationalite is 2 with no second nationality counts in
        /// both counters; a player counts as foreign when paysAssocie is set and contains neither
        /// of their nationalities. Counters are compared before the increment, so with max 2 a
        /// third foreign player is refused. The increments are returned even on refusal, and
        /// callers decide whether to keep them.
        /// </summary>
        public static Tuple<int, int, bool> EstCeQueLesQuotasSontRespectes(Joueur joueur, int nb_etranger, int nb_usa, int max_usa, int max_etranger, Pays paysAssocie)
        {
            // Default result: the counts unchanged and accepted, which is also what comes back if
            // an exception is thrown.
            Tuple<int, int, bool> res = new Tuple<int, int, bool>(nb_etranger, nb_usa, true);

            try
            {
                bool est_ok = true;

                if (joueur.EtatCivil.Nationalite == 2 && joueur.EtatCivil.Nationalite_bis == 0)
                {
                    if (nb_usa >= max_usa || nb_etranger >= max_etranger)
                    {
                        est_ok = false;
                    }
                    nb_usa++;
                    nb_etranger++;
                }
                else if (paysAssocie != null && !paysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite) && (joueur.EtatCivil.Nationalite_bis == 0 || !paysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite_bis)))
                {
                    if (nb_etranger >= max_etranger)
                    {
                        est_ok = false;
                    }
                    nb_etranger++;
                }
                res = new Tuple<int, int, bool>(nb_etranger, nb_usa, est_ok);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLesQuotasSontRespectes"));
            }
            return res;
        }

        /// <summary>
        /// Recounts the quotas of an existing line-up from zero, skipping unused entries and
        /// reloading each player by id. Item3 of each step is ignored; the decision is the final
        /// comparison of the totals against the caps. With a cap of 2 foreign players and three in
        /// the line-up the count reaches 3 and the result is false. When cp.Id is not positive
        /// nothing is counted and the result is true.
        /// </summary>
        public static Boolean VerifierQuotasComposition(List<CompositionEquipe> _composition, CompetitionClub cp)
        {
            Tuple<int, int, bool> res = new Tuple<int, int, bool>(0, 0, true);
            Int32 max_nb_etrangers = cp.Regles.EtrangerMax;
            Int32 nb_max_usa = cp.Regles.UsaMax;
            try
            {
                Pays pays = null;
                if (cp.Id > 0)
                {
                    // A competition-specific nationality rule takes precedence over the league
                    // country, as in the selection code.
                    pays = cp.Regles.NationaliteJoueursNationaux > 0 ? Pays_SVC.RechercherPaysParId(cp.Regles.NationaliteJoueursNationaux) : Pays_SVC.RechercherPaysParId(cp.ChampionnatPays);
                    for (Int32 _ji = 0; _ji < _composition.Count; _ji++)
                    {
                        // cas du joueur en dispo
                        if (_composition[_ji].Poste == 7)
                        {
                            continue;
                        }
                        res = EstCeQueLesQuotasSontRespectes(Joueurs_SVC.RechercherJoueurParId(_composition[_ji].IdJoueur), res.Item1, res.Item2, nb_max_usa, max_nb_etrangers, pays);
                    }
                }
             

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierQuotasComposition"));
            }
            return res.Item1 <= max_nb_etrangers && res.Item2 <= nb_max_usa ? true : false;
        }

        /// <summary>
        /// Validates a line-up and returns (valid, messages), with messages joined by &lt;BR&gt;.
        /// It checks one player each at postes 1 to 5, the player count against the competition
        /// limit, optionally the minute total, injuries, national-team selection and, for club
        /// competitions, the quotas. Every failing check adds its message, so several problems are
        /// reported at once. The result is null if an exception is thrown.
        /// </summary>
        public static Tuple<bool, string> VerifierLaComposition(List<CompositionEquipe> _composition, Competition competition, byte sexe, bool verifierTempsDeJeu)
        {
            Tuple<bool, string> res = null;
            try
            {
                bool est_correct = true;
                String error_message = String.Empty;
                Int32 max_joueurs_compo = competition == null ? 12 : competition.Regles.NombreDeJoueursAutorises;

                // The sex suffix is appended to most resource keys to pick the matching wording;
                // the minutes message uses a key without it.
                String sexeString = LibSVC.Design.Design_SVC.RechercherStringSexe(sexe);

                if (_composition.Where(u => u.Poste == 1).Count() != 1
                    || _composition.Where(u => u.Poste == 2).Count() != 1
                    || _composition.Where(u => u.Poste == 3).Count() != 1
                    || _composition.Where(u => u.Poste == 4).Count() != 1
                    || _composition.Where(u => u.Poste == 5).Count() != 1)
                {
                    est_correct = false;
                    error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_MANQUE_JOUEUR_CINQ" + sexeString);
                }
                // Bench players count toward the limit; unused entries do not.
                if (_composition.Where(u=>u.Poste != 7).Count() > max_joueurs_compo)
                {
                    est_correct = false;
                    error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_TOO_MANY_PLAYERS" + sexeString);
                }

                // The target is five players on court for the whole match in milliseconds: 4
                // quarters of 10 minutes give 40 × 5 × 60000 = 12,000,000. The total includes
                // unused entries.
                if (verifierTempsDeJeu && CompterMinutesTempsDeJeu(_composition) != (competition.Regles.QuartTempsDuree * competition.Regles.NbQuartTemps) * 5 * 60000)
                {
                    est_correct = false;
                    error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_MINUTES_ALLOUEES");
                }

                for (Int32 _ji = 0; _ji < _composition.Count; _ji++)
                {
                    if (_composition[_ji].Poste == 7)
                    {
                        continue;
                    }
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_composition[_ji].IdJoueur);
                    // Any non-zero Blesse value fails the check.
                    if (joueur.Blesse != 0)
                    {
                        est_correct = false;

                        error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_JOUEUR_BLESSE" + sexeString).Replace("#j1", "<BOLD>" + joueur.EtatCivil.NomCourt + "</BOLD>");
                    }
                    // A player in a national selection is allowed only in the line-up of the
                    // national team they chose.
                    if (Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(joueur.EtatCivil.IdJoueur) && _composition[_ji].IdEquipe != joueur.EtatCivil.EquipeNationaleChoisie)
                    {
                        est_correct = false;
                        error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_JOUEUR_SELECTION" + sexeString).Replace("#j1", "<BOLD>" + joueur.EtatCivil.NomCourt + "</BOLD>");
                    }
                }
                if (competition is CompetitionClub)
                {
                    if ( !VerifierQuotasComposition(_composition, (CompetitionClub)competition))
                    {
                        est_correct = false;
                        // The readable quota summary of the league is appended in parentheses
                        // after the message.
                        error_message += (error_message.Length > 0 ? ("<BR>") : "") + Localisation.GetStringFromResources("COMPOSITION_QUOTAS" + sexeString) + " ( " + CompetitionsClubs_SVC.RechercherQuotasChampionnat((CompetitionClub)competition) + " )";
                    }
                }
                res = new Tuple<bool, string>(est_correct, error_message);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierLaComposition"));
            }
            return res;
        }

        /// <summary>
        /// Places a player with team id_equipe, where 0 clears the placement. It first removes the
        /// player from their current placement's line-up and list, sending message 5029 when that
        /// team is the managed one and the player actually leaves it. It then stores the new value
        /// on the player and through the DAO. For a real team it adds the player to that team's
        /// list and sends message 5028 when the new team is the managed one.
        /// </summary>
        public static void MettreUnJoueurADispositionDUneEquipe(Joueur joueur, int id_equipe)
        {
            try
            {
                if (joueur.EtatCivil.IdEquipeDisposition > 0)
                {
                    // Removes the line-up entry the player holds with the old team, so they are
                    // not fielded by two teams.
                    SupprimerLaCompositionPourUnJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipeDisposition);
                    Equipe anc_equipe = Equipes_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition);
                    if (anc_equipe != null) {
						anc_equipe.ListeJoueursADisposition.Remove(joueur.EtatCivil.IdJoueur);
                        if (anc_equipe.IdEquipe == Partie_Memoire.Equipe_id && id_equipe != anc_equipe.IdEquipe) {
                            String sexeString = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5029_0" + sexeString).Replace("#j1", joueur.EtatCivil.NomCourt), 5029, 0, joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipe);
						}
                    }
                }
                // The in-memory player is updated before the DAO call, so callers holding this
                // object see the new placement immediately.
                joueur.EtatCivil.IdEquipeDisposition = id_equipe;
                Tactiques_DAO.MettreUnJoueurADispositionDUneEquipe(joueur, id_equipe);
                if (id_equipe > 0)
                {
                    Joueurs_SVC.AjouterJoueurADispositionDansEquipe(joueur,id_equipe);
                    if (id_equipe == Partie_Memoire.Equipe_id)
                    {
                        String sexeString = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5028_0" + sexeString).Replace("#j1", joueur.EtatCivil.NomCourt), 5028, 0, joueur.EtatCivil.IdJoueur, id_equipe, joueur.EtatCivil.IdEquipe);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreUnJoueurADispositionDUneEquipe"));
            }
        }

        /// <summary>
        /// Rewrites the shot permission row of a computer-controlled player: each of the four flags
        /// is 1 when the matching attribute is 9 or more, otherwise 0. Attribute 3 points 10 and 2
        /// points 8 give Tpts 1 and Dpts 0. Players without a team or belonging to the managed team
        /// are left untouched.
        /// </summary>
        public static void Shoots_Autorises(SQLiteConnection connev, LibMETIER.Joueurs.Joueur mj)
        {
            if (mj != null && mj.EtatCivil.IdEquipe > 0 && mj.EtatCivil.IdEquipe != Partie_Memoire.Equipe_id)
            {
                try
                {
                    // Rows left over from other teams are removed first, so the count below sees
                    // only rows for the player's current team.
                    using (SQLiteCommand myCommand = new SQLiteCommand("DELETE FROM DYN_shoot WHERE id_joueur=@id_joueur AND id_equipe!=@id_equipe", connev))
                    {
                        myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                        myCommand.Parameters.AddWithValue("@id_equipe", mj.EtatCivil.IdEquipe);
                        myCommand.ExecuteNonQuery();
                    }
                    int Trois_points = 0;
                    int Deux_points = 0;
                    int tir_interieur = 0;
                    int Penetration = 0;
                    if (mj.Attributs.Attribut_3_points >= 9)
                    {
                        Trois_points = 1;
                    }
                    if (mj.Attributs.Attribut_2_points >= 9)
                    {
                        Deux_points = 1;
                    }
                    if (mj.Attributs.Attribut_penetration >= 9)
                    {
                        Penetration = 1;
                    }
                    if (mj.Attributs.Attribut_tir_interieur >= 9)
                    {
                        tir_interieur = 1;
                    }
                    int nb_lignes = 0;

                    using (SQLiteCommand myCommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_shoot WHERE id_joueur=@id_joueur AND id_equipe=@id_equipe", connev))
                    {
                        myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                        myCommand.Parameters.AddWithValue("@id_equipe", mj.EtatCivil.IdEquipe);
                        nb_lignes = Convert.ToInt32(myCommand.ExecuteScalar());
                    }

                    // Zero rows inserts, one row updates in place, and more than one is collapsed
                    // by deleting all the player's rows and inserting a single fresh one.
                    if (nb_lignes == 0)
                    {
                        using (SQLiteCommand myCommand = new SQLiteCommand("INSERT INTO DYN_shoot (id_joueur, id_equipe, Tpts, Dpts, Ins, Pen) VALUES(@id_joueur, @id_equipe, @Tpts, @Dpts, @Ins, @Pen)", connev))
                        {
                            myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                            myCommand.Parameters.AddWithValue("@id_equipe", mj.EtatCivil.IdEquipe);
                            myCommand.Parameters.AddWithValue("@Tpts", Trois_points);
                            myCommand.Parameters.AddWithValue("@Dpts", Deux_points);
                            myCommand.Parameters.AddWithValue("@Ins", tir_interieur);
                            myCommand.Parameters.AddWithValue("@Pen", Penetration);
                            myCommand.ExecuteNonQuery();
                        }
                    }
                    else if (nb_lignes == 1)
                    {
                        using (SQLiteCommand myCommand = new SQLiteCommand("UPDATE DYN_shoot SET Ins=@Ins, Pen=@Pen, Tpts=@Tpts, Dpts=@Dpts WHERE id_joueur=@id_joueur AND id_equipe=@id_equipe", connev))
                        {
                            myCommand.Parameters.AddWithValue("@Ins", tir_interieur);
                            myCommand.Parameters.AddWithValue("@Pen", Penetration);
                            myCommand.Parameters.AddWithValue("@Tpts", Trois_points);
                            myCommand.Parameters.AddWithValue("@Dpts", Deux_points);
                            myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                            myCommand.Parameters.AddWithValue("@id_equipe", mj.EtatCivil.IdEquipe);
                            myCommand.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        using (SQLiteCommand myCommand = new SQLiteCommand("DELETE FROM DYN_shoot WHERE id_joueur=@id_joueur", connev))
                        {
                            myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                            myCommand.ExecuteNonQuery();
                        }
                        using (SQLiteCommand myCommand = new SQLiteCommand("INSERT INTO DYN_shoot (id_joueur, id_equipe, Tpts, Dpts, Ins, Pen) VALUES(@id_joueur, @id_equipe, @Tpts, @Dpts, @Ins, @Pen)", connev))
                        {
                            myCommand.Parameters.AddWithValue("@id_joueur", mj.EtatCivil.IdJoueur);
                            myCommand.Parameters.AddWithValue("@id_equipe", mj.EtatCivil.IdEquipe);
                            myCommand.Parameters.AddWithValue("@Tpts", Trois_points);
                            myCommand.Parameters.AddWithValue("@Dpts", Deux_points);
                            myCommand.Parameters.AddWithValue("@Ins", tir_interieur);
                            myCommand.Parameters.AddWithValue("@Pen", Penetration);
                            myCommand.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Shoots_Autorises"));
                }
            }

        }

        /// <summary>
        /// Assigns roles by ratings: the two starters (poste below 6) with the best attack average
        /// become leaders, the best defender among the remaining starters becomes shooteur, and the
        /// bench player with the best defense gets role_faible. Entries not chosen keep their
        /// current Role. Exclusion is by IdJoueur, so one player never gets two of these roles.
        /// </summary>
        public static void CreerLesRoles(List<CompositionEquipe> _composition) {
            try
            {
                int role_leader1 = 0;
                int role_leader2 = 0;
                int role_basiste = 0;
                int role_shooteur = 0;

                CompositionEquipe currentJoueur = _composition.Where(joueur => joueur.Poste < 6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneAttaque()).FirstOrDefault();
                if (currentJoueur != null)
                {
                    currentJoueur.Role = (byte)JoueurMatch.Role_Joueur.leader;
                    role_leader1 = currentJoueur.IdJoueur;
                }

                currentJoueur = _composition.Where(joueur => joueur.IdJoueur != role_leader1 && joueur.Poste < 6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneAttaque()).FirstOrDefault();
                if (currentJoueur != null)
                {
                    currentJoueur.Role = (byte)JoueurMatch.Role_Joueur.leader;
                    role_leader2 = currentJoueur.IdJoueur;
                }

                currentJoueur = _composition.Where(joueur => joueur.IdJoueur != role_leader1 && joueur.IdJoueur != role_leader2 && joueur.Poste < 6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneDefense()).FirstOrDefault();
                if (currentJoueur != null)
                {
                    currentJoueur.Role = (byte)JoueurMatch.Role_Joueur.shooteur;
                    role_shooteur = currentJoueur.IdJoueur;
                }

                currentJoueur = _composition.Where(joueur => joueur.Poste == 6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneDefense()).FirstOrDefault();
                if (currentJoueur != null)
                {
                    currentJoueur.Role = (byte)JoueurMatch.Role_Joueur.role_faible;
                    role_basiste = currentJoueur.IdJoueur;
                }

                _composition = _composition.OrderBy(u => u.Poste).ThenByDescending(u => u.TempsJeu).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesRoles"));
            }
        }


        /// <summary>
        /// Shares playing time for one match in milliseconds. With exactly five entries every
        /// player gets the full match. With more, each non-unused entry gets a rating-based share
        /// or a jittered version of its previous time; the shares are clamped and then nudged at
        /// random until the total reaches five times the match length. Last, Stats.TempsDeJeu is
        /// copied into TempsJeu. Entries are changed in place, so the caller sees the minutes even
        /// though the list here is re-sorted.
        /// </summary>
        public static void CreerLesTempsDeJeu(List<CompositionEquipe> _composition, Competition _competition, double moyenne_equipe, double ecart_moyen, bool forcer_temps_de_jeu, bool only_minutes = false)
        {
            try
            {
                // Base minutes for an average player: 20, or 26 when the match lasts 48 minutes.
                Int32 nb_minutes = 20;
                Int32 duree_match = (_competition.Regles.QuartTempsDuree * _competition.Regles.NbQuartTemps);
                Int32 duree_match_team = 5 * duree_match;
                if ((_competition.Regles.NbQuartTemps * _competition.Regles.QuartTempsDuree) == 48)
                {
                    nb_minutes = 26;
                }
                Int32 ms_match = duree_match * 60000;
                Int32 ms_team_match = duree_match_team * 60000;

                if (_composition.Count == 5)
                {
                    //temps de jeu à 100% partout
                    _composition[0].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                    _composition[1].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                    _composition[2].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                    _composition[3].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                    _composition[4].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;

                    _composition[0].TempsJeu = ms_match;
                    _composition[1].TempsJeu = ms_match;
                    _composition[2].TempsJeu = ms_match;
                    _composition[3].TempsJeu = ms_match;
                    _composition[4].TempsJeu = ms_match;
                }
                // Sorting by rating means the first five indexes below are the five highest-rated
                // entries, whatever their poste.
                _composition = _composition.OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.EtatCivil.Moyenne).ToList();
                if (_composition.Count > 5)
                {
                    for (int _j = 0; _j < _composition.Count; _j++)
                    {
                        if (_composition[_j].Poste == 7)
                        {
                            continue;
                        }
                        double multiplicateur_leader_titu = 1;

                        // The top five by rating get 1.4 and the rest 0.6. A role_faible player
                        // then resets to 1 and a shooteur to 0.8, while a leader is multiplied by
                        // 1.2, so a top-five leader reaches 1.68.
                        if (_j < 5)
                        {
                            multiplicateur_leader_titu = 1.4;
                        }
                        else
                        {
                            multiplicateur_leader_titu = 0.6;
                        }

                        if (_composition[_j].Role == (byte)JoueurMatch.Role_Joueur.role_faible)
                            multiplicateur_leader_titu = 1;
                        else if (_composition[_j].Role == (byte)JoueurMatch.Role_Joueur.shooteur)
                            multiplicateur_leader_titu = 0.8;
                        else if (_composition[_j].Role == (byte)JoueurMatch.Role_Joueur.leader)
                            multiplicateur_leader_titu *= 1.2;

                        if (forcer_temps_de_jeu || _composition[_j].TempsJeu == 0)
                        {
                            double ecart_moy_joueur = _composition[_j].JoueurObjetMatch.ObjetJoueur.Moyenne - moyenne_equipe;

                            // Players rated more than one mean deviation above the team mean get a
                            // further random boost of 10 to 25 percent.
                            if (ecart_moy_joueur > ecart_moyen)
                            {
                                multiplicateur_leader_titu = multiplicateur_leader_titu * (100 + Partie_Memoire.random.Next(10, 25 + 1)) / 100;
                            }

                            // Worked case: mean 70, player 77, multiplier 1.68 boosted by 20
                            // percent to 2.016; ratio 1.1 gives 2.2176, times 20 minutes is 44.35
                            // minutes, stored as 2,661,000 ms.
                            double ecart_moy_joueur2 = _composition[_j].JoueurObjetMatch.ObjetJoueur.Moyenne / moyenne_equipe;
                            double multiplicateur_final = ecart_moy_joueur2 * multiplicateur_leader_titu;

                            double min_ms = Math.Round(nb_minutes * multiplicateur_final, 2);
                            if(only_minutes)
                                min_ms = Math.Floor(min_ms);
                            _composition[_j].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(min_ms * 60000, 0));
                        }
                        else
                        {
                            // Previous minutes plus two random shifts: Next(-2, 2) gives −2 to 1
                            // and Next(-6, 6) gives −6 to 5, so the change ranges from −8 to +6
                            // minutes.
                            double min_ms = _composition[_j].TempsJeu / 60000d + Partie_Memoire.random.Next(-2, 2) + Partie_Memoire.random.Next(-6, 6);
                            if (only_minutes)
                                min_ms = Math.Floor(min_ms);
                            _composition[_j].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(min_ms * 60000, 0));
                        }
                    }
                    // Clamping happens once before balancing; the loop below never goes beyond
                    // ms_match when adding time.
                    VerifierMinutes(_composition, ms_match, only_minutes);
                    // Repeats until the sum over all entries, unused ones included, equals five
                    // times the match length in ms.
                    while (CompterMinutesJouees(_composition) != ms_team_match)
                    {
                        int res = CompterMinutesJouees(_composition);
                        int nb_mins = ms_team_match - res;

                        // Too much time: a random non-unused entry gives some back. In
                        // whole-minute mode an excess of up to 2 minutes is removed in one go, or
                        // 1 minute otherwise, as long as at least 1 minute remains. In seconds
                        // mode the limits are 80 s for one go and 20 s remaining.
                        if (res > ms_team_match)
                        {
                            Int32 random = Partie_Memoire.random.Next(0, _composition.Count);
                            if (_composition[random].Poste == 7)
                            {
                                // continue draws a new entry on the next pass without changing
                                // anything.
                                continue;
                            }
                            if (only_minutes)
                            {
                                if (nb_mins >= -120000)
                                {
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + nb_mins >= 60000)
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += nb_mins;
                                }
                                else
                                {
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu - 60000 >= 60000)
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu -= 60000;
                                }
                            }
                            else
                            {
                                if (nb_mins > -80000)
                                {
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + nb_mins >= 20000)
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += nb_mins;
                                }
                                else
                                {
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu - 80000 >= 20000)
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu -= 80000;
                                }
                            }
                        }
                        else if (res < ms_team_match)
                        {
                            int random = Partie_Memoire.random.Next(0, _composition.Count);
                            if (_composition[random].Poste == 7)
                            {
                                continue;
                            }
                            if (only_minutes)
                            {
                                if (nb_mins <= 120000)
                                {
                                    int c = 0;
                                    while ((_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + nb_mins > ms_match || _composition[random].Poste == 7) && c < 50)
                                    {
                                        random = Partie_Memoire.random.Next(0, _composition.Count);
                                        c++;
                                    }
                                    if (_composition[random].Poste == 7)
                                        continue;
                                    _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += nb_mins;
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu > ms_match)
                                    {
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                                    }
                                }
                                else
                                {
                                    int c = 0;
                                    while ((_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + 120000 > ms_match || _composition[random].Poste == 7) && c < 50)
                                    {
                                        random = Partie_Memoire.random.Next(0, _composition.Count);
                                        c++;
                                    }
                                    if (_composition[random].Poste == 7)
                                        continue;
                                    // A strict less-than: a two-minute top-up is skipped if it
                                    // would bring the player exactly to the full match length.
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + 120000 < ms_match)
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += 120000;
                                }
                            }
                            else
                            {
                                if (nb_mins < 150000)
                                {
                                    int c = 0;
                                    while ((_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + nb_mins > ms_match || _composition[random].Poste == 7) && c < 50)
                                    {
                                        random = Partie_Memoire.random.Next(0, _composition.Count);
                                        c++;
                                    }
                                    if (_composition[random].Poste == 7)
                                        continue;
                                    _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += nb_mins;
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu > ms_match)
                                    {
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                                    }
                                }
                                else
                                {
                                    int c = 0;
                                    while ((_composition[random].JoueurObjetMatch.Stats.TempsDeJeu + 150000 > ms_match || _composition[random].Poste == 7) && c < 50)
                                    {
                                        random = Partie_Memoire.random.Next(0, _composition.Count);
                                        c++;
                                    }
                                    if (_composition[random].Poste == 7)
                                        continue;
                                    // 150000 -> 150 secondes 
                                    _composition[random].JoueurObjetMatch.Stats.TempsDeJeu += 150000;
                                    if (_composition[random].JoueurObjetMatch.Stats.TempsDeJeu > ms_match)
                                    {
                                        _composition[random].JoueurObjetMatch.Stats.TempsDeJeu = ms_match;
                                    }
                                }
                            }
                        }
                    }
                }

                // Copies the balanced times into TempsJeu for every entry, including unused ones,
                // so VerifierLaComposition's total matches the sum reached above.
                for (int _j = 0; _j < _composition.Count; _j++)
                {
                    _composition[_j].TempsJeu = _composition[_j].JoueurObjetMatch.Stats.TempsDeJeu;
                }
                _composition = _composition.OrderBy(u => u.Poste).ThenByDescending(u => u.TempsJeu).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesTempsDeJeu"));
            }
        }

        /// <summary>
        /// Clamps each entry into a playable range before balancing. In whole-minute mode anything
        /// above max_ms_joueur becomes one minute less than it. In seconds mode times below 20 s
        /// become 0 and times above max − 100 s become max − 100 s. With a 40-minute match,
        /// 2,450,000 ms becomes 2,300,000 in seconds mode and 2,340,000 in whole-minute mode.
        /// </summary>
        private static void VerifierMinutes(List<CompositionEquipe> _compositions, int max_ms_joueur, bool only_minutes)
        {
            try
            {
                for (int _i2 = 0; _i2 < _compositions.Count; _i2++)
                {
                    if (only_minutes)
                    {
                        if (_compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur)
                        {
                            _compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur - 60000;
                        }
                    }
                    else
                    {
                        if (_compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu < 20000)
                        {
                            _compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu = 0;
                        }
                        else if (_compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur - 100000)
                        {
                            _compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur - 100000;
                        }

                        if (_compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur)
                        {
                            _compositions[_i2].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur - 80000;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierMinutes"));
            }
        }

        /// <summary>
        /// Sums Stats.TempsDeJeu in milliseconds over all entries. An int overflow in
        /// Enumerable.Sum throws, is logged, and gives 0.
        /// </summary>
        private static int CompterMinutesJouees(List<CompositionEquipe> _compositions)
        {
            try
            {
                return _compositions.Sum(u => u.JoueurObjetMatch.Stats.TempsDeJeu);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CompterMinutesJouees"));
                return 0;
            }
        }

        /// <summary>
        /// Sums the stored TempsJeu values in milliseconds. VerifierLaComposition compares this
        /// total with five times the match length.
        /// </summary>
        private static int CompterMinutesTempsDeJeu(List<CompositionEquipe> _compositions)
        {
            try
            {
                int res = 0;
                for(int _i=0;_i< _compositions.Count; _i++)
                {
                    res += _compositions[_i].TempsJeu;
                }
                return res;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CompterMinutesTempsDeJeu"));
                return 0;
            }
        }

        #endregion
    }
}

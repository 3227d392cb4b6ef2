/*
 * Builds and fills the recruitment needs of computer-run teams, stored as rows of
 * DYN_besoin_equipe. A team is first queued for analysis with a marker row. An analysis step then
 * deletes that marker and writes one need per missing player, using level bands and a position for
 * each. The search step takes each need still waiting for a player, looks for matching free
 * players and sends an offer through a callback. A need that is filled is persisted. A need that
 * is not filled queues the team for another analysis in Contrats_Memoire.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Contrats;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    // Besoins de recrutement des équipes de l'IA (DYN_besoin_equipe) : analyse de l'effectif, puis recherche des joueurs
    public static class BesoinJoueurEquipe_SVC
    {
        /// <summary>
        /// Prefix for every Monitoring.Exception message logged by this class.
        /// </summary>
        private const string nomClasse = "BesoinJoueurEquipe_SVC";

        // Valeurs de DYN_besoin_equipe.phase (les autres : LibDAO.EnumPhaseBesoinJoueurEquipe)
        public static class PhaseBesoin
        {
            /// <summary>
            /// DemandeFaite reuses the DAO value for a sent proposal; AnalyseDemandee marks the
            /// placeholder row written by AjouterUneAnalyse.
            /// </summary>
            public const byte DemandeFaite = LibDAO.EnumPhaseBesoinJoueurEquipe.PropositionProposee, AnalyseDemandee = 4;
        }

        // Nombre de joueurs visés par niveau : stars, bons, remplaçants, mauvais
        private static readonly byte[] JOUEURS_PAR_NIVEAU = { NBA_CONSTANTES.NOMBRE_STAR_PAR_EQUIPE, NBA_CONSTANTES.NOMBRE_BON_PAR_EQUIPE, NBA_CONSTANTES.NOMBRE_REMPLACANT_PAR_EQUIPE, NBA_CONSTANTES.NOMBRE_MAUVAIS_PAR_EQUIPE };
        /// <summary>
        /// Type stored on needs created for a trade; RechercheJoueurParEquipeNBA lets these needs
        /// send offers even with no recruitment period.
        /// </summary>
        private const byte TYPE_BESOIN_TRADE = 5;

        #region Analyses

        // Demande une analyse des besoins de l'équipe (une ligne en phase AnalyseDemandee)
        public static void AjouterUneAnalyse(int id_equipe)
        {
            // Non-positive ids are ignored, and a team already waiting for an analysis gets no
            // second marker row.
            if (id_equipe <= 0 || BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse().Contains(id_equipe)) return;
            // Marker row: every value is zero except the phase, so it describes no player and only
            // flags the team for analysis.
            CreerUnBesoin(id_equipe, 0, 0, 0, 0, 0, 0, PhaseBesoin.AnalyseDemandee, 0);
        }

        public static void ChargementDesBesoinsEquipeJoueur()
        {
            // Every team that has a pending marker row is queued again in memory as a future
            // analysis.
            foreach (int id_equipe in BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse())
                Contrats_Memoire.AjouterAnalyseFuture(id_equipe);
        }

        public static void ViderTable() { BesoinJoueurEquipe_DAO.ViderTable(); }

        public static void UpdateApresChoixJoueur(int id_joueur, int id_equipe) { BesoinJoueurEquipe_DAO.UpdateBesoin_ContratAccepte(id_joueur, id_equipe); }

        // Crée un besoin par joueur manquant à chaque niveau (star, bon, remplaçant, mauvais) au poste le moins fourni
        public static void AnalyseBesoinEnJoueur(EquipeClub equipe, PeriodeRecrutement periode, bool forcer_recrutement)
        {
            try
            {
                // The marker is removed before anything else, so the request counts as handled
                // even when the next line returns early or an exception is logged.
                BesoinJoueurEquipe_DAO.DeleteBesoinEquipe(equipe.IdEquipe, PhaseBesoin.AnalyseDemandee);
                // With no recruitment period and no forcing, the analysis only clears the request
                // and creates no needs.
                if (periode == null && !forcer_recrutement) return;
                Competition competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                // With no competition the level stays null, and CreerLesBesoins then derives its
                // bands from the team's own average.
                CompetitionNiveauMoyen niveau = competition == null ? null : CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                CreerLesBesoins(equipe, niveau, 0, 0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AnalyseBesoinEnJoueur"));
            }
        }

        public static void AnalyseBesoinEnJoueurNBA(PeriodeRecrutement periode, EquipeClub equipe, bool trade)
        {
            try
            {
                BesoinJoueurEquipe_DAO.DeleteBesoinEquipe(equipe.IdEquipe, PhaseBesoin.AnalyseDemandee);
                Competition competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                // Same flow as the club analysis, but it runs even without a period, and trade
                // needs are tagged with type 5 so they can be offered outside a period.
                CreerLesBesoins(equipe, competition == null ? null : CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition), trade ? TYPE_BESOIN_TRADE : (byte)0, 0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AnalyseBesoinEnJoueurNBA"));
            }
        }

        public static void AnalyseBesoinEnJoueurJeunes(EquipeClub equipe)
        {
            try
            {
                BesoinJoueurEquipe_DAO.DeleteBesoinEquipe(equipe.IdEquipe, PhaseBesoin.AnalyseDemandee);
                Competition competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                // Youth teams use the under-age level of their competition, looked up with the
                // team's sex and the competition's minimum youth age.
                CompetitionNiveauMoyen niveau = competition == null ? null
                    : CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(competition.Id, equipe.Sexe, CompetitionsClubs_SVC.RechercherLAgeMinDesEspoirsDepuisCompetition(competition));
                // Youth needs are written with 1 in the age column; the other analyses write 0.
                CreerLesBesoins(equipe, niveau, 0, 1);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AnalyseBesoinEnJoueurJeunes"));
            }
        }

        private static void CreerLesBesoins(EquipeClub equipe, CompetitionNiveauMoyen niveau, byte type, byte age)
        {
            // Roster ids that no longer resolve to a player are dropped, so they count neither in
            // the headcount nor in the positions.
            List<Joueur> joueurs = equipe.ListeJoueurs.Select(u => Joueurs_SVC.RechercherJoueurParId(u)).Where(u => u != null).ToList();
            // Needs still open count as future players, so running the analysis again does not
            // duplicate them.
            List<BesoinJoueurEquipe> besoins = BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRecherche(equipe.IdEquipe);
            // An empty roster falls back to an average of 10.
            double moyenne = joueurs.Count > 0 ? joueurs.Average(u => u.EtatCivil.Moyenne) : 10;
            // Four [lower, upper] bands: star, good, substitute, bad. Example with a team average
            // of 12 and no level: star [13,15], good [12,13], substitute [11,12], bad [9,11].
            double[][] niveaux = niveau == null
                ? new[] { new[] { moyenne + 1, moyenne + 3 }, new[] { moyenne, moyenne + 1 }, new[] { moyenne - 1, moyenne }, new[] { moyenne - 3, moyenne - 1 } }
                : new[] { new[] { niveau.Min_star, niveau.Max_star }, new[] { niveau.Min_bon, niveau.Max_bon }, new[] { niveau.Min_remplacant, niveau.Max_remplacant }, new[] { niveau.Min_Mauvais, niveau.Max_mauvais } };
            // Target headcount is the level's NbJoueur, or 12 when there is no level or it is 0.
            int effectif_vise = niveau == null || niveau.NbJoueur == 0 ? 12 : niveau.NbJoueur;
            int effectif = joueurs.Count + besoins.Count;
            // Indexed by main aptitude (position); slot 0 is counted but never picked below,
            // because positions 1 to 5 are chosen.
            int[] par_poste = new int[6];
            foreach (Joueur j in joueurs) par_poste[j.Aptitudes.GetAptitudePrincipale()]++;
            foreach (BesoinJoueurEquipe b in besoins) par_poste[b.Poste]++;

            for (int n = 0; n < niveaux.Length && effectif < effectif_vise; n++)
            {
                // A value belongs to level n if it is at or above that level's lower bound and
                // below the lower bound of the level above; stars have no cap. With average 12, a
                // player at 12.5 is good, not star. Anything below the last lower bound is in no
                // level.
                Func<double, bool> dans_le_niveau = m => m >= niveaux[n][0] && (n == 0 || m < niveaux[n - 1][0]);
                // Existing needs are placed by their stored Moyenne, which is the lower bound they
                // were created with.
                int presents = joueurs.Count(u => dans_le_niveau(u.EtatCivil.Moyenne)) + besoins.Count(u => dans_le_niveau(u.Moyenne));
                // Fills level n up to its quota in JOUEURS_PAR_NIVEAU, stopping at once when the
                // team reaches its target headcount.
                for (int k = presents; k < JOUEURS_PAR_NIVEAU[n] && effectif < effectif_vise; k++)
                {
                    // Position with the fewest players and needs; OrderBy keeps ties in order, so
                    // the lowest number wins. Example: counts 3,2,2,4,3 for positions 1 to 5 give
                    // position 2.
                    byte poste = (byte)Enumerable.Range(1, 5).OrderBy(u => par_poste[u]).First();
                    // Importance is 4 for stars down to 1 for bad players. A non-pro level becomes
                    // null through the as-cast, so the salary falls back to the budget share.
                    CreerUnBesoin(equipe.IdEquipe, poste, RechercherLeSalaireDuNiveau(equipe, niveau as CompetitionNiveauMoyenPro, n), age, niveaux[n][0], niveaux[n][1], type, LibDAO.EnumPhaseBesoinJoueurEquipe.AttenteJoueur, (byte)(JOUEURS_PAR_NIVEAU.Length - n));
                    // Counting the new need at once spreads the next ones over the other
                    // positions.
                    par_poste[poste]++;
                    effectif++;
                }
            }
        }

        // Salaire annuel proposé : celui du niveau pour les compétitions pro, sinon une part du budget
        private static int RechercherLeSalaireDuNiveau(EquipeClub equipe, CompetitionNiveauMoyenPro niveau, int index_niveau)
        {
            if (niveau != null)
                return new[] { niveau.SalaireAnnuelStar, niveau.SalaireAnnuelBon, niveau.SalaireAnnuelRemplacant, niveau.SalaireAnnuelMauvais }[index_niveau];
            // Budget divided by 20, 40, 60 or 80 by level; a budget of 1,200,000 gives 60,000,
            // 30,000, 20,000 and 15,000. A negative budget gives 0.
            return Math.Max(0, equipe.Budget / (20 * (index_niveau + 1)));
        }

        /// <summary>
        /// Writes one DYN_besoin_equipe row. status, etranger, exception and nationalite are fixed
        /// at 0, 2, 0 and 0 for every need created here.
        /// </summary>
        private static void CreerUnBesoin(int id_equipe, byte poste, int prix, byte age, double moyenne, double moyenne_max, byte type, byte phase, byte importance)
        {
            DatabaseInfos db = Connexion_Bdd.getCurrentSQLiteConnection();
            using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_besoin_equipe (id_equipe, poste, status, prix, age, moyenne, moyenne_max, type, etranger, exception, phase, importance, nationalite)" +
                " VALUES (@id_equipe, @poste, 0, @prix, @age, @moyenne, @moyenne_max, @type, 2, 0, @phase, @importance, 0)", db.Item1))
            {
                command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                command.Parameters.Add(new SQLiteParameter("@poste", DbType.Byte) { Value = poste });
                command.Parameters.Add(new SQLiteParameter("@prix", DbType.Int32) { Value = prix });
                command.Parameters.Add(new SQLiteParameter("@age", DbType.Byte) { Value = age });
                // Bounds are rounded to three decimals before storage.
                command.Parameters.Add(new SQLiteParameter("@moyenne", DbType.Double) { Value = Math.Round(moyenne, 3) });
                command.Parameters.Add(new SQLiteParameter("@moyenne_max", DbType.Double) { Value = Math.Round(moyenne_max, 3) });
                command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = type });
                command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = phase });
                command.Parameters.Add(new SQLiteParameter("@importance", DbType.Byte) { Value = importance });
                command.ExecuteNonQuery();
            }
            // The connection is closed only when Item2 is set, so a connection that is already
            // open and shared stays open.
            if (db.Item2) db.Item1.Close();
        }

        #endregion

        #region Recherches de joueurs

        public static void RechercheJoueurParEquipePro(EquipeClub equipe, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            // Club offers go through GestionContrats.Send_Contrat; its boolean result tells the
            // search whether the need is filled.
            RechercherDesJoueurs(equipe, competition, (bje, idj) => GestionContrats.Send_Contrat(bje, equipe, idj, periode, competition, niveau), false);
        }

        public static void RechercheJoueurParEquipeNBA(EquipeClub equipe, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau)
        {
            // Payroll is computed once for the whole search and multiplied by 12, the same scaling
            // ContratNBA_SVC applies before comparing against the cap; it is not updated after
            // each offer.
            int somme_salaires = Budgets_SVC.RechercherSalaireParEquipe(equipe.IdEquipe, false) * 12;
            // Outside a recruitment period only trade-type needs may send an offer; the && skips
            // the call for the others.
            RechercherDesJoueurs(equipe, competition, (bje, idj) => (periode != null || bje.Type == TYPE_BESOIN_TRADE) && GestionContrats.Send_Contrat_NBA(bje, equipe, idj, periode, competition, niveau, new RecapExceptionsDisponibles(), somme_salaires), true);
        }

        // Pour chaque besoin en attente : les joueurs libres qui y répondent (en élargissant au second passage), offre au premier qui l'accepte
        private static void RechercherDesJoueurs(EquipeClub equipe, Competition competition, Func<BesoinJoueurEquipe, int, bool> envoyer, bool nba)
        {
            try
            {
                // The search is limited to the competition's country, or to 0 when there is no
                // competition.
                List<int> pays = new List<int> { competition == null ? 0 : competition.ChampionnatPays };
                // Only needs waiting for a player are searched; other phases are left as they are.
                foreach (BesoinJoueurEquipe bje in BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRecherche(equipe.IdEquipe).Where(u => u.Phase == LibDAO.EnumPhaseBesoinJoueurEquipe.AttenteJoueur))
                {
                    bool envoye = false;
                    // The second, wider pass runs only if the first one produced no accepted
                    // offer.
                    for (int passage = 0; passage < 2 && !envoye; passage++)
                    {
                        List<int> joueurs = nba ? BesoinJoueurEquipe_DAO.RechercheJoueurBesoinNBA(bje, pays, bje.Prix, equipe.Sexe, Calculs.GetAnneeDebut(), passage == 1)
                                                : BesoinJoueurEquipe_DAO.RechercheJoueurBesoin(bje, pays, bje.Prix, equipe.Sexe, Calculs.GetAnneeDebut(), passage == 1);
                        // At most three candidates per pass; once one offer succeeds, the
                        // short-circuit stops further calls to envoyer.
                        foreach (int idj in joueurs.Take(3))
                            if (!envoye && envoyer(bje, idj)) envoye = true;
                    }
                    // An unmet need queues the team for a new analysis; with several unmet needs
                    // the team is queued once for each.
                    if (envoye) BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(bje);
                    else Contrats_Memoire.AjouterAnalyseFuture(equipe.IdEquipe);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDesJoueurs"));
            }
        }

        // Les équipes de jeunes démarchent les espoirs libres : les mieux classées (rang proche de 0) visent les meilleurs
        public static void RechercheJoueurParEquipeJeune(EquipeClub equipe, double rang, List<Joueur> jeunes, CompetitionNiveauMoyenEspoir niveau, Competition competition, bool debut_saison)
        {
            try
            {
                // Teams run by the user never recruit automatically, and an empty pool of youths
                // ends the search.
                if (jeunes == null || jeunes.Count == 0 || Equipes_SVC.EstCeQueJeControleCetteEquipe(equipe.IdEquipe)) return;
                List<BesoinJoueurEquipe> besoins = BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRechercheJeune(equipe.IdEquipe);
                // Needs created here are not in the list already read, so they are searched on a
                // later call.
                if (besoins.Count == 0 && debut_saison) AnalyseBesoinEnJoueurJeunes(equipe);
                // Starting offset in the youth list as the caller ordered it. Rank 0 starts at the
                // front; rank 1 with 40 youths skips 20.
                int depart = (int)(rang * jeunes.Count / 2);
                foreach (BesoinJoueurEquipe bje in besoins)
                {
                    // Un jeune déjà présélectionné reste démarché tant qu'il est libre
                    Joueur joueur = jeunes.FirstOrDefault(u => bje.Joueurs.Contains(u.EtatCivil.IdJoueur)) ?? jeunes.Skip(depart).FirstOrDefault(u => u.Aptitudes.GetAptitudePrincipale() == bje.Poste && (bje.MoyenneMax == 0 || u.EtatCivil.Moyenne <= bje.MoyenneMax))
                                    ?? jeunes.Skip(depart).FirstOrDefault();
                    // A need finds no youth only when the shortlist misses and nothing remains
                    // past the offset.
                    if (joueur == null) continue;
                    Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueurDeLaPartDeLIA(equipe, joueur, bje);
                    BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(bje);
                    // The youth is removed from the caller's list, so later needs, and later teams
                    // sharing that list, cannot approach him again.
                    jeunes.Remove(joueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurParEquipeJeune"));
            }
        }

        // Un joueur longuement blessé d'une équipe de l'IA : l'équipe cherche un remplaçant de même poste et de même niveau
        public static void RechercherUnPigisteMedical(Joueur joueur_blesse, int duree_blessure)
        {
            // Only players attached to a team not run by the user lead to a replacement need.
            int id_equipe = joueur_blesse.EtatCivil.IdEquipe;
            if (id_equipe <= 0 || Equipes_SVC.EstCeQueJeControleCetteEquipe(id_equipe)) return;
            // Price is a fortieth of the current budget, never below 0. Bounds run from the
            // injured player's average minus 1 up to that average. Importance is the injury length
            // divided by 30, capped at 255, so 95 days gives 3.
            CreerUnBesoin(id_equipe, joueur_blesse.Aptitudes.GetAptitudePrincipale(), Math.Max(0, Budgets_SVC.GetBudgetActuelByIdEquipe(id_equipe) / 40), 0,
                joueur_blesse.EtatCivil.Moyenne - 1, joueur_blesse.EtatCivil.Moyenne, 0, LibDAO.EnumPhaseBesoinJoueurEquipe.AttenteJoueur, (byte)Math.Min(255, duree_blessure / 30));
        }

        // Nationalité retenue pour le besoin : 1 si le joueur a la nationalité du pays de l'équipe, 2 sinon
        public static byte DonneNationalite(BesoinJoueurEquipe bje, int nationalite, int nationalite_bis)
        {
            int pays = EquipesClubs_SVC.RechercherIDPaysEquipe(bje.Id_equipe);
            // The secondary nationality also counts, so either one matching the team's country
            // gives 1.
            return (byte)(nationalite == pays || nationalite_bis == pays ? 1 : 2);
        }

        // Chaque sélection nationale active sans entraîneur en recrute un
        public static void RechercherLesCoachsDesSelectionsNationales()
        {
            try
            {
                // Both sexes, 0 and 1, are covered; only active national teams are listed.
                foreach (byte sexe in new byte[] { 0, 1 })
                    foreach (EquipeNationale equipe in EquipesNationales_SVC.RechercherToutesLesEquipesNationales(sexe, true))
                        if (equipe.IdEquipe != Partie_Memoire.EquipeNationaleId && Coachs_SVC.RechercherCoachIdEquipe(equipe.IdEquipe) == 0)
                            GestionContrats.recruterCoach(equipe, 0, double.MaxValue);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesCoachsDesSelectionsNationales"));
            }
        }

        #endregion
    }
}

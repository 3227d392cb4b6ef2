using LibDAO.Statistiques;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Statistiques
{
    public class Records_Joueurs_SVC
    {
        /****************************************************************************************************/
        #region Constantes
        /****************************************************************************************************/

        private const string nomClasse = "Records_Joueurs_SVC";

        #endregion
        /****************************************************************************************************/
        #region SELECT
        /****************************************************************************************************/

        /// <summary>
        /// Méthode permettant de rechercher les statistiques record d'un joueur
        /// </summary>
        /// <param name="id_joueur">l'id du joueur</param>
        /// <returns></returns>
        public static List<StatistiquesRecordJoueur> RechercherTousLesRecordsDUnJoueurEnBase(int id_joueur)
        {
            // Returns the stored record rows one by one, not grouped; the method below groups them
            // by competition and phase.
            return StatistiquesRecordJoueur_DAO.RechercherTousLesRecordsDUnJoueur(id_joueur);
        }


        /// <summary>
        /// Méthode permettant de rechercher les records d'un joueur en les triant par compétition
        /// </summary>
        /// <param name="id_joueur">le id du joueur</param>
        /// <returns>la liste des records sur la saison triée par compétition</returns>
        public static List<RecordsJoueur> RechercherTousLesRecordsDUnJoueurParCompetitionEnBase(int id_joueur)
        {
            List<RecordsJoueur> liste_records_joueur = new List<RecordsJoueur>();
            try
            {
                // The anonymous-type key compares by value, so records with the same competition
                // and phase fall into one group whatever their order in the database.
                var records_grouped_by_competition = RechercherTousLesRecordsDUnJoueurEnBase(id_joueur).GroupBy(u => new { u.IdCompetition, u.IdPhase }).Select(u => new { IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, Records = u.ToList() }).ToList();

                for (int i = 0; i < records_grouped_by_competition.Count; i++)
                {
                    RecordsJoueur records = new RecordsJoueur(id_joueur, records_grouped_by_competition[i].IdCompetition, records_grouped_by_competition[i].IdPhase);
                    for (int j = 0; j < records_grouped_by_competition[i].Records.Count; j++)
                    {
                        // Each stored row updates one record of the competition/phase entry, so
                        // the order of the rows within a group does not decide which entry they
                        // belong to.
                        records.UpdateUnRecord(records_grouped_by_competition[i].Records[j], false);
                    }
                    liste_records_joueur.Add(records);
                }
            }
            catch (Exception e)
            {
                // The exception is logged rather than rethrown, so the caller gets whatever was
                // built before the failure, possibly an empty list.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return liste_records_joueur;
        }


        /// <summary>
        /// Méthode permettant de calculer les records pour une liste de joueurs en ne récupérant qu'une liste de passage
        /// </summary>
        /// <param name="ids_joueurs"></param>
        /// <param name="types_records"></param>
        /// <returns></returns>
        public static Dictionary<int, List<RecordsJoueur>> RechercherTousLesRecordsDesJoueursEnBase(List<int> ids_joueurs, byte[] types_records)
        {
            Dictionary<int, List<RecordsJoueur>> dico_retour_recordsJoueurs = new Dictionary<int, List<RecordsJoueur>>();
            try
            {
                for (int i = 0; i < ids_joueurs.Count; i++)
                {
                    // Every requested player gets an entry, even with no stored records, so the
                    // loop below and callers can index it directly. A duplicated id throws here
                    // and ends up in the catch.
                    dico_retour_recordsJoueurs.Add(ids_joueurs[i], new List<RecordsJoueur>());
                }

                var dico_records_grouped_by_competition = StatistiquesRecordJoueur_DAO.RechercherTousLesRecordsDesJoueurs(ids_joueurs, types_records);

                foreach (var idJoueur in ids_joueurs)
                {
                    // Indexing the DAO result assumes it holds a key for every requested id. A
                    // missing key throws KeyNotFoundException, which is logged, and the players
                    // already processed are kept.
                    var dico_des_periodes = dico_records_grouped_by_competition[idJoueur].GroupBy(u => new { u.IdCompetition, u.IdPhase }).Select(u => new { IdCompetition = u.Key.IdCompetition, IdPhase = u.Key.IdPhase, Records = u.ToList() }).ToList();

                    for (int i = 0; i < dico_des_periodes.Count; i++)
                    {
                        RecordsJoueur records = new RecordsJoueur(idJoueur, dico_des_periodes[i].IdCompetition, dico_des_periodes[i].IdPhase);
                        for (int j = 0; j < dico_des_periodes[i].Records.Count; j++)
                        {
                            records.UpdateUnRecord(dico_des_periodes[i].Records[j], false);
                        }
                        dico_retour_recordsJoueurs[idJoueur].Add(records);
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return dico_retour_recordsJoueurs;
        }

        /// <summary>
        /// Méthode permettant de rechercher les records d'un match en recalculant les records de la saison
        /// </summary>
        /// <param name="ids_joueurs"></param>
        /// <param name="types_records"></param>
        /// <returns></returns>
        public static Dictionary<int, List<RecordsJoueur>> RechercherLesRecordsSurUnMatchDesJoueurs(List<int> ids_joueurs, byte[] types_records)
        {
            // The stored records are loaded first and the season's computed records are merged
            // into them afterwards, so each stored competition/phase entry is the one that
            // receives the merge. The lists in this dictionary are the ones that get modified and
            // returned.
            Dictionary<int, List<RecordsJoueur>> dico_retour_recordsJoueurs = RechercherTousLesRecordsDesJoueursEnBase(ids_joueurs, types_records);
            try
            {
                //Calculer la liste des pts pour une liste de joueurs par compétition
                Dictionary<int, List<RecordsJoueur>> dico_retour_recordsSaisonJoueurs = CalculerLesRecordsDesJoueursSurLaSaison(ids_joueurs, types_records);

                //pour acceder à chaque joueur
                foreach (var idJoueur in ids_joueurs)
                {
                    //récup du dictionaire pour chaque joueur des records sur la période
                    List<RecordsJoueur> recordsSaisonsJoueur = dico_retour_recordsSaisonJoueurs[idJoueur];
                    //pour acceder aux records de la saison que l'ont vient de calculer
                    for (int i = 0; i < recordsSaisonsJoueur.Count; i++)
                    {
                        //si l'on retrouve pas la compétition dans les records on ajoute
                        if (dico_retour_recordsJoueurs[idJoueur].Count(u => u.IdCompetition == recordsSaisonsJoueur[i].IdCompetition && recordsSaisonsJoueur[i].IdPhase == u.IdPhase) == 0)
                            dico_retour_recordsJoueurs[idJoueur].Add(recordsSaisonsJoueur[i]);
                        else
                        {//sinon on merge
                            // This branch only runs when the Count test above found at least one
                            // match, so FindIndex cannot return -1 here. When several entries
                            // share the same competition and phase, only the first one receives
                            // the merge.
                            dico_retour_recordsJoueurs[idJoueur][dico_retour_recordsJoueurs[idJoueur].FindIndex(u => u.IdCompetition == recordsSaisonsJoueur[i].IdCompetition && recordsSaisonsJoueur[i].IdPhase == u.IdPhase)]
                                .MergerLesRecords(recordsSaisonsJoueur[i], false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return dico_retour_recordsJoueurs;
        }

        /// <summary>
        /// Méthode permettant de recalculer les records à la volée pour l'affichage (les records qui sont calculés sur la saison, ces records seront ensuite pas sauvegardées en base de cette manière)
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="records_saisons_en_cours"></param>
        /// <returns></returns>
        public static List<RecordsJoueur> CalculerTousLesRecordsDuJoueurPourLAffichage(int id_joueur, List<RecordsJoueur> records_saisons_en_cours)
        {
            // The stored records come first, and entries from the current season either join them
            // or are merged into the matching competition/phase entry.
            List<RecordsJoueur> liste_records_joueur = RechercherTousLesRecordsDUnJoueurParCompetitionEnBase(id_joueur);
            try
            {
                for (int i = 0; i < records_saisons_en_cours.Count; i++)
                {
                    //si l'on retrouve pas la compétition dans les records on ajoute
                    if (liste_records_joueur.Count(u => u.IdCompetition == records_saisons_en_cours[i].IdCompetition && records_saisons_en_cours[i].IdPhase == u.IdPhase) == 0)
                        liste_records_joueur.Add(records_saisons_en_cours[i]);
                    else
                    {//sinon on merge
                        // The Count test above guarantees a match exists, so the index is never
                        // -1.
                        liste_records_joueur[liste_records_joueur.FindIndex(u => u.IdCompetition == records_saisons_en_cours[i].IdCompetition && records_saisons_en_cours[i].IdPhase == u.IdPhase)]
                            .MergerLesRecords(records_saisons_en_cours[i], false);
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the list is returned with the merges done so far.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return liste_records_joueur;
        }

        /// <summary>
        /// Méthode permettant de rechercher les records non encore archivé du joueur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static List<RecordsJoueur> RechercherLesRecordsDuJoueurDeLaSaison(int id_joueur)
        {
            //datetime max value => on prend tout depuis le début de la saison
            return StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(id_joueur, false, DateTime.MaxValue, null, false, true).Records;
        }

        /// <summary>
        /// Méthode permettant de rechercher les records d'un joueur pour une compétition
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static RecordsJoueur RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(int id_joueur, int id_competition, int id_phase)
        {
            return StatistiquesRecordJoueur_DAO.RechercherLesRecordsDuJoueurDansLaCompetitionEnBase(id_joueur, id_competition, id_phase);
        }

        /// <summary>
        /// Méthode permettant de calculer les records des joueurs sur la saison (pour le match ou record de l'application)
        /// </summary>
        /// <param name="ids_joueurs"></param>
        /// <param name="types_records"></param>
        /// <returns></returns>
        public static Dictionary<int, List<RecordsJoueur>> CalculerLesRecordsDesJoueursSurLaSaison(List<int> ids_joueurs, byte[] types_records)
        {
            Dictionary<int, List<RecordsJoueur>> dico_retour_recordsJoueurs = new Dictionary<int, List<RecordsJoueur>>();
            try
            {
                // Every requested id gets an empty list up front, so callers can index the result
                // by any requested id even when a player has no statistics. A duplicated id makes
                // Add throw, and that exception is caught below.
                for (int i = 0; i < ids_joueurs.Count; i++)
                {
                    dico_retour_recordsJoueurs.Add(ids_joueurs[i], new List<RecordsJoueur>());
                }

                // A single query returns the statistics of every requested player. They are then
                // split per player in memory, so the database is not queried once per player.
                List<TupleStatsAndDatePlayer> liste_stats_records = Statistiques_DAO.RechercherLesStatistiquesDesJoueurs(ids_joueurs);

                for (int i = 0; i < ids_joueurs.Count; i++)
                {
                    // This filter scans the whole result once for each player, so the cost grows
                    // with the number of players times the number of rows.
                    var liste_stats_records_joueur = liste_stats_records.Where(u => u.Item1.IdJoueur == ids_joueurs[i]).ToList();

                    if (liste_stats_records_joueur.Count > 0)
                    {
                        // Grouping by team first means that one competition/phase played for two
                        // teams produces two separate RecordsJoueur entries with the same
                        // IdCompetition and IdPhase.
                        var list_groupy_by_season
                            = liste_stats_records_joueur
                                .GroupBy(grp => grp.Item1.IdEquipe)
                                .Select(grp => new { IdEquipe = grp.Key, Liste = grp.ToList() })
                                .ToList();

                        for (int j = 0; j < list_groupy_by_season.Count; j++)
                        {
                            int idEquipe = list_groupy_by_season[j].IdEquipe;

                            var list_groupy_by_Competition
                                = list_groupy_by_season[j].Liste
                                    .GroupBy(grp => grp.Item1.IdCompetition)
                                    .Select(grp => new { IdCompetition = grp.Key, Liste = grp.ToList() })
                                    .ToList();

                            for (int k = 0; k < list_groupy_by_Competition.Count; k++)
                            {
                                int idCompetition = list_groupy_by_Competition[k].IdCompetition;

                                // The competition type only splits the groups further. It is not
                                // passed to RecordsJoueur, so two types within one
                                // competition/phase also give entries with identical keys.
                                var list_groupy_by_TypeCompetition
                                    = list_groupy_by_Competition[k].Liste
                                        .GroupBy(grp => grp.Item1.TypeCompetition)
                                        .Select(grp => new { TypeCompetition = grp.Key, Liste = grp.ToList() })
                                        .ToList();

                                for (int l = 0; l < list_groupy_by_TypeCompetition.Count; l++)
                                {
                                    byte typeCompetition = list_groupy_by_TypeCompetition[l].TypeCompetition;

                                    // Statistics whose competition id is 0 are skipped, so they
                                    // never produce a season record for this player.
                                    if (idCompetition != 0)
                                    {
                                        var list_groupy_by_phase
                                            = list_groupy_by_TypeCompetition[l].Liste
                                                .GroupBy(grp => grp.Item1.IdPhase)
                                                .Select(grp => new { Phase = grp.Key, Liste = grp.ToList() })
                                                .ToList();

                                        for (int m = 0; m < list_groupy_by_phase.Count; m++)
                                        {
                                            int phase = list_groupy_by_phase[m].Phase;

                                            RecordsJoueur recordsSaison = new RecordsJoueur(ids_joueurs[i], idCompetition, phase);

                                            for (int n = 0; n < list_groupy_by_phase[m].Liste.Count; n++)
                                            {
                                                // Each match statistic is passed together with the
                                                // two other values of its tuple, so the record can
                                                // keep the context of the match that set it.
                                                recordsSaison.UpdateUnRecord(list_groupy_by_phase[m].Liste[n].Item1, list_groupy_by_phase[m].Liste[n].Item2, list_groupy_by_phase[m].Liste[n].Item3);
                                            }

                                            dico_retour_recordsJoueurs[ids_joueurs[i]].Add(recordsSaison);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // On any exception the dictionary is returned as far as it was built, so some
                // players may have incomplete lists or none at all.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return dico_retour_recordsJoueurs;
        }

        #endregion
        /****************************************************************************************************/
        #region INSERT/UPDATE
        /****************************************************************************************************/

        /// <summary>
        /// Méthode permettant de persister les statistiques records d'un joueur
        /// </summary>
        /// <param name="record"></param>
        public static void PersisterRecords(RecordsJoueur record)
        {
            // Persistence goes straight to the DAO. No merge with the season records happens here.
            StatistiquesRecordJoueur_DAO.PersisterRecords(record);
        }

        #endregion
        /****************************************************************************************************/
        #region EXPERIMENTAL : GET STATS DIRECT => aucun poids en terme de calcul !
        /****************************************************************************************************/

        /// <summary>
        /// Méthode permettant de rechercher les statistiques totales du joueurs en prenant les archives + stat en cours (directement en base)
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="load_everything"></param>
        /// <returns></returns>
        public static List<TotauxStatistiquesJoueur> RechercherLesTotauxDuJoueur(LibMETIER.Joueurs.Joueur joueur, bool load_everything = true)
        {
            // Unlike the lookup methods above, this method has no try/catch, so any exception from
            // the queries or the totals reaches the caller.
            List<TotauxStatistiquesJoueur> liste_totaux_joueur = new List<TotauxStatistiquesJoueur>();

            /*Récupération des statistiques*/
            List<StatistiquesArchivesJoueur> list_stats = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(joueur.EtatCivil.IdJoueur);
            // The current season's statistics are appended after the archived ones into the same
            // list, so grouping covers both sources together.
            list_stats.AddRange(StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueur.EtatCivil.IdJoueur, false, DateTime.MaxValue, null, false, false).Stats);

            /*Grouper les stats sur 1 compétition => Regrouper le calcul des records*/
            var liste_stats_groupe_competition
                = list_stats.GroupBy(u => new { u.IdEquipe, u.IdCompetition, u.IdPhase })
                 .Select(u => new { Cle = u.Key, Liste = u.ToList() })
                 .ToList();

            /*parcours des groupes de stats*/
            for (int i = 0; i < liste_stats_groupe_competition.Count; i++)
            {
                // Each group yields exactly one total, built from all of its statistics, archived
                // and current alike.
                TotauxStatistiquesJoueur totaux_joueur = new TotauxStatistiquesJoueur(joueur.EtatCivil.IdJoueur, liste_stats_groupe_competition[i].Cle.IdCompetition, liste_stats_groupe_competition[i].Cle.IdPhase, liste_stats_groupe_competition[i].Cle.IdEquipe, load_everything);

                for (int j = 0; j < liste_stats_groupe_competition[i].Liste.Count; j++)
                {
                    totaux_joueur.AjouterStatistiques(liste_stats_groupe_competition[i].Liste[j]);
                }

                liste_totaux_joueur.Add(totaux_joueur);
            }

            return liste_totaux_joueur;
        }

        /// <summary>
        /// Méthode très similaire à la méthode RechercherLesTotauxDuJoueur mais en plus optimisé
        /// pour un très grand nombre de joueurs à la fois. Répartir les stats par joueur permet d'éviter un double parcours du tableau 
        /// des stats ce qui, pour de grandes quantités de stats à calculer, est plus gourmand au niveau des ressources.
        /// </summary>
        /// <param name="joueurs"></param>
        /// <param name="load_everything"></param>
        /// <returns></returns>
        public static Dictionary<int, List<TotauxStatistiquesJoueur>> RechercherLesTotauxDesJoueurs(List<int> joueurs, bool load_everything = true)
        {
            // No try/catch here either, so failures propagate to the caller.
            Dictionary<int, List<TotauxStatistiquesJoueur>> dico_totaux_joueurs = new Dictionary<int, List<TotauxStatistiquesJoueur>>();

            /*Parcours des joueurs afin de récupérer les tableaux de statistiques, et de répartir les stats par joueurs => on ne trie pas par type de compétition, ainsi dans la fonction ajouterStatistiques, il n'y a pas de parcours dans de nombreux sous tableaux pour savoir ou il doit ajouter les stats*/
            /*----------*/
            /*REQUETE*/

            //stats a la volée
            List<TupleStatsAndDatePlayer> liste_stats = Statistiques_DAO.RechercherLesStatistiquesDesJoueurs(joueurs);

            //stats achivées
            List<StatistiquesArchivesJoueur> list_stats = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDesJoueurs(joueurs);

            for (int i = 0; i < joueurs.Count; i++)
            {
                // Every requested id gets a list before grouping, so the lookup at the end finds a
                // key for every player whose statistics come from these queries. A duplicated id
                // throws here.
                dico_totaux_joueurs.Add(joueurs[i], new List<TotauxStatistiquesJoueur>());

                //on ajoute le calcul des stats achivées pour la fin de saison !
                list_stats.AddRange(StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(joueurs[i], false, DateTime.MaxValue, liste_stats.Where(u => u.Item1.IdJoueur == joueurs[i]).ToList(), false, false).Stats);

            }
            /*----------*/

            /*Grouper les stats sur 1 compétition => regrouper le calcul des records*/
            var liste_stats_groupe_competition
                = list_stats.GroupBy(u => new { u.IdJoueur, u.IdEquipe, u.IdCompetition, u.IdPhase })
                 .Select(u => new { Cle = u.Key, Liste = u.ToList() })
                 .ToList();


            /*parcours des groupes de stats*/
            for (int i = 0; i < liste_stats_groupe_competition.Count; i++)
            {
                // One total is built per player, team, competition and phase. For example, two
                // players who each played two phases for one team give four totals.
                TotauxStatistiquesJoueur totaux_joueur = new TotauxStatistiquesJoueur(liste_stats_groupe_competition[i].Cle.IdJoueur, liste_stats_groupe_competition[i].Cle.IdCompetition, liste_stats_groupe_competition[i].Cle.IdPhase, liste_stats_groupe_competition[i].Cle.IdEquipe, load_everything);

                for (int j = 0; j < liste_stats_groupe_competition[i].Liste.Count; j++)
                {
                    totaux_joueur.AjouterStatistiques(liste_stats_groupe_competition[i].Liste[j]);
                }

                // This relies on the grouped player id being one of the requested ids. Otherwise
                // the dictionary lookup throws KeyNotFoundException.
                dico_totaux_joueurs[liste_stats_groupe_competition[i].Cle.IdJoueur].Add(totaux_joueur);
            }

            return dico_totaux_joueurs;
        }

        #endregion
    }
}

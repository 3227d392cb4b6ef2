/*
 * Stores and queries team recruitment needs in DYN_besoin_equipe, with one
 * DYN_besoin_equipe_joueurs row per candidate player linked to a need, and builds the SQL searches
 * that find players for them. Every public method takes the current SQLite connection from
 * Connexion_Bdd, runs its commands on Item1, and closes or resets that connection afterwards only
 * when Item2 is set. Every public method also catches its exceptions, logs them through
 * Monitoring, and falls back to its starting result. The player searches concatenate SQL fragments
 * from the private Trad helpers after fixed base conditions, and each search must bind every
 * parameter that its chosen fragments reference. TradJoueurEnCours calls
 * RechercheJoueurEnCoursDeProposition, so the free-agent searches leave out players already
 * proposed to the same team. The write methods delete contracts, needs and link rows by need id,
 * and PersistBesoinJoueurEquipe rewrites a need together with its full link list inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Contrats
{
    /// <summary>
    /// This class holds the data access for team player needs (DYN_besoin_equipe) and their
    /// candidate player links (DYN_besoin_equipe_joueurs): reading needs by phase, searching free
    /// agents, young players and trade targets, and writing or deleting needs.
    /// </summary>
    public class BesoinJoueurEquipe_DAO
    {

        #region Attributes

        /// <summary>
        /// This label prefix is joined with " &gt; " and the name from MethodInfoHelper to tag each
        /// error that a catch block in this class passes to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "BesoinJoueurEquipe_DAO";

        #endregion

        #region Methodes

        #region Accesseurs

        /// <summary>
        /// This returns a COUNT(*) scalar converted to int. An unknown team gives 0, and a failed
        /// query is logged and also gives 0, so a result of 0 does not by itself prove the team has
        /// no needs outside phase value 4.
        /// </summary>
        public static int CompterLesBesoinsDUneEquipeNonAnalyse(int id_equipe)
        {
            int retour = 0;
            try
            {
                // Item1 is the connection that the command runs on. Item2 decides whether this
                // method closes that connection before returning, so a connection the method does
                // not own is left open for its owner.
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT COUNT(*) " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND phase != @phase ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // The literal 4 is compared directly with the stored phase byte, not through
                    // EnumPhaseBesoinJoueurEquipe. RechercherToutesLesEquipesEnBesoinDAnalyse and
                    // DeleteBesoinEquipe(int) use the same literal, so changing it here alone
                    // would make these methods disagree about which needs are waiting for
                    // analysis.
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = (byte)4 });
                    // Needs in phase value 4 are not counted; all other phases are.
                    retour = Convert.ToInt32(command.ExecuteScalar());
                }
                // The connection is closed only when Item2 is set. Otherwise it is left open for
                // whoever owns it.
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                // This is reached for any failure, including a failure to get the connection. The
                // error is logged under a label such as "BesoinJoueurEquipe_DAO > " followed by
                // the method name, and execution continues to the return with the initial value.
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CompterLesBesoinsDUneEquipeNonAnalyse");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }


        /// <summary>
        /// This returns true when COUNT(*) for the id is above zero. Rows can vanish through
        /// SupprimerBesoinParId, either DeleteBesoinEquipe, UpdateBesoinEquipeTrade or ViderTable,
        /// so a need loaded earlier may be gone by now. A failed query also returns false, the same
        /// as a missing row.
        /// </summary>
        public static bool EstCeQueLeBesoinExisteToujours(int id_besoin)
        {
            bool retour = false;
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT COUNT(*) " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id = @id ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_besoin });
                    // This is true when a row with this id is present, in any phase.
                    retour = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeBesoinExisteToujours");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This returns only needs in AttenteJoueur, each filled with its linked player ids.
        /// </summary>
        public static List<BesoinJoueurEquipe> RechercherAllBesoinEquipeEnRecherche(int id_equipe)
        {
            // The list is returned empty when the team has no need in AttenteJoueur, and also when
            // an exception is logged part way. In that second case it may hold only the needs read
            // before the failure.
            List<BesoinJoueurEquipe> retour = new List<BesoinJoueurEquipe>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND phase = @phase ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.AttenteJoueur });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        // Each need costs one extra query for its links. For example, three needs
                        // in AttenteJoueur mean one outer query plus three link queries, all on
                        // dbRead.Item1.
                        while (dr.Read())
                        {
                            // The constructor builds the need from the current row of dr. Its
                            // Joueurs list is then extended from the link table, so the returned
                            // object carries the same players that PersistBesoinJoueurEquipe would
                            // write back.
                            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                            // This second command reads on the same connection while the outer
                            // reader is still open. Each need gets its own query for its linked
                            // player ids.
                            using (SQLiteCommand commandListJoueur = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe_joueurs " +
                                                                    " WHERE id_besoin = " + besoin.Id,
                                                                     dbRead.Item1))
                            {
                                using (SQLiteDataReader drListJOueurs = commandListJoueur.ExecuteReader())
                                {
                                    while (drListJOueurs.Read())
                                    {
                                        // Each link row adds one player id. A need without link
                                        // rows is still added to the result, and its Joueurs list
                                        // gets no additions.
                                        besoin.Joueurs.Add(Convert.ToInt32(drListJOueurs["id_joueur"]));
                                    }
                                    drListJOueurs.Close();
                                }
                            }
                            retour.Add(besoin);
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAllBesoinEquipeEnRecherche");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// Recherche un besoin a partir de son identifiant
        /// </summary>
        /// <param name="id_besoin"></param>
        /// <returns></returns>
        public static BesoinJoueurEquipe RechercherBesoinParId(int id_besoin)
        {
            // This stays null when no row has the id or when a failure is logged, so callers must
            // test for null before using the result.
            BesoinJoueurEquipe retour = null;
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id=@id",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = id_besoin });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        // Only the first matching row is read with if, not while. Its links are
                        // loaded the same way as in RechercherAllBesoinEquipeEnRecherche.
                        if (dr.Read())
                        {
                            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                            using (SQLiteCommand commandListJoueur = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe_joueurs " +
                                                                    " WHERE id_besoin = " + besoin.Id,
                                                                     dbRead.Item1))
                            {
                                using (SQLiteDataReader drListJOueurs = commandListJoueur.ExecuteReader())
                                {
                                    while (drListJOueurs.Read())
                                    {
                                        besoin.Joueurs.Add(Convert.ToInt32(drListJOueurs["id_joueur"]));
                                    }
                                    drListJOueurs.Close();
                                }
                            }
                            retour = besoin;
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherBesoinParId");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This is wider than RechercherAllBesoinEquipeEnRecherche: it also returns needs in
        /// DoitRepondreOffre.
        /// </summary>
        public static List<BesoinJoueurEquipe> RechercherAllBesoinEquipeEnRechercheJeune(int id_equipe)
        {
            // The needs are returned with their linked player ids. A need in DoitRepondreOffre
            // comes back together with the ids of the players already linked to it.
            List<BesoinJoueurEquipe> retour = new List<BesoinJoueurEquipe>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND (phase = @phase OR phase=@phase2)",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.AttenteJoueur });
                    command.Parameters.Add(new SQLiteParameter("@phase2", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.DoitRepondreOffre });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                            using (SQLiteCommand commandListJoueur = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe_joueurs " +
                                                                    " WHERE id_besoin = " + besoin.Id,
                                                                     dbRead.Item1))
                            {
                                using (SQLiteDataReader drListJOueurs = commandListJoueur.ExecuteReader())
                                {
                                    while (drListJOueurs.Read())
                                    {
                                        besoin.Joueurs.Add(Convert.ToInt32(drListJOueurs["id_joueur"]));
                                    }
                                    drListJOueurs.Close();
                                }
                            }
                            retour.Add(besoin);
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAllBesoinEquipeEnRechercheJeune");
                Monitoring.Exception(ex, nomMethod);
            }


            return retour;
        }

        /// <summary>
        /// The phase value 4 used here is the one CompterLesBesoinsDUneEquipeNonAnalyse leaves out
        /// of its count. The id order is whatever SQLite yields for DISTINCT, and a failure gives
        /// an empty list.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesEnBesoinDAnalyse()
        {
            List<int> retour = new List<int>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT DISTINCT id_equipe " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE phase = @phase ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    // These are teams that have at least one need in phase value 4. DISTINCT gives
                    // each team once.
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = (byte)4 });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["id_equipe"]));
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesEnBesoinDAnalyse");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This lists each team once that has at least one need in AttenteJoueur, the same phase
        /// RechercherAllBesoinEquipeEnRecherche then loads for one team. An empty list means either
        /// that no team is waiting or that the query failed.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesEnRechercheDeJoueurs()
        {
            List<int> retour = new List<int>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT DISTINCT id_equipe " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE phase = @phase ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.AttenteJoueur });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["id_equipe"]));
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesEnRechercheDeJoueurs");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// These are players already linked to one of the team's needs in PropositionProposee. The
        /// searches exclude them so the same player is not proposed twice.
        /// </summary>
        public static List<int> RechercheJoueurEnCoursDeProposition(int id_equipe)
        {
            List<int> retour = new List<int>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                string requete = " ";
                // The inner query selects the ids of the team's needs in PropositionProposee. The
                // outer DISTINCT returns a player only once even when several of those needs list
                // him.
                requete += " SELECT DISTINCT id_joueur " +
                                    " FROM DYN_besoin_equipe_joueurs " +
                                    " WHERE id_besoin IN " +
                                    " (SELECT id " +
                                    " FROM DYN_besoin_equipe " +
                                    " WHERE id_equipe = @id_equipe " +
                                    " AND phase = @phase) ";
                using (SQLiteCommand command = new SQLiteCommand(requete,
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Int32) { Value = EnumPhaseBesoinJoueurEquipe.PropositionProposee });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["id_joueur"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurEnCoursDeProposition");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This finds up to 10 free-agent ids for one need. Each Trad helper turns one field of bje
        /// into an SQL fragment before the connection is fetched, and the fragments are appended to
        /// the base conditions in a fixed order, ending with ORDER BY and LIMIT. A second pass
        /// loosens the average and value filters to a single bound, may drop the cursus condition,
        /// and sorts by best average instead of randomly. Any failure returns an empty list.
        /// </summary>
        public static List<int> RechercheJoueurBesoin(BesoinJoueurEquipe bje, List<int> listPays, int valeur, byte sexe, short annee, bool deuxiemePassage)
        {
            List<int> retour = new List<int>();
            try
            {
                string posteTrad = TradPoste(bje.Poste);
                string ageTrad = TradAge(bje.Age);
                // listPays is read only when bje.Etranger is 0. In that case it must not be null,
                // or the helper throws and this method returns an empty list through its catch.
                string etrangerTrad = TradEtranger(bje.Etranger, bje.Id_equipe, listPays, deuxiemePassage, bje);
                string prixTrad = TradPrix(valeur, bje.Moyenne, deuxiemePassage);
                string joueurEnCoursTrad = TradJoueurEnCours(bje.Id_equipe);
                string moyenneTrad = TradMoyenne(bje.Moyenne, deuxiemePassage);
                // The ordering fragment must come last, after every WHERE condition, because it
                // carries the LIMIT clause.
                string orderByLimit = TradOrderByLimit(deuxiemePassage);

                // The connection is fetched only after the helpers have run, because
                // TradJoueurEnCours has already used, and may have closed, its own connection.
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                // Base rules for a free agent: not retired, not in the retirement table, no team
                // (team_id 0), of the given sex, not injured, Pro status, and no signed contract
                // with this team.
                StringBuilder requete = new StringBuilder(" SELECT DISTINCT j.joueur_id " +
                                                            " FROM DYN_joueur as j " +
                                " WHERE j.retraite = @retraite " +
                                " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_retraite) " +
                                " AND j.team_id  = 0 " +
                                " AND j.sexe = @sexe " +
                                " AND j.blesse = @blessure " +
                                " AND j.statut = @statut " +
                                " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + (byte)EnumContrat.AccepteSignature + " AND id_equipe=" + bje.Id_equipe + ") " +
                                joueurEnCoursTrad + posteTrad + ageTrad + etrangerTrad + prixTrad + moyenneTrad + orderByLimit);
                // The SQL text is complete at this point. Only parameter values are added
                // afterwards, so the text and the bound names must be kept in step whenever a
                // fragment changes.
                using (SQLiteCommand command = new SQLiteCommand(requete.ToString(),
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = (byte)EnumJoueurStatus.Pro });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bje.Id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    // The parameter set must match the fragments chosen above. An average-based
                    // filter takes precedence over the value-based one.
                    if (moyenneTrad.Length > 0)
                    {
                        if (bje.MoyenneMax != 0.0)
                        {
                            // With a stored maximum, the band is taken as stored, from Moyenne to
                            // MoyenneMax, and a second pass does not widen it. For example, 11.0
                            // and 13.0 give 11.0 to 13.0 on a first pass; on a second pass
                            // TradMoyenne writes only the ceiling, so any average up to 13.0
                            // matches.
                            command.Parameters.Add(new SQLiteParameter("@moyenneInf", DbType.Double) { Value = bje.Moyenne });
                            command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.MoyenneMax });
                        }
                        else
                        {
                            // Without a maximum, the band is centred on the need's average. On a
                            // first pass the half-width is 0.375, so 12.0 gives 11.625 to 12.375.
                            // On a second pass the half-width is 0.775, so 12.0 gives 11.225 to
                            // 12.775. On a second pass TradMoyenne only emits the upper bound, so
                            // @moyenneInf is not referenced.
                            command.Parameters.Add(new SQLiteParameter("@moyenneInf", DbType.Double) { Value = bje.Moyenne - (0.375 + (deuxiemePassage ? 0.4 : 0.0)) });
                            command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.Moyenne + (0.375 + (deuxiemePassage ? 0.4 : 0.0)) });
                        }
                    }
                    else if (deuxiemePassage)
                    {
                        // On a second pass with no average, the full value is the only ceiling. A
                        // value of 1000 admits any free agent worth up to 1000, however cheap.
                        command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Double) { Value = valeur });
                    }
                    else
                    {
                        // On a first pass, the value band is ±7.5%. For example, a value of 1000
                        // gives 925 to 1075. On a second pass, TradPrix keeps only the upper bound
                        // @valeur, which is bound instead.
                        command.Parameters.Add(new SQLiteParameter("@valeur1", DbType.Double) { Value = valeur * 0.925 });
                        command.Parameters.Add(new SQLiteParameter("@valeur2", DbType.Double) { Value = valeur * 1.075 });
                    }
                    // Ids come back in the order set by the final fragment: random on a first
                    // pass, highest average first on a second pass.
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["joueur_id"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurBesoin");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        public static List<int> RechercheJoueurBesoinNBA(BesoinJoueurEquipe bje, List<int> listPays, int valeur, byte sexe, short annee, bool deuxiemePassage)
        {
            List<int> retour = new List<int>();
            try
            {
                string posteTrad = TradPoste(bje.Poste);
                string ageTrad = TradAge(bje.Age);
                string etrangerTrad = TradEtranger(bje.Etranger, bje.Id_equipe, listPays, deuxiemePassage, bje);
                string prixTrad = TradPrix(valeur, bje.Moyenne, deuxiemePassage);
                string joueurEnCoursTrad = TradJoueurEnCours(bje.Id_equipe);
                // This takes the whole need rather than only its average, because the choice
                // between floor-only and floor-plus-ceiling depends on Importance and MoyenneMax.
                string moyenneTrad = TradMoyenneNBA(bje, deuxiemePassage);
                string orderByLimit = TradOrderByLimitNBA(true);

                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                StringBuilder requete = new StringBuilder(" SELECT DISTINCT j.joueur_id " +
                                                            " FROM DYN_joueur as j " +
                                " WHERE j.retraite = @retraite " +
                                " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_retraite) " +
                                " AND j.team_id  = 0 " +
                                " AND j.sexe = @sexe " +
                                " AND j.blesse = @blessure " +
                                " AND j.statut = @statut " +
                                " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + (byte)EnumContrat.AccepteSignature + " AND id_equipe=" + bje.Id_equipe + ") " +
                                joueurEnCoursTrad + posteTrad + ageTrad + etrangerTrad + prixTrad + moyenneTrad + orderByLimit);

                using (SQLiteCommand command = new SQLiteCommand(requete.ToString(),
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = (byte)EnumJoueurStatus.Pro });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bje.Id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    command.Parameters.Add(new SQLiteParameter("@idCompetition", DbType.Int32) { Value = (int)EnumCompetition.NBA_REGULAR_SEASON });
                    if (moyenneTrad.Length > 0)
                    {
                        // A second pass lowers the floor by 0.5, so an average of 12.0 gives 11.5.
                        // A ceiling only appears in the SQL when Importance is 1 and MoyenneMax is
                        // set, as TradMoyenneNBA decides. The @moyenneSup values bound below for
                        // importance 2 (+1.5) and the default case (+0.7) are not referenced by
                        // that fragment.
                        command.Parameters.Add(new SQLiteParameter("@moyenneInf", DbType.Double) { Value = bje.Moyenne + (deuxiemePassage ? -0.5 : 0) });
                        if (bje.MoyenneMax != 0.0)
                        {
                            // A stored MoyenneMax is bound for every importance. For example,
                            // Moyenne 12 and MoyenneMax 14 with Importance 1 on a first pass keep
                            // averages from 12 to 14.
                            command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.MoyenneMax });
                        }
                        else
                        {
                            // Importance 1 binds no @moyenneSup here. This matches TradMoyenneNBA,
                            // which, when MoyenneMax is 0, writes only the lower bound.
                            switch (bje.Importance)
                            {
                                case 1:
                                break;
                                case 2:
                                command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.Moyenne + 1.5 });
                                break;
                                default:
                                command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.Moyenne + 0.7 });
                                break;
                            }
                        }
                    }
                    else if (deuxiemePassage)
                    {
                        command.Parameters.Add(new SQLiteParameter("@valeur", DbType.Double) { Value = valeur });
                    }
                    else
                    {
                        // This is the same ±7.5% value band as the general search. For example,
                        // 2000 gives 1850 to 2150, used only when the need has no average.
                        command.Parameters.Add(new SQLiteParameter("@valeur1", DbType.Double) { Value = valeur * 0.925 });
                        command.Parameters.Add(new SQLiteParameter("@valeur2", DbType.Double) { Value = valeur * 1.075 });
                    }
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["joueur_id"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurBesoinNBA");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        //partie jeune

        public static List<int> RechercheJoueurJeuneBesoin(EquipeClub equipe, BesoinJoueurEquipe besoinJoueurEquipe, List<int> paysQuiCompose, byte sexe, int age_max, int age_min, Competition competition, double moyenne_min, double moyenne_max, bool deuxiemePassage)
        {
            List<int> retour = new List<int>();
            try
            {
                string posteTrad = TradPoste(besoinJoueurEquipe.Poste);
                string ageTrad = TradAgeJeune(competition, age_max, age_min);
                string etrangerTrad = TradEtranger(besoinJoueurEquipe.Etranger, besoinJoueurEquipe.Id_equipe, paysQuiCompose, deuxiemePassage, besoinJoueurEquipe);
                string joueurEnCoursTrad = TradJoueurEnCours(besoinJoueurEquipe.Id_equipe);
                // This overload returns both bounds whatever its arguments, so the Length test
                // further down always passes. For example, moyenne_min 8 and moyenne_max 12 keep
                // averages from 8 to 12 inclusive.
                string moyenneTrad = TradMoyenne(moyenne_min, moyenne_max);
                string orderByLimit = TradOrderByLimitJeune(besoinJoueurEquipe, deuxiemePassage);

                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                // The contract subquery is tied to the outer row through id_joueur=joueur_id. A
                // player is therefore left out as soon as any DYN_contrat row for him has accepte
                // 1, whatever team it names, unlike the team-specific check in
                // RechercheJoueurBesoin.
                StringBuilder requete = new StringBuilder(" SELECT DISTINCT j.joueur_id " +
                                                            " FROM DYN_joueur as j " +
                                " WHERE j.retraite = @retraite " +
                                " AND  j.team_id  = 0 " +
                                " AND  j.sexe = @sexe " +
                                " AND  j.blesse = @blessure " +
                                " AND  j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte=" + (byte)1 + " AND id_joueur=joueur_id) " +
                                " AND  j.statut = @statut " +
                                joueurEnCoursTrad + posteTrad + ageTrad + etrangerTrad + moyenneTrad + orderByLimit);

                using (SQLiteCommand command = new SQLiteCommand(requete.ToString(),
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    // Status is compared with the literal 1 here, while the other searches bind
                    // EnumJoueurStatus.Pro. Both forms have to be changed together if the status
                    // rule changes.
                    command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = (byte)1 });
                    if (moyenneTrad.Length > 0)
                    {
                        command.Parameters.Add(new SQLiteParameter("@moyenneInf", DbType.Double) { Value = moyenne_min });
                        command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = moyenne_max });
                    }

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["joueur_id"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurJeuneBesoin");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        //partie trade

        public static List<int> RechercheJoueurBesoinTrade(BesoinJoueurEquipe bje, int valeur, byte sexe, short annee, bool seulementJoueursDisposPourTrades)
        {
            List<int> retour = new List<int>();
            try
            {
                string posteTrad = TradPoste(bje.Poste);
                string ageTrad = TradAge(bje.Age);
                // Trade searches never filter on value, so the @valeur1/@valeur2 branch below does
                // not run.
                string prixTrad = "";
                // With second set to false, a need average of 14.0 gives a band of 13.625 to
                // 14.375, bound below. A need with Moyenne 0 gets no average filter at all.
                string moyenneTrad = TradMoyenne(bje.Moyenne, false);

                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                // Candidates are players under a contract row with accepte 0 that did not start
                // this season. Their team's championship_id must equal NBA_REGULAR_SEASON. They
                // cannot be on the requesting team and cannot be free (team 0).
                using (SQLiteCommand command = new SQLiteCommand(" SELECT DISTINCT j.joueur_id " +
                                                                    " FROM DYN_joueur as j, DYN_equipe as e, DYN_contrat as c " +
                                                                    " WHERE e.championnat_id = @champ " +
                                                                    " AND e.id_equipe = c.id_equipe" +
                                                                    " AND j.joueur_id = c.id_joueur" +
                                                                    " AND c.accepte = @accepte " +
                                                                    " AND j.retraite = @retraite " +
                                                                    " AND j.team_id  NOT IN ( @id_equipe, 0) " +
                                                                    " AND j.sexe = @sexe " +
                                                                    " AND j.blesse=@blessure " +
                                                                    " AND j.statut = @statut " +
                                                                    " AND c.debut_annee != @annee " +
                                                                    (seulementJoueursDisposPourTrades ? " AND j.disponibilite_transfert = " + (byte)EnumTransferAvailability.Trade + " " : " AND j.disponibilite_transfert != " + (byte)EnumTransferAvailability.NotAvailable + " ") +
                                                                    posteTrad + ageTrad + prixTrad + moyenneTrad +
                                                                    " ORDER BY RANDOM () LIMIT 10 ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@retraite", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@sexe", DbType.Byte) { Value = sexe });
                    command.Parameters.Add(new SQLiteParameter("@statut", DbType.Byte) { Value = (byte)EnumJoueurStatus.Pro });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bje.Id_equipe });
                    // @champ limits the owning team to NBA_REGULAR_SEASON. That team is matched
                    // through the contract's id_equipe, not through j.team_id.
                    command.Parameters.Add(new SQLiteParameter("@champ", DbType.Int32) { Value = (int)EnumCompetition.NBA_REGULAR_SEASON });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@excep1", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_B });
                    command.Parameters.Add(new SQLiteParameter("@excep2", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_A });
                    command.Parameters.Add(new SQLiteParameter("@excep3", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_NBA });
                    command.Parameters.Add(new SQLiteParameter("@excep4", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Amateur });

                    // Ajout des parametres
                    if (moyenneTrad.Length > 0)
                    {
                        command.Parameters.Add(new SQLiteParameter("@moyenneInf", DbType.Double) { Value = bje.Moyenne - 0.375 });
                        command.Parameters.Add(new SQLiteParameter("@moyenneSup", DbType.Double) { Value = bje.Moyenne + 0.375 });
                    }
                    if (prixTrad.Length > 0)
                    {
                        command.Parameters.Add(new SQLiteParameter("@valeur1", DbType.Double) { Value = valeur * 0.85 });
                        command.Parameters.Add(new SQLiteParameter("@valeur2", DbType.Double) { Value = valeur * 1.15 });
                    }
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // A player with several qualifying contract rows appears only once,
                            // thanks to the DISTINCT in the query.
                            retour.Add(Convert.ToInt32(dr["joueur_id"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheJoueurBesoinTrade");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This looks inside the team's own roster for pairs of players whose combined value is
        /// close to valeur, and returns up to 10 random pairs as TupleRecruitmentTrade objects.
        /// Both players must be uninjured and not NotAvailable, and must hold a contract row with
        /// accepte 0 that did not start in annee. A failure gives an empty list.
        /// </summary>
        public static List<TupleRecruitmentTrade> RechercheDeuxJoueurTradeEquipe(int id_equipe, byte poste, int valeur, short annee)
        {
            List<TupleRecruitmentTrade> retour = new List<TupleRecruitmentTrade>();
            try
            {
                // true makes the position fragment use the alias j1, which this query defines.
                // With false it would name j, an alias that does not exist in this query.
                string posteTrad = TradPosteNonRecherche(poste, true);

                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                // The pair condition only requires different ids, so each pair can come back in
                // both orders (a,b) and (b,a); DISTINCT does not merge them. The position filter
                // from TradPosteNonRecherche applies to j1 only.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT DISTINCT j1.joueur_id as id_j1, j2.joueur_id as id_j2 " +
                                                                    " FROM DYN_joueur as j1, DYN_joueur as j2 " +
                                                                    " , DYN_contrat as c1 ON c1.id_joueur = j1.joueur_id AND c1.accepte = @accepte AND c1.debut_annee != @annee " +
                                                                    " , DYN_contrat as c2 ON c2.id_joueur = j2.joueur_id AND c2.accepte = @accepte AND c2.debut_annee != @annee" +
                                                                    " WHERE j1.team_id = @id_equipe " +
                                                                    " AND j1.team_id = j2.team_id " +
                                                                    " AND j1.joueur_id != j2.joueur_id " +
                                                                    " AND j1.blesse = @blessure " +
                                                                    " AND j2.blesse = @blessure2 " +
                                                                    posteTrad +
                                                                    " AND (j1.joueur_valeur + j2.joueur_valeur) >= @valeur1 " +
                                                                    " AND (j1.joueur_valeur + j2.joueur_valeur) <= @valeur2 " +
                                                                    " AND j1.disponibilite_transfert != " + (byte)EnumTransferAvailability.NotAvailable + " " +
                                                                    " AND j2.disponibilite_transfert != " + (byte)EnumTransferAvailability.NotAvailable + " " +
                                                                    " ORDER BY RANDOM () LIMIT 10 ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@blessure2", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@excep1", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_B });
                    command.Parameters.Add(new SQLiteParameter("@excep2", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_A });
                    command.Parameters.Add(new SQLiteParameter("@excep3", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_NBA });
                    command.Parameters.Add(new SQLiteParameter("@excep4", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Amateur });
                    // Ajout des parametres

                    command.Parameters.Add(new SQLiteParameter("@valeur1", DbType.Double) { Value = valeur * 0.7 });
                    // For a pair, the combined value must fall within ±30% of the target. For
                    // example, 1000 gives 700 to 1300.
                    command.Parameters.Add(new SQLiteParameter("@valeur2", DbType.Double) { Value = valeur * 1.3 });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each row becomes one pair holding j1 first and j2 second, in the
                            // order the random sort produced.
                            retour.Add(new TupleRecruitmentTrade(Convert.ToInt32(dr["id_j1"]), Convert.ToInt32(dr["id_j2"])));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheDeuxJoueurTradeEquipe");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// This looks inside the team itself for up to 10 random single players to offer. Each
        /// player must be uninjured, not NotAvailable, hold a contract row with accepte 0 not
        /// started in annee, miss the needed position, and be worth within ±30% of valeur. For
        /// example, 1000 gives 700 to 1300.
        /// </summary>
        public static List<int> RechercheUnJoueurTradeEquipe(int id_equipe, byte poste, int valeur, short annee)
        {
            List<int> retour = new List<int>();
            try
            {
                // false gives the alias j, which is the alias this single-table query uses.
                string posteTrad = TradPosteNonRecherche(poste, false);

                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                // The subquery uses LIMIT 3,1 to read the team's fourth-highest average. With
                // averages 20, 18, 16, 15 and 12, only players at 15 or below qualify. A team with
                // fewer than four players makes the subquery return NULL, so no player passes the
                // comparison.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT DISTINCT j.joueur_id " +
                                                                    " FROM DYN_joueur as j , DYN_contrat as c ON c.id_joueur = j.joueur_id AND c.accepte = @accepte AND c.debut_annee != @annee" +
                                                                    " WHERE j.team_id = @id_equipe " +
                                                                    " AND j.blesse = @blessure " +
                                                                    " AND j.moyenne <= (SELECT moyenne FROM DYN_joueur WHERE team_id = @id_equipe ORDER BY moyenne DESC LIMIT 3,1) " +
                                                                    " AND j.disponibilite_transfert != " + (byte)EnumTransferAvailability.NotAvailable + " " +
                                                                    posteTrad +
                                                                    " AND j.joueur_valeur >= @valeur1 " +
                                                                    " AND j.joueur_valeur <= @valeur2 " +
                                                                    " ORDER BY RANDOM () LIMIT 10 ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@annee", DbType.Int16) { Value = annee });
                    command.Parameters.Add(new SQLiteParameter("@accepte", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@blessure", DbType.Byte) { Value = (byte)0 });
                    command.Parameters.Add(new SQLiteParameter("@excep1", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_B });
                    command.Parameters.Add(new SQLiteParameter("@excep2", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Pro_A });
                    command.Parameters.Add(new SQLiteParameter("@excep4", DbType.Byte) { Value = (byte)EnumExcepTransfert.License_Amateur });
                    // Ajout des parametres

                    command.Parameters.Add(new SQLiteParameter("@valeur1", DbType.Double) { Value = valeur * 0.7 });
                    command.Parameters.Add(new SQLiteParameter("@valeur2", DbType.Double) { Value = valeur * 1.3 });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            retour.Add(Convert.ToInt32(dr["joueur_id"]));
                        }
                        dr.Close();
                    }
                }

                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheUnJoueurTradeEquipe");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        //Fin du trade

        public static List<BesoinJoueurEquipe> RechercheBesoinEquipeAttenteJoueur(int id_equipe)
        {
            List<BesoinJoueurEquipe> retour = new List<BesoinJoueurEquipe>();
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND phase = @phase ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.PropositionProposee });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                            using (SQLiteCommand commandListJoueur = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe_joueurs " +
                                                                    " WHERE id_besoin = " + besoin.Id,
                                                                     dbRead.Item1))
                            {
                                using (SQLiteDataReader drListJOueurs = commandListJoueur.ExecuteReader())
                                {
                                    while (drListJOueurs.Read())
                                    {
                                        besoin.Joueurs.Add(Convert.ToInt32(drListJOueurs["id_joueur"]));
                                    }
                                    drListJOueurs.Close();
                                }
                            }

                            retour.Add(besoin);
                        }
                        dr.Close();
                    }
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheBesoinEquipeAttenteJoueur");
                Monitoring.Exception(ex, nomMethod);
            }


            return retour;
        }

        /// <summary>
        /// For example, three needs with prix 100, 250 and 0 give 350. A total above int.MaxValue
        /// makes Convert.ToInt32 throw, and the catch then logs it and returns 0.
        /// </summary>
        public static int RechercheSalairePrevuPourContratEnCours(int id_equipe)
        {
            int retour = 0;
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();

                // This sums prix over all of the team's needs, in every phase. IFNULL returns 0
                // when the team has none.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT IFNULL(SUM(prix),0) " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe ",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    retour = Convert.ToInt32(command.ExecuteScalar());
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheSalairePrevuPourContratEnCours");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }

        /// <summary>
        /// There is no ORDER BY, so when several of the team's needs list the player, which id
        /// comes back is not fixed.
        /// </summary>
        public static int RechercherLIdDuBesoin(int id_equipe, int id_joueur)
        {
            int retour = 0;
            try
            {
                DatabaseInfos dbRead = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand(" SELECT id " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur)",
                                                                 dbRead.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    // ExecuteScalar takes the first row only. With no match it returns null, which
                    // Convert.ToInt32 turns into 0, so 0 means "no need found".
                    retour = Convert.ToInt32(command.ExecuteScalar());
                }
                if (dbRead.Item2)
                {
                    dbRead.Item1.Close();
                }
            }
            catch (Exception ex)
            {
                string nomMethod = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLIdDuBesoin");
                Monitoring.Exception(ex, nomMethod);
            }

            return retour;
        }
        #endregion

        #region Modification


        /// <summary>
        /// This removes one player from the needs that list him. The number of needs touched
        /// depends on how many list him, across all teams. Nothing is returned, and a failure is
        /// only logged, so a partial run leaves some needs untouched.
        /// </summary>
        public static void UpdateBesoin_ContratAccepte(int id_joueur, int id_equipe = 0)
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                // The default id_equipe of 0 skips the team-specific deletion, so only the general
                // clean-up below runs.
                if (id_equipe != 0)
                {
                    using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id_equipe = @id_equipe " +
                                                                    " AND id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur) ",
                                                                 dbWrite.Item1))
                    {
                        command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                        command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                        using (SQLiteDataReader dr = command.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                                // When a team is given, the first need of that team that lists
                                // this player is deleted outright, together with its contracts and
                                // links. The loop below then handles needs of every other team
                                // that still list the player.
                                SupprimerBesoinParId(besoin.Id);
                            }
                            dr.Close();
                        }
                    }
                }
                // This query runs on every call and reads needs of every team, in any phase, that
                // still list the player. A need deleted just above no longer matches, because
                // SupprimerBesoinParId also removed its link rows.
                using (SQLiteCommand command = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe " +
                                                                    " WHERE id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur) ",
                                                                 dbWrite.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            BesoinJoueurEquipe besoin = new BesoinJoueurEquipe(dr);
                            // The full player list is loaded so the code can tell whether the need
                            // keeps other candidates once this player is removed.
                            using (SQLiteCommand commandListJoueur = new SQLiteCommand(" SELECT * " +
                                                                    " FROM DYN_besoin_equipe_joueurs " +
                                                                    " WHERE id_besoin = " + besoin.Id,
                                                                     dbWrite.Item1))
                            {
                                using (SQLiteDataReader drListJOueurs = commandListJoueur.ExecuteReader())
                                {
                                    while (drListJOueurs.Read())
                                    {
                                        besoin.Joueurs.Add(Convert.ToInt32(drListJOueurs["id_joueur"]));
                                    }
                                    drListJOueurs.Close();
                                }
                            }
                            // The accepted player is dropped from each need that listed him. A
                            // need whose list becomes empty goes back to AttenteJoueur with an
                            // unknown nationality and is rewritten. A need that still has other
                            // players is not persisted here; its link row for this player is
                            // removed by the DELETE that follows.
                            besoin.Joueurs.Remove(id_joueur);
                            // For example, a need listing players 5 and 9, with 9 accepted, keeps
                            // [5] and its row is not rewritten. A need listing only 9 becomes
                            // empty and is reset.
                            if (besoin.Joueurs.Count == 0)
                            {
                                besoin.Phase = EnumPhaseBesoinJoueurEquipe.AttenteJoueur;
                                besoin.Nationalite = (byte)NationaliteEquipeTrade.Unknown;
                                // The need already has an id, so PersistBesoinJoueurEquipe runs
                                // its UPDATE path. That path deletes the need's link rows and
                                // re-inserts none, because the list is empty.
                                PersistBesoinJoueurEquipe(besoin);
                            }
                        }
                        dr.Close();
                    }
                }
                // This must run after the loop. Otherwise the per-need player lists read above
                // would no longer contain this player. It removes his link rows from every need,
                // whatever the team or phase.
                using (SQLiteCommand commandDelete =
                                 new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                      " WHERE id_joueur=@id_joueur",
                                      dbWrite.Item1))
                {
                    commandDelete.Parameters.Add(new SQLiteParameter("@id_joueur", DbType.Int32) { Value = id_joueur });
                    commandDelete.ExecuteNonQuery();
                }

                if (dbWrite.Item2)
                {
                    // Write methods call resetCurrentSQLiteConnection instead of closing Item1
                    // directly, and only when Item2 says this call owns the connection.
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateBesoin_ContratAccepte"));
            }
        }

        /// <summary>
        /// This removes one need completely, in three separate statements, and no transaction is
        /// opened here. A failure part way is logged after the earlier deletes have already run.
        /// The id is concatenated into the SQL as an integer.
        /// </summary>
        public static void SupprimerBesoinParId(int id_besoin)
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                // Contracts are removed before the need and its links. A missing id simply deletes
                // nothing.
                using (SQLiteCommand commandContrat = new SQLiteCommand("DELETE FROM DYN_contrat " +
                                                                          "WHERE id_besoin_associe = " + id_besoin,
                                                                 dbWrite.Item1))
                {
                    commandContrat.ExecuteNonQuery();
                }
                // Contracts go first, then the need row, then its link rows, in the same order as
                // in DeleteBesoinEquipe(int).
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_besoin_equipe" +
                                                                 " WHERE id=" + id_besoin,
                                                                 dbWrite.Item1))
                {
                    command.ExecuteNonQuery();
                }
                using (SQLiteCommand commandListJoueur = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs" +
                                                                 " WHERE id_besoin=" + id_besoin,
                                                                 dbWrite.Item1))
                {
                    commandListJoueur.ExecuteNonQuery();
                }
                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerBesoinParId"));
            }
        }


        /// <summary>
        /// This inserts a new need when bje.Id is 0 and updates the stored row otherwise, then
        /// writes one link row per entry of bje.Joueurs. On insert, the new rowid is copied into
        /// bje.Id, so the caller's object carries its database id afterwards and a second call
        /// updates rather than inserts.
        /// </summary>
        public static void PersistBesoinJoueurEquipe(BesoinJoueurEquipe bje)
        {

            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                // The row write and all link-row inserts commit together at CommiterTransaction.
                // If an exception is thrown, the catch logs it and no commit is reached.
                SQLiteTransaction mySqlTransaction = Connexion_Bdd.CommencerTransaction();
                using (SQLiteCommand command = new SQLiteCommand("", dbWrite.Item1))
                {
                    // Id 0 marks a need that is not yet stored. Any other value is treated as an
                    // existing row id, and its link rows are rewritten even when no need row has
                    // that id.
                    if (bje.Id == 0)
                    {
                        command.CommandText = "INSERT INTO DYN_besoin_equipe " +
                                            "( id_equipe, " +
                                            "poste, " +
                                            "status, " +
                                            "prix, " +
                                            "age, " +
                                            "moyenne, " +
                                            "moyenne_max, " +
                                            "type, " +
                                            "etranger, " +
                                            " exception, " +
                                            "phase, " +
                                            "importance, " +
                                            "nationalite" +
                                            ")" +
                                            "VALUES " +
                                            "( @id_equipe, " +
                                            "@poste, " +
                                            "@status, " +
                                            "@prix, " +
                                            "@age, " +
                                            "@moyenne, " +
                                            "@moyenneMax, " +
                                            "@type, " +
                                            "@etranger, " +
                                            " @exception, " +
                                            "@phase, " +
                                            "@importance, " +
                                            "@nationalite" +
                                            ")";
                        command.Prepare();
                    }
                    else
                    {
                        // On update, the link rows are deleted first and then re-inserted from
                        // bje.Joueurs below. The in-memory list therefore fully replaces what is
                        // stored. An empty list leaves the need with no linked players.
                        using (SQLiteCommand commandList = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs" +
                                                                 " WHERE id_besoin = " + bje.Id,
                                                                 dbWrite.Item1))
                        {
                            commandList.ExecuteNonQuery();
                        }
                        // This sets every column, including phase and nationalite. The whole row
                        // is therefore overwritten from bje, not only the fields a caller changed.
                        command.CommandText = "UPDATE DYN_besoin_equipe " +
                                          " SET " +
                                          " id_equipe = @id_equipe, " +
                                          " poste = @poste, " +
                                          " status = @status, " +
                                          " prix = @prix ,  " +
                                          " age =@age , " +
                                          " moyenne= @moyenne, " +
                                          " moyenne_max=@moyenneMax, " +
                                          " type=@type, " +
                                          " etranger =@etranger , " +
                                          " phase = @phase, " +
                                          " exception = @exception, " +
                                          " importance = @importance , " +
                                          " nationalite = @nationalite " +
                                          "WHERE " +
                                          " id = @id ";
                        command.Prepare();
                        // @id is added only on this path, because the INSERT text has no @id.
                        command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = bje.Id });
                    }

                    // The same thirteen column parameters serve both statements, since INSERT and
                    // UPDATE use identical names for them.
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = bje.Id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@poste", DbType.Byte) { Value = bje.Poste });
                    command.Parameters.Add(new SQLiteParameter("@status", DbType.Byte) { Value = bje.Status });
                    command.Parameters.Add(new SQLiteParameter("@prix", DbType.Int32) { Value = bje.Prix });
                    command.Parameters.Add(new SQLiteParameter("@age", DbType.Byte) { Value = bje.Age });
                    // Averages are stored rounded to three decimals; for example, 12.34567 is
                    // stored as 12.346.
                    command.Parameters.Add(new SQLiteParameter("@moyenne", DbType.Double) { Value = Math.Round(bje.Moyenne, 3) });
                    command.Parameters.Add(new SQLiteParameter("@moyenneMax", DbType.Double) { Value = Math.Round(bje.MoyenneMax, 3) });
                    command.Parameters.Add(new SQLiteParameter("@type", DbType.Byte) { Value = bje.Type });
                    command.Parameters.Add(new SQLiteParameter("@exception", DbType.Byte) { Value = bje.Exception });
                    command.Parameters.Add(new SQLiteParameter("@etranger", DbType.Byte) { Value = bje.Etranger });
                    command.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = bje.Phase });
                    command.Parameters.Add(new SQLiteParameter("@importance", DbType.Byte) { Value = bje.Importance });
                    command.Parameters.Add(new SQLiteParameter("@nationalite", DbType.Byte) { Value = bje.Nationalite });

                    command.ExecuteNonQuery();
                    if (bje.Id == 0)
                    {
                        using (SQLiteCommand commandId = new SQLiteCommand("select last_insert_rowid()", dbWrite.Item1))
                        {
                            // last_insert_rowid() is connection-scoped and must run right after
                            // the INSERT, before any other insert on this connection. The id it
                            // returns is written back into bje.Id and used as id_besoin for the
                            // player rows below.
                            bje.Id = Convert.ToInt32(commandId.ExecuteScalar());
                        }
                    }
                }
                // One link row is written per listed player, with the need id, which is set by now
                // even for a new need.
                for (int i = 0; i < bje.Joueurs.Count; i++)
                {
                    // Need and player ids are concatenated as integers. A player listed twice in
                    // Joueurs produces two INSERT statements.
                    using (SQLiteCommand commandList = new SQLiteCommand("INSERT INTO DYN_besoin_equipe_joueurs (id_besoin, id_joueur) " +
                                                                         "VALUES(" + bje.Id + ", " + bje.Joueurs[i] + ")",
                                                                         dbWrite.Item1))
                    {
                        commandList.ExecuteNonQuery();
                    }
                }

                Connexion_Bdd.CommiterTransaction(mySqlTransaction);
                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistBesoinJoueurEquipe"));
            }
        }

        /// <summary>
        /// This removes the team's needs in AttenteJoueur and in phase value 4, together with their
        /// contracts and link rows. It first collects the matching ids, then deletes them with
        /// three IN lists. Needs in other phases, such as PropositionProposee, stay.
        /// </summary>
        public static void DeleteBesoinEquipe(int id_equipe)
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT id FROM DYN_besoin_equipe" +
                                                                 " WHERE id_equipe= @id_equipe " +
                                                                 " AND (phase = @phase1 OR phase = @phase2 )",
                                                                 dbWrite.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    command.Parameters.Add(new SQLiteParameter("@phase1", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.AttenteJoueur });
                    // Needs in AttenteJoueur or in phase value 4 are removed. Needs in any other
                    // phase are kept.
                    command.Parameters.Add(new SQLiteParameter("@phase2", DbType.Byte) { Value = (byte)4 });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        // A comma is written before every id except the first, which is tracked by
                        // cpt. For example, ids 4, 7 and 9 become "4,7,9".
                        StringBuilder chaine = new StringBuilder();
                        int cpt = 0;
                        while (dr.Read())
                        {
                            if (cpt > 0)
                                chaine.Append(",");

                            chaine.Append(Convert.ToInt32(dr["id"]));
                            cpt++;
                        }
                        // dr is closed before the deletes run on the same connection.
                        dr.Close();

                        // This is skipped when no need matches, so an empty "IN ()" list is never
                        // built.
                        if (cpt > 0)
                        {
                            string chainea = chaine.ToString();
                            // Contracts tied to these needs go first, then the needs, then their
                            // player links. The ids are integers read from the database and are
                            // concatenated directly.
                            using (SQLiteCommand commandContrat = new SQLiteCommand("DELETE FROM DYN_contrat " +
                                                                    "WHERE id_besoin_associe > 0 " +
                                                                    "AND id_besoin_associe IN (" + chainea + ")",
                                                                         dbWrite.Item1))
                            {
                                commandContrat.ExecuteNonQuery();
                            }
                            using (SQLiteCommand commandDelete = new SQLiteCommand("DELETE FROM DYN_besoin_equipe " +
                                                                      "WHERE id IN " +
                                                                      " (" + chainea + ")",
                                                                      dbWrite.Item1))
                            {
                                commandDelete.ExecuteNonQuery();
                            }
                            using (SQLiteCommand commandDelete = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                                                                     "WHERE id_besoin IN " +
                                                                                    " (" + chainea + ")",
                                                                                     dbWrite.Item1))
                            {
                                commandDelete.ExecuteNonQuery();
                            }
                        }
                    }
                }
                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteBesoinEquipe"));
            }
        }

        /// <summary>
        /// trade.IdBesoin names the need that the trade served. On success, the need and its links
        /// are deleted while DYN_contrat rows are left as they are. On failure, the need returns to
        /// AttenteJoueur with nationality Unknown and no candidates, so
        /// RechercherAllBesoinEquipeEnRecherche picks it up again.
        /// </summary>
        public static void UpdateBesoinEquipeTrade(Trade_NBA trade, bool a_reussi)
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                if (a_reussi)
                {
                    // Both statements run in one command. On success, the need and its player
                    // links disappear entirely.
                    using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_besoin_equipe WHERE id = @id; " +
                                                                      "DELETE FROM DYN_besoin_equipe_joueurs WHERE id_besoin=" + trade.IdBesoin + ";",
                                                                     dbWrite.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = trade.IdBesoin });
                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    // The update command is built here but runs only after the link rows below are
                    // deleted.
                    using (SQLiteCommand commandUpdate = new SQLiteCommand("UPDATE DYN_besoin_equipe " +
                                                                         " SET  phase = @phase, " +
                                                                         " nationalite = @nation " +
                                                                         " WHERE id = @id ",
                                                                         dbWrite.Item1))
                    {
                        commandUpdate.Prepare();
                        commandUpdate.Parameters.Add(new SQLiteParameter("@phase", DbType.Byte) { Value = EnumPhaseBesoinJoueurEquipe.AttenteJoueur });
                        commandUpdate.Parameters.Add(new SQLiteParameter("@nation", DbType.Byte) { Value = (byte)NationaliteEquipeTrade.Unknown });
                        commandUpdate.Parameters.Add(new SQLiteParameter("@id", DbType.Int32) { Value = trade.IdBesoin });
                        // The links are cleared before the phase reset executes. The need then
                        // waits for players again with an empty list.
                        using (SQLiteCommand commandList = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                                  " WHERE id_besoin =  " + trade.IdBesoin,
                                                  dbWrite.Item1))
                        {
                            commandList.ExecuteNonQuery();
                        }
                        commandUpdate.ExecuteNonQuery();
                    }
                }

                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateBesoinEquipeTrade"));
            }
        }

        /// <summary>
        /// This overload deletes the needs in one given phase and their links, but unlike the other
        /// overload it leaves DYN_contrat rows pointing at them.
        /// </summary>
        public static void DeleteBesoinEquipe(int id_equipe, byte phase)
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT id FROM DYN_besoin_equipe" +
                                                                 " WHERE id_equipe= @id_equipe " +
                                                                 " AND phase = @phase1",
                                                                 dbWrite.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", DbType.Int32) { Value = id_equipe });
                    // Any phase byte can be given. One with no matching need leaves cpt at 0, and
                    // nothing is deleted.
                    command.Parameters.Add(new SQLiteParameter("@phase1", DbType.Byte) { Value = phase });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        StringBuilder chaine = new StringBuilder();
                        int cpt = 0;
                        while (dr.Read())
                        {
                            if (cpt > 0)
                                chaine.Append(",");

                            chaine.Append(Convert.ToInt32(dr["id"]));
                            cpt++;
                        }
                        dr.Close();

                        if (cpt > 0)
                        {
                            string chainea = chaine.ToString();
                            using (SQLiteCommand commandDelete = new SQLiteCommand("DELETE FROM DYN_besoin_equipe " +
                                                                      "WHERE id IN (" + chainea + ")",
                                                                      dbWrite.Item1))
                            {
                                commandDelete.ExecuteNonQuery();
                            }
                            using (SQLiteCommand commandDelete = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                      "WHERE id_besoin IN (" + chainea + ")",
                                      dbWrite.Item1))
                            {
                                commandDelete.ExecuteNonQuery();
                            }
                        }
                    }
                }
                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeleteBesoinEquipe"));
            }
        }

        /// <summary>
        /// Nothing is returned, and a failure is only logged, so callers cannot tell whether the
        /// tables were emptied.
        /// </summary>
        public static void ViderTable()
        {
            try
            {
                DatabaseInfos dbWrite = Connexion_Bdd.getCurrentSQLiteConnection();
                // This wipes every need and every link row for all teams. Contracts referencing
                // needs are not touched.
                using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_besoin_equipe;" +
                                                                  " DELETE FROM DYN_besoin_equipe_joueurs;",
                                                                  dbWrite.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (dbWrite.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ViderTable"));
            }
        }
        #endregion

        #region Transformation
        /// <summary>
        /// For example, poste 3 returns " AND  j.aptitude_ailier = 100". The fragment assumes the
        /// alias j used by the free-agent and trade searches.
        /// </summary>
        private static string TradPoste(byte poste)
        {

            // Position codes 1 to 5 each require an aptitude of exactly 100 for that position. 0
            // means any position.
            if (poste > 0)
            {
                string posteTrad = " AND ";
                switch (poste)
                {
                    case 1:
                    posteTrad += " j.aptitude_meneur =  " + (byte)100;
                    break;
                    case 2:
                    posteTrad += " j.aptitude_arriere = " + (byte)100;
                    break;
                    case 3:
                    posteTrad += " j.aptitude_ailier = " + (byte)100;
                    break;
                    case 4:
                    posteTrad += " j.aptitude_interieur = " + (byte)100;
                    break;
                    case 5:
                    posteTrad += " j.aptitude_pivot = " + (byte)100;
                    break;
                }
                return posteTrad;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// For example, poste 2 with deuxJoueur set returns " AND  j1.aptitude_arriere != 100". The
        /// alias must match the one in the calling query.
        /// </summary>
        private static string TradPosteNonRecherche(byte poste, bool deuxJoueur)
        {
            // This is the inverse of TradPoste: it keeps players whose aptitude for the needed
            // position is not 100, so the players offered in a trade are not those who fill the
            // need.
            if (poste == 0)
                return string.Empty;
            else
            {
                string posteTrad = " AND ";
                string prefixe = deuxJoueur ? " j1." : " j.";
                switch (poste)
                {
                    case 1:
                    posteTrad += prefixe + "aptitude_meneur !=  " + (byte)100;
                    break;
                    case 2:
                    posteTrad += prefixe + "aptitude_arriere != " + (byte)100;
                    break;
                    case 3:
                    posteTrad += prefixe + "aptitude_ailier != " + (byte)100;
                    break;
                    case 4:
                    posteTrad += prefixe + "aptitude_interieur != " + (byte)100;
                    break;
                    case 5:
                    posteTrad += prefixe + "aptitude_pivot != " + (byte)100;
                    break;
                }
                return posteTrad;
            }
        }


        private static string TradAge(byte age)
        {
            // ageTrad starts as " AND ", and each known code appends its condition. Code 0
            // replaces the text with a single space so no dangling AND remains.
            string ageTrad = " AND ";
            switch (age)
            {
                case 0:
                // Age code 0 means no filter, 1 means up to 23, 3 means 24 to 33, and 2 means 34
                // and over. Codes 2 and 3 are not in numeric age order.
                ageTrad = " ";
                break;
                case 1:
                ageTrad += " j.age <= 23 ";
                break;
                case 3:
                ageTrad += " (j.age > 23 AND j.age < 34) ";
                break;
                case 2:
                ageTrad += " j.age >= 34 ";
                break;
            }
            return ageTrad;
        }

        /// <summary>
        /// In the branch without a cursus, age_min 16 and age_max 18 give " AND age&gt;=16  AND age
        /// &lt;= 18 ", inclusive at both ends. The column names carry no alias, which works because
        /// DYN_joueur is the only table in the youth query.
        /// </summary>
        private static string TradAgeJeune(Competition competition, int age_max, int age_min)
        {
            string ageTrad = " AND ";
            if (competition.Regles.AUnCursus)
            {
                // For competitions with a cursus, age_min and age_max are ignored. Instead,
                // players already having a cursus row for this competition are excluded.
                ageTrad += "joueur_id NOT IN (SELECT id_joueur FROM DYN_joueur_cursus WHERE id_competition=" + competition.Id + ") " ;
            }
            else
            {
                ageTrad += "age>=" + age_min + " " +
                         " AND age <= " + age_max + " ";
            }
            return ageTrad;
        }

        private static string TradEtranger(byte etranger, int id_equipe, List<int> listPays, bool second_passage, BesoinJoueurEquipe besoin)
        {
            string etrangerTrad = " AND ";
            switch (etranger)
            {
                case 0:
                // With an empty listPays, the text becomes "( )" after the trailing character is
                // dropped. A null listPays throws here, and the calling search's catch handles it.
                string listPaysString = "( ";
                for (int i = 0; i < listPays.Count; i++)
                {
                    listPaysString += listPays[i] + " ,";
                }
                // Substring drops the trailing comma before the list is closed. For example,
                // countries [3, 7] become "( 3 ,7  )", which is used against both nationality
                // columns.
                listPaysString = listPaysString.Substring(0, listPaysString.Length - 1) + " )";
                etrangerTrad = etrangerTrad + " ( j.nationalite IN " + listPaysString + " OR j.nationalite_bis IN " + listPaysString + " ) ";
                break;
                case 1:
                // This nationality id is written directly into the SQL text, unlike the bound
                // parameters. Codes 1 and 4 have to be changed together.
                int id_nationalite = 2;
                etrangerTrad = etrangerTrad + " j.nationalite <> " + id_nationalite + " AND j.nationalite_bis <> " + id_nationalite + " ";
                break;
                case 4:
                int id_nationalite2 = 2;
                etrangerTrad = etrangerTrad + " ( j.nationalite = " + id_nationalite2 + " OR j.nationalite_bis = " + id_nationalite2 + " ) ";
                break;
                case 2:
                // Code 2 applies no nationality condition. Codes 0 and 4 require a match on either
                // nationality column. Code 1 requires both columns to differ from 2.
                etrangerTrad = " ";
                break;
                case 3:
                // This fragment uses @idCompetition, so the command running it must bind that
                // parameter. Of the search methods in this class, only RechercheJoueurBesoinNBA
                // binds it. On a second pass with a need average of 10 or less, the cursus
                // condition is dropped and an empty string is returned instead of " AND ...".
                if (!second_passage || besoin.Moyenne > 10)
                    etrangerTrad += " (SELECT IFNULL(annees_effectuees,0) FROM DYN_joueur_cursus WHERE id_joueur=j.joueur_id AND id_competition=@idCompetition) > 0   ";
                else
                    etrangerTrad = "";
                break;
            }
            return etrangerTrad;
        }

        private static string TradPrix(double valeur, double moyenne, bool second)
        {
            string prixTrad = "";
            // A price filter is written only when the need has no average (0). With an average
            // set, selection goes through TradMoyenne and the player's value is not constrained.
            if (moyenne == 0 & second)
            {
                prixTrad = " AND j.joueur_valeur <= @valeur ";
            }
            else if (moyenne == 0)
            {
                prixTrad = " AND j.joueur_valeur >= @valeur1 AND j.joueur_valeur <= @valeur2 ";
            }
            return prixTrad;
        }

        private static string TradPrixTrade(double prix)
        {
            string prixTrad = "";
            if (prix != 0)
            {
                prixTrad = " AND j.joueur_valeur >= @valeur1 AND j.joueur_valeur <= @valeur2 ";
            }
            return prixTrad;
        }

        /// <summary>
        /// RechercheJoueurBesoin passes its pass flag here. RechercheJoueurBesoinTrade always
        /// passes false, so trade searches always get both bounds when the need has an average.
        /// </summary>
        private static string TradMoyenne(double moyenne, bool second)
        {
            string moyenneTrad = string.Empty;
            // First pass: both bounds. Second pass: only the ceiling, so any weaker player
            // qualifies. An average of 0 adds no condition at all.
            if (moyenne != 0 && !second)
            {
                moyenneTrad = " AND j.moyenne >= @moyenneInf " +
                              " AND j.moyenne <= @moyenneSup ";
            }
            else if (moyenne != 0 & second)
            {
                moyenneTrad = " AND j.moyenne <= @moyenneSup ";
            }
            return moyenneTrad;
        }

        /// <summary>
        /// For a need with Moyenne 12, Importance 1 and MoyenneMax 14, a first pass gives both
        /// bounds, 12 to 14. With Importance 2, the same need gets only the floor of 12. Any second
        /// pass gives only the floor, which the caller lowers to 11.5.
        /// </summary>
        private static string TradMoyenneNBA(BesoinJoueurEquipe bje, bool second)
        {
            string moyenneTrad = string.Empty;
            if (bje.Moyenne != 0 && !second)
            {
                // With importance other than 1, or with no maximum, only a floor is used, so
                // stronger players always qualify.
                if (bje.Importance != 1 || bje.MoyenneMax == 0.0)
                    moyenneTrad = " AND j.moyenne >= @moyenneInf ";
                else
                    moyenneTrad = " AND j.moyenne >= @moyenneInf AND j.moyenne <= @moyenneSup ";
            }
            else if (bje.Moyenne != 0 & second)
            {
                moyenneTrad = " AND j.moyenne >= @moyenneInf ";
            }
            return moyenneTrad;
        }

        private static string TradMoyenne(double moyenne_min, double moyenne_max)
        {
            string moyenneTrad = string.Empty;
            moyenneTrad = " AND j.moyenne >= @moyenneInf " +
                              " AND j.moyenne <= @moyenneSup ";
            return moyenneTrad;
        }
        private static string TradOrderByLimit(bool second)
        {
            string retour = "";
            // The first pass samples 10 matches at random. The second pass takes the 10 best
            // averages. Callers get at most 10 ids either way.
            if (!second)
                retour += " ORDER BY RANDOM () LIMIT 10 ";
            else
                retour += " ORDER BY moyenne DESC LIMIT 10";
            return retour;
        }
        private static string TradOrderByLimitNBA(bool second)
        {
            string retour = "";
            // The ordering is always by best average, whatever the argument.
            retour += " ORDER BY moyenne DESC LIMIT 10";
            return retour;
        }
        /// <summary>
        /// The passes are reversed compared with TradOrderByLimit: here the second pass is random,
        /// and the first pass sorts by best average after skipping bje.Prix rows. For example, Prix
        /// 20 gives LIMIT 20,10, that is ranks 21 to 30 by average, while Prix 0 gives the top 10.
        /// </summary>
        private static string TradOrderByLimitJeune(BesoinJoueurEquipe bje, bool second)
        {
            string retour = "";
            if (second)
                retour += " ORDER BY RANDOM () LIMIT 10 ";
            else
                retour += " ORDER BY moyenne DESC LIMIT " + bje.Prix + ",10";
            return retour;
        }


        /// <summary>
        /// The NOT IN list is built from the ids returned by the proposal query. The excluded
        /// players are therefore those linked to this team's needs in PropositionProposee at the
        /// moment the search runs.
        /// </summary>
        private static string TradJoueurEnCours(int id_equipe)
        {
            string retour = "";
            // This runs its own query, and so gets and possibly closes a connection, before the
            // calling search method fetches its connection. It must be called before the main
            // command is built.
            List<int> listEnCours = RechercheJoueurEnCoursDeProposition(id_equipe);
            if (listEnCours.Count > 0)
            {
                retour = " AND j.joueur_id NOT IN ( ";
                for (int i = 0; i < listEnCours.Count; i++)
                {
                    retour += listEnCours[i] + " ,";
                }
                // This builds the same kind of list as in TradEtranger. For example, [12, 15]
                // becomes " AND j.joueur_id NOT IN ( 12 ,15  )". With no player under proposal, an
                // empty string is returned and nothing is excluded.
                retour = retour.Substring(0, retour.Length - 1) + " )";
            }
            return retour;
        }

        #endregion
        #endregion

    }
}

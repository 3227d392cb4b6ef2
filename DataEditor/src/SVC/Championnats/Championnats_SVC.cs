/*
 * Saves, deletes and looks up club championships, keeping the DYN_championnat table and the
 * in-memory lists of memoire_service in step. Persist chooses insert or update from
 * championnat.Id, passes text fields through String_Utils.CompressString when the database is
 * encrypted, then hands rules, phases, rewards and promotion/relegation lists to Championnats_DAO.
 * The lookups depend on CorrespondanceChampionnat mapping each championship Id to its index in
 * LChamp, which AjouterChampionnat and SupprimerChampionnat keep up to date. Other helpers build a
 * logo file path and resolve a competition from an id or a type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using LibBDD;
using LibDAO;
using LibDAO.Competitions;
using LibDAO.Competitions.Regles;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibTRANSVERSE.Helper;

using System.Data;
using System.Data.SQLite;

namespace DataEditor.SVC.Championnats
{
    public class Championnats_SVC
    {
        #region Locals

        private const string nomClasse = "Championnats_SVC";

        #endregion

        #region Public Methods

        /// <summary>
        /// Enregistre un championnat et ses règles.
        /// </summary>
        /// <param name="championnat"></param>
        /// <param name="connev"></param>
        public static void Persist(CompetitionClub championnat, SQLiteConnection connev)
        {
            try
            {
                // Promotions and relegations are read before anything is saved; both lists are
                // inserted at the end for new and existing championships alike.
                List<CompetitionRelegationPromotion> aListeProms = championnat.Regles.RechercherPromotions();
                List<CompetitionRelegationPromotion> aListeRelegs = championnat.Regles.RechercherRelegations();

                // Checked once per call; the result decides for every text parameter below whether
                // it goes through CompressString.
                var aIsBaseCrypted = Connexion_Bdd.IsDatabaseCrypted(connev);

                // An Id of 0 marks a championship that has no row in the database yet.
                if (championnat.Id == 0)
                {
                    //nouveau championnat

                    SQLiteParameter param1 = new SQLiteParameter("@nom_ligue", DbType.String);
                    param1.Value = aIsBaseCrypted ? String_Utils.CompressString(championnat.NomOrganisateur) : championnat.NomOrganisateur;
                    SQLiteParameter param2 = new SQLiteParameter("@abrevChamp", DbType.String);
                    param2.Value = aIsBaseCrypted ? String_Utils.CompressString(championnat.AbrevChamp) : championnat.AbrevChamp;
                    SQLiteParameter param3 = new SQLiteParameter("@nomChamp", DbType.String);
                    param3.Value = aIsBaseCrypted ? String_Utils.CompressString(championnat.NomCompetition) : championnat.NomCompetition;
                    SQLiteParameter param4 = new SQLiteParameter("@president", DbType.String); ;
                    param4.Value = aIsBaseCrypted ? String_Utils.CompressString(championnat.President) : championnat.President;
                    SQLiteParameter param5 = new SQLiteParameter("@abrevLogo", DbType.String);
                    param5.Value = aIsBaseCrypted ? String_Utils.CompressString(championnat.AbrevLogo) : championnat.AbrevLogo;
                    SQLiteParameter param6 = new SQLiteParameter("@fake", DbType.String);
                    // @fake and @nomChampOriginal both take NomCompetition, so a new championship
                    // starts with fake_name and nom_championnat_original equal to its name.
                    param6.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.NomCompetition) : championnat.NomCompetition;
                    SQLiteParameter param7 = new SQLiteParameter("@nomChampOriginal", DbType.String);
                    param7.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.NomCompetition) : championnat.NomCompetition;
                    // Numeric fields are joined into the SQL text while text fields go through the
                    // parameters; sous_ligue and joue are written as 0.
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_championnat "
                           + " (id_continent, championnat_pays, nom_ligue, abreviation_championnat, nom_championnat, nom_championnat_original, division, creation, president, abreviation_logo, sous_ligue, joue, reputation, sexe, fake_name, competition_associee, type_association, type_competition, categorie_age_competition) "
                           + " VALUES("
                           + championnat.IdContinent + "," + championnat.ChampionnatPays + ",@nom_ligue,@abrevChamp,@nomChamp,@nomChampOriginal," +
                           championnat.Division + "," + championnat.DateDeCreation + ",@president,@abrevLogo" +
                           ", 0, 0," + championnat.Reputation + "," + championnat.Sexe + ", @fake, " + championnat.IdCompetitionAssociee + ", " + championnat.TypeAssociation + ", " + championnat.TypeCompetition + "," + championnat.CategorieAgeCalendrier + ")"
                           , connev))
                    {

                        command.Parameters.Add(param1);
                        command.Parameters.Add(param2);
                        command.Parameters.Add(param3);
                        command.Parameters.Add(param4);
                        command.Parameters.Add(param5);
                        command.Parameters.Add(param6);
                        command.Parameters.Add(param7);
                        command.ExecuteNonQuery();
                    }
                    int id = 0;
                    // last_insert_rowid() gives the rowid of the latest insert on this connection,
                    // which becomes the championship Id.
                    using (SQLiteCommand command = new SQLiteCommand("select last_insert_rowid()  AS TEMPNAME", connev))
                    {
                        id = Convert.ToInt32(command.ExecuteScalar().ToString());
                    }
                    //info sur les phases
                    championnat.Regles.ListePhases[0].IdCompetition = id;
                    // Only the first two phases are given the new Id here, so ListePhases needs at
                    // least two entries; the promotion/relegation items are stamped as well before
                    // the DAO calls read them.
                    championnat.Regles.ListePhases[1].IdCompetition = id;
                    foreach (CompetitionRelegationPromotion item in championnat.Regles.ListeRelegationsPromotions)
                    {
                        item.IdCompetition = id;
                    }
                    // The Id is set before the rules, rewards, memory entry and phases are saved,
                    // so each is keyed by the new row id and the memory map points the new Id at
                    // its index in LChamp.
                    championnat.Id = id;
                    championnat.Regles.IdCompetition = id;
                    //les règles
                    Championnats_DAO.AjouterRegles(championnat.Regles);
                    //les recompenses
                    RecompensesInformations_DAO.PersisterRecompensesInformations(championnat.Regles.InformationsRecompenses);
                    //LeSVC
                    AjouterChampionnat(championnat);
                    //les phases
                    foreach (PhaseCompetition p in championnat.Regles.ListePhases)
                    {
                        // Phases are added only after the rules and the memory entry.
                        Championnats_DAO.AjouterPhase(p);
                    }
                }
                else
                {
                    //sinon c'est une reprise, on update la bdd

                    SQLiteParameter param1 = new SQLiteParameter("@nom_ligue", DbType.String);
                    // Same parameters as on insert except @nomChampOriginal, so an update leaves
                    // the original name unchanged.
                    param1.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.NomOrganisateur) : championnat.NomOrganisateur;
                    SQLiteParameter param2 = new SQLiteParameter("@abrevChamp", DbType.String);
                    param2.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.AbrevChamp) :championnat.AbrevChamp;
                    SQLiteParameter param3 = new SQLiteParameter("@nomChamp", DbType.String);
                    param3.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.NomCompetition) :championnat.NomCompetition;
                    SQLiteParameter param4 = new SQLiteParameter("@president", DbType.String);
                    param4.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.President) : championnat.President;
                    SQLiteParameter param5 = new SQLiteParameter("@abrevLogo", DbType.String);
                    param5.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.AbrevLogo) : championnat.AbrevLogo;
                    SQLiteParameter param6 = new SQLiteParameter("@fake", DbType.String);
                    param6.Value = (aIsBaseCrypted) ? String_Utils.CompressString(championnat.NomCompetition):championnat.NomCompetition;

                    // Every column is rewritten for the row with this Id; sous_ligue and joue are
                    // set back to 0 on each save.
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_championnat SET"
                        + " championnat_pays=" +championnat.ChampionnatPays + ",id_continent="+championnat.IdContinent+",nom_ligue=@nom_ligue,abreviation_championnat=@abrevChamp,nom_championnat=@nomChamp,"
                        + "division=" + championnat.Division + ""
                        + ",creation=" + championnat.DateDeCreation + ",president=@president,abreviation_logo=@abrevLogo"
                        + ",sous_ligue=0, joue = 0, reputation=" +championnat.Reputation + ""
                        + ",sexe=" + championnat.Sexe + ", competition_associee=" + championnat.IdCompetitionAssociee  + ",type_association=" + championnat.TypeAssociation + ", type_competition=" + championnat.TypeCompetition + ", categorie_age_competition = " + championnat.CategorieAgeCalendrier + ", fake_name=@fake " +
                        " WHERE id=" +championnat.Id + "", connev))
                    {

                        command.Parameters.Add(param1);
                        command.Parameters.Add(param2);
                        command.Parameters.Add(param3);
                        command.Parameters.Add(param4);
                        command.Parameters.Add(param5);
                        command.Parameters.Add(param6);
                        command.ExecuteNonQuery();
                    }

                    //on supprime les promotions relégations de la compétition puis on les rajoutera à la file
                    Championnats_DAO.SupprimerPromotionsRelegationsDeLaCompetition(championnat.Id);

                    //les règles existent déjà, on ne fait que mettre à jour
                    Championnats_DAO.PersisterRegles(championnat.Regles);
                    // Rules and phases already exist here, so they are updated through
                    // PersisterRegles and PersisterPhase instead of being added.
                    foreach (PhaseCompetition p in championnat.Regles.ListePhases)
                    {
                        Championnats_DAO.PersisterPhase(p);
                    }
                }
                //les promotions relégations
                Championnats_DAO.AjouterPromotions(aListeProms);
                // For an existing championship the earlier promotion and relegation rows were
                // deleted above, so this replaces the set instead of duplicating it.
                Championnats_DAO.AjouterRelegations(aListeRelegs);
            }
            catch (Exception ex)
            {
                // Failures are reported through calculs.Erreur and not rethrown; statements
                // already executed are not undone by this method.
                calculs.Erreur("Probleme pour persister un championnat," + ex.Message);
            }
        }

        /// <summary>
        /// Retourne le chemin avec le fichier du logo du championnat désiré, ou une chaîne vide s'il n'existe pas.
        /// </summary>
        /// <param name="abrev_logo"></param>
        /// <returns></returns>
        public static string GetLinkLogo(string abrev_logo)
        {
            // Builds a path in the folder of the executing assembly; abrev_logo "ABC" gives
            // ...\images\logos\Ligues\ABC.png.
            string chemin_fichier =
                     Path.GetDirectoryName(
                         (Assembly.GetExecutingAssembly().Location))
                     + @"\images\logos\Ligues\" + abrev_logo + ".png";
            if (File.Exists(chemin_fichier))
            {
                return chemin_fichier;
            }
            else
            {
                // Callers get an empty string when the file is missing and must check for it.
                return "";
            }
        }

        /// <summary>
        /// Ajout un championnat en mémoire
        /// </summary>
        /// <param name="aChamp">Le championnat à ajouter</param>
        public static void AjouterChampionnat(CompetitionClub aChamp)
        {
            memoire_service.LChamp.Add(aChamp);
            // Maps the Id to the index just appended; with 4 championships already in LChamp, the
            // new one sits at index 4.
            memoire_service.CorrespondanceChampionnat[aChamp.Id] = memoire_service.LChamp.Count - 1;
        }

        /// <summary>
        /// Supprime un championnat
        /// </summary>
        /// <param name="_mc">Le championnat à supprimer</param>
        /// <param name="connev">Connexion a la BdD</param>
        public static void SupprimerChampionnat(CompetitionClub _mc, SQLiteConnection connev)
        {
            try
            {
                // Deletes the championship row, then its rules, then detaches its teams by setting
                // their championnat_id to 0, so the teams themselves are kept.
                using (SQLiteCommand command1 = new SQLiteCommand("DELETE FROM DYN_championnat WHERE id=" + _mc.Id + "", connev))
                {
                    command1.ExecuteNonQuery();
                }

                using (SQLiteCommand command2 = new SQLiteCommand("DELETE FROM STA_competition_regles WHERE ligue_id=" + _mc.Id + "", connev))
                {
                    command2.ExecuteNonQuery();
                }

                using (SQLiteCommand command3 = new SQLiteCommand("UPDATE DYN_equipe SET championnat_id=0 WHERE championnat_id=" + _mc.Id + "", connev))
                {
                    command3.ExecuteNonQuery();
                }

                // After Remove, every later championship shifts down one place, so all mappings
                // are rewritten; removing index 1 of 3 moves the one at index 2 to index 1.
                memoire_service.CorrespondanceChampionnat[_mc.Id] = -1;
                memoire_service.LChamp.Remove(_mc);
                for (int i = 0; i < memoire_service.LChamp.Count; i++)
                {
                    memoire_service.CorrespondanceChampionnat[memoire_service.LChamp[i].Id] = i;
                }
            }
            catch (Exception e) 
            {
                // A failure in any statement skips the memory update, since the in-memory steps
                // come after the SQL.
                Monitoring.Exception(e, "SupprimerChampionnat");
            }
        }

        #region SurchargeLaCorrespondanceChampionnat...
        /// <summary>
        /// Recherche et retourne l'objet CompetitionClub depuis son Id.
        /// </summary>
        /// <param name="id">L'Id de la CompetitionCLub</param>
        /// <returns>La CompetitionClub trouvée</returns>
        public static CompetitionClub RechercherChampionnatClubParId(int id)
        {

            // Two-step lookup: Id to index, then index to championship; the Id must belong to a
            // championship currently in LChamp.
            return memoire_service.LChamp[memoire_service.CorrespondanceChampionnat[id]];

        }

        public static LibMETIER.Competitions.Competition RechercherChampionnatParId(int id)
        {
            // Ids below 10000 are looked up among club championships and the rest in the
            // international list; 42 goes to LChamp, 10003 to LChampInternational.
            if (id < 10000) return memoire_service.LChamp[memoire_service.CorrespondanceChampionnat[id]];
            else return memoire_service.LChampInternational[(int)memoire_service.CorrespondanceChampionnatInternational[id]];
        }

        /// <summary>
        /// Recherche et retourne l nom de la CompetitionCLub depuis son Id.
        /// </summary>
        /// <param name="id">L'Id de la CompetitionCLub</param>
        /// <returns>Le nom de la compétition trouvée</returns>
        public static string RechercherNomChampionnat(int id)
        {

            // Goes through the combined lookup, so international ids resolve too.
            return RechercherChampionnatParId(id).NomCompetition;
        }
        #endregion

        #region Recherche
        /// <summary>
        /// Recherche et retourne l'objet CompetitionClub.
        /// </summary>
        /// <returns>La liste des CompetitionClub</returns>
        public static List<CompetitionClub> RechercherTousLesChampionnats()
        {
            List<CompetitionClub> lc = new List<CompetitionClub>();
            try
            {
                for (int i = 0;i< memoire_service.LChamp.Count;i++)
                {
                    // Only championships with a ChampionnatPays above 0 are returned; on error the
                    // list built so far is returned after logging.
                    if(memoire_service.LChamp[i].ChampionnatPays > 0)
                    {
                        lc.Add(memoire_service.LChamp[i]);
                    }
                }
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, "Probleme pour rechercher tous les championnats, "+MethodInfoHelper.GetCurrentMethod("RechercherTousLesChampionnats"));
            }
            return lc;
        }

        /// <summary>
        /// Recherche et retourne les compétitions associées a un pays donné
        /// </summary>
        /// <param name="id_pays">Le pays en question</param>
        /// <param name="id_exclue">Le championnat a exclure du résultat</param>
        /// <returns>La liste des CompetitionCLub</returns>
        public static List<CompetitionClub> RechercherChampionnatsParPays(int id_pays, int sexe, int id_exclue, byte categorie_age)
        {
            List<CompetitionClub> lc = new List<CompetitionClub>();
            try
            {
                for (int i=0;i<memoire_service.LChamp.Count;i++)
                {
                    // All four criteria must match; an id_exclue that matches no Id excludes
                    // nothing.
                    if(memoire_service.LChamp[i].CategorieAgeCalendrier == categorie_age && memoire_service.LChamp[i].ChampionnatPays == id_pays && memoire_service.LChamp[i].Sexe == sexe && memoire_service.LChamp[i].Id != id_exclue)
                    {
                        lc.Add(memoire_service.LChamp[i]);
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are shown to the user in a message box and the matches found so far are
                // returned.
                MessageBox.Show("Probleme pour rechercher tous les championnats pros d'un pays donné, "+ex.Message);
            }
            return lc;
        }

		/// <summary>
		/// Récupère parmi l'ensembe des compétitions, celle qui est désignée dans les paramètres grâce à son 'id_competition' ou à défaut, son 'type_competition'.
		/// </summary>
        /// <param name="id_competition">L'id de la compétitions qui correspond.</param>
        /// <param name="type_competition">Le type de la compétition qu'on recherche.</param>
        /// <returns>La compétition trouvée suivant les paramètres en entrée.</returns>
        public static LibMETIER.Competitions.Competition RechercherCompetitionDepuisLesParametres(int id_competition, byte type_competition, int pays_id)
        {
            // Stays null if an exception is caught, so callers may receive null.
            LibMETIER.Competitions.Competition retour = null;

            try
            {
                // A positive id takes precedence over the type; id 0 with the friendly type yields
                // a new CompetitionAmicale.
                if (id_competition > 0)
                {
                    //Si on a un Id de compétition, on la trouve dans la liste en mémoire.
                    retour = RechercherChampionnatParId(id_competition);
                }
                else if (type_competition == LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    retour = new LibMETIER.Competitions.Amicaux.CompetitionAmicale();
                }
                else if (type_competition == LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE)
                {
                    // The cup is built from pays_id with 0 as the second argument.
                    retour = new LibMETIER.Competitions.Coupes.CompetitionCoupe(pays_id, 0);
                }
                else
                {
                    // Si on a aucune information à propos de la compétition on retourne une compétition défaut.
                    retour = new LibMETIER.Competitions.Competition();
                }
            }
            catch (Exception e)
            {
                // The log entry holds the class name and the three input values to identify the
                // failing call.
                Monitoring.Exception(e, $"{nomClasse}>{id_competition}-{type_competition}-{pays_id} > {MethodInfoHelper.GetCurrentMethod("RechercherCompetitionDepuisLesParametres")}");
            }

            return retour;
        }
        #endregion

        #endregion
    }
}

/*
 * Saves a competition's award settings as one new row of STA_competition_recompenses_informations.
 * The numeric settings are written straight into the SQL text. The seven localisation keys are
 * bound as string parameters, each null replaced by an empty string. The method only inserts,
 * reads nothing back, and logs failures through Monitoring instead of throwing them.
 */
using System;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions.Regles;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;

namespace LibDAO.Competitions.Regles
{
    public class RecompensesInformations_DAO
    {
        #region METHODES

        private const string nomClasse = "RecompensesInformations_DAO";

        /// <summary>
        /// Persister les informations des récompenses dans la BDD
        /// </summary>
        /// <param name="recompenses"></param>
        public static void PersisterRecompensesInformations(CompetitionInformationsRecompenses recompenses)
        {
            try
            {
                // The connection follows the same rule as the other DAO methods: it is closed at
                // the end only when Item2 is true.
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création
                using (SQLiteCommand command = new SQLiteCommand("INSERT INTO STA_competition_recompenses_informations "
                    + " (id, id_competition, type_recompense_mvp_journee, ordre_phase_generer_recompenses_annuelles, "
                    + " type_5_a_generer_journee, "
                    + " nombre_5_a_generer_journee, type_recompense_mvp_semaine, type_5_a_generer_semaine, "
                    + " nombre_5_a_generer_semaine, "
                    + " type_recompense_mvp_mois, type_5_a_generer_mois, nombre_5_a_generer_mois, type_recompense_mvp_annee, "
                    + " type_5_a_generer_annee, cle_loca_mvp_annee, nombre_5_a_generer_annee, type_5_jeune_a_generer_annee, "
                    + " nombre_5_jeune_a_generer_annee, type_recompense_jeune_annee, cle_loca_jeune_annee, type_recompense_jeune_mois, "
                    + " cle_loca_jeune_mois, age_maximum_jeune, type_choix_jeune, type_recompense_6_eme_homme, cle_loca_6_eme_homme_annee, "
                    + " type_recompense_defenseur_annee, cle_loca_defenseur_annee, type_recompense_meilleure_progression_annee, "
                    + " cle_loca_recompense_meilleure_progression, type_recompense_coach_annee, cle_loca_coach_annee) "
                    + " VALUES (NULL, " + recompenses.IdCompetition + ", "
                    + recompenses.TypeRepartitionMVPJournee + ", " + recompenses.OrdrePhaseGenererRecompensesAnnuelles + ", "
                    + recompenses.Type5AGenererJournee + ","
                    + recompenses.Nombre5AGenererJournee + ", " + recompenses.TypeRepartitionMVPSemaine + ", "
                    + recompenses.Type5AGenererSemaine + ", " + recompenses.Nombre5AGenererSemaine + ","
                    + recompenses.TypeRepartitionMVPMois + "," + recompenses.Type5AGenererMois + ", "
                    + recompenses.Nombre5AGenererMois + ", " + recompenses.TypeRepartitionMVPAnnee + ","
                    + recompenses.Type5AGenererAnnee + ",@cleLocaMVPAnnee, " + recompenses.Nombre5AGenererAnnee + ", " + recompenses.Type5JeuneAGenererAnnee + ", "
                    + recompenses.Nombre5JeuneAGenererAnnee + ", " + recompenses.TypeRepartitionMVPJeuneAnnee + ",@cleLocaJeuneAnnee, "
                    + recompenses.TypeRepartitionMVPJeuneMois + ", @cleLocaJeuneMois,"
                    + recompenses.AgeMaxJeune + "," + recompenses.TypeChoixJeune + ", "
                    + recompenses.TypeRepartition6emeHommeAnnee + ", @cleLoca6emeHommeAnnee, "
                    + recompenses.TypeRepartitionDefenseurAnnee + ", @cleLocaDefenseurAnnee, "
                    + recompenses.TypeRepartitionMeilleureProgression + ", @cleLocaMeilleureProgression,"
                    + recompenses.TypeRepartitionCoachAnnee + ", @cleLocaCoachAnnee)"
                    , dbInfos.Item1))
                {
                    // The SQL lists 32 columns, id first with NULL as its value; the other values
                    // are the settings' text forms joined with commas, so their order must match
                    // the column list one for one when a setting is added. The seven @cleLoca
                    // placeholders are filled here; for example, a null CleLocaMVPAnnee is stored
                    // as an empty string, not as NULL.
                    command.Parameters.Add(new SQLiteParameter("@cleLocaMVPAnnee", DbType.String) { Value = recompenses.CleLocaMVPAnnee ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLocaJeuneAnnee", DbType.String) { Value = recompenses.CleLocaJeuneAnnee ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLocaJeuneMois", DbType.String) { Value = recompenses.CleLocaJeuneMois ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLoca6emeHommeAnnee", DbType.String) { Value = recompenses.CleLoca6emeHommeAnnee ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLocaDefenseurAnnee", DbType.String) { Value = recompenses.CleLocaDefenseurAnnee ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLocaMeilleureProgression", DbType.String) { Value = recompenses.CleLocaMeilleureProgression ?? string.Empty });
                    command.Parameters.Add(new SQLiteParameter("@cleLocaCoachAnnee", DbType.String) { Value = recompenses.CleLocaCoachAnnee ?? string.Empty });

                    // Every call inserts a new row; nothing here checks whether a row already
                    // exists for IdCompetition, so saving twice gives two rows.
                    command.ExecuteNonQuery();
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // The error is only logged and the method returns normally, so the caller cannot
                // tell from this method whether the row was written.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterRecompensesInformations"));
            }
        }

        #endregion

    }

}

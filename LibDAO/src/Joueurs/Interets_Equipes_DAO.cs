/*
 * Reads and writes SQLite rows for player-team interest records (DYN_joueur_equipe_interet) and
 * for the history of interest actions (DYN_historique_manifestation_interet). Each row is mapped
 * to a JoueurInteret or a ManifestationInteret through that type's reader constructor. Every
 * method gets the connection from Connexion_Bdd.getCurrentSQLiteConnection and runs parameterised
 * commands on it. It closes that connection afterwards only when Item2 of the returned
 * DatabaseInfos is true. The persist methods choose INSERT or UPDATE from Id, and after an insert
 * they copy the new row id back into the object, so a second call with the same object updates the
 * row. Errors never reach callers: each method reports the exception through Monitoring.Exception
 * and returns whatever it holds at that point, such as an empty or partial list, zero or nothing.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Dates;
using LibMETIER.Joueurs.ManifestationInterets;

namespace LibDAO.Joueurs
{
    /// <summary>
    /// All members are static and hold no state between calls; each call asks Connexion_Bdd for the
    /// current connection, so no call order is needed beyond saving an object before relying on its
    /// Id.
    /// </summary>
    public class Interets_Equipes_DAO
    {
        private const string nomClasse = "Interets_Equipes_DAO";

        /// <summary>
        /// Returns every interest row of one player in the order SQLite yields them; a player with
        /// no rows gives an empty list, never null.
        /// </summary>
        public static List<JoueurInteret> RechercherTousLesInteretsDUnJoueur(int id_joueur)
        {
            var interets = new List<JoueurInteret>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var command = new SQLiteCommand("SELECT * FROM DYN_joueur_equipe_interet WHERE id_joueur=@id_joueur", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    // Each row becomes a JoueurInteret while the reader is positioned on it, and
                    // the reader is closed before the connection is considered.
                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            interets.Add(new JoueurInteret(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                // The connection is closed only when Item2 is set; when Item2 is false it is left
                // open after the call.
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // On any failure the error is logged and the method falls through to return the
                // rows read so far, so a caller cannot tell an error from a player with fewer or
                // no rows.
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesInteretsDUnJoueur"));
            }
            return interets;
        }

        /// <summary>
        /// Loads the whole interest table with no filter; the overload taking a team list restricts
        /// it to those teams.
        /// </summary>
        public static List<JoueurInteret> RechercherTousLesInterets()
        {
            var interets = new List<JoueurInteret>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var command = new SQLiteCommand("SELECT * FROM DYN_joueur_equipe_interet", dbInfos.Item1))
                {
                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            interets.Add(new JoueurInteret(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesInterets"));
            }
            return interets;
        }

        /// <summary>
        /// Groups the whole table by player id: each key holds that player's rows in read order,
        /// and a player with no rows has no key at all.
        /// </summary>
        public static Dictionary<int, List<JoueurInteret>> RechercherTousLesInteretsParJoueur()
        {
            var interets = new Dictionary<int, List<JoueurInteret>>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (var command = new SQLiteCommand("SELECT * FROM DYN_joueur_equipe_interet", dbInfos.Item1))
                {
                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            var interet = new JoueurInteret(dataReaderLocal);
                            // Example: rows for players 7, 9, 7 give {7: [first, third], 9:
                            // [second]}; the first row of a player creates its list and later rows
                            // append to it.
                            if (interets.ContainsKey(interet.IdJoueur))
                                interets[interet.IdJoueur].Add(interet);
                            else
                                interets.Add(interet.IdJoueur, new List<JoueurInteret> { interet });
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                // After a failure the dictionary may be only partly filled, holding the players
                // read before the error.
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesInteretsParJoueur"));
            }
            return interets;
        }

        /// <summary>
        /// Returns the interest rows whose id_equipe matches any team in _equipes, binding one
        /// parameter per team instead of writing the ids into the SQL text.
        /// </summary>
        public static List<JoueurInteret> RechercherTousLesInterets(List<EquipeClub> _equipes)
        {
            var interets = new List<JoueurInteret>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Builds the placeholder list: three teams give "(@equipe0,@equipe1,@equipe2)" and
                // an empty list gives "()"; a null list throws on Count and ends in the catch with
                // an empty result.
                string liste_equipes = "(";
                for (int i = 0; i < _equipes.Count; i++)
                {
                    if (i > 0)
                        liste_equipes += ",";
                    liste_equipes += "@equipe" + i;
                }
                liste_equipes += ")";

                using (var command = new SQLiteCommand("SELECT * FROM DYN_joueur_equipe_interet WHERE id_equipe IN " + liste_equipes, dbInfos.Item1))
                {
                    // Binds @equipeN to the IdEquipe of _equipes[N]; these names must follow the
                    // same index as the loop that wrote them into the query, or parameters would
                    // be missing.
                    for (int i = 0; i < _equipes.Count; i++)
                        command.Parameters.Add(new SQLiteParameter("@equipe" + i, System.Data.DbType.Int32) { Value = _equipes[i].IdEquipe });
                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            interets.Add(new JoueurInteret(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesInterets"));
            }
            return interets;
        }

        /// <summary>
        /// Saves one interest: Id 0 means the row is new and is inserted, any other Id updates the
        /// row with that id.
        /// </summary>
        public static void PersisterInteretJoueur(JoueurInteret interet)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                if (interet.Id == 0)
                {
                    using (var command = new SQLiteCommand("INSERT INTO DYN_joueur_equipe_interet " +
                        " (id_joueur, id_equipe, sens_interet, valeur, date_fin, refus_negociations, nb_approches_equipe, nb_offres_contrat) " +
                        " VALUES (@idj, @id_equipe, @sens_interet, @valeur, @date_fin, @refus, @approches, @contrats) ", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = interet.IdJoueur });
                        command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = interet.IdEquipe });
                        command.Parameters.Add(new SQLiteParameter("@sens_interet", System.Data.DbType.Byte) { Value = interet.SensInteret });
                        command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Int16) { Value = interet.ValeurInteret });
                        // DateFin is stored as the number of seconds DateMetier computes for it,
                        // the same form the purge method compares against.
                        command.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(interet.DateFin) });
                        // A new row always starts with refus_negociations at 0, whatever the
                        // object holds, and the UPDATE branch never writes this column.
                        command.Parameters.Add(new SQLiteParameter("@refus", System.Data.DbType.Byte) { Value = 0 });
                        command.Parameters.Add(new SQLiteParameter("@approches", System.Data.DbType.Byte) { Value = interet.NombreApprochesEquipe });
                        command.Parameters.Add(new SQLiteParameter("@contrats", System.Data.DbType.Byte) { Value = interet.NombrePropositionsContrat });

                        command.ExecuteNonQuery();

                        // last_insert_rowid is per connection, so it must run on the same
                        // connection right after the INSERT; writing it into interet.Id makes the
                        // next call take the UPDATE branch instead of inserting a second row.
                        using (var commandLastId = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            interet.Id = Convert.ToInt32(commandLastId.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // The update rewrites only the value, the end date and the two counters;
                    // id_joueur, id_equipe, sens_interet and refus_negociations keep what was
                    // written at insert.
                    using (var command = new SQLiteCommand("UPDATE DYN_joueur_equipe_interet " +
                        " SET valeur=@valeur, date_fin=@date_fin, nb_approches_equipe=@nb_approches, nb_offres_contrat=@contrats " +
                        " WHERE id=@id", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Int16) { Value = interet.ValeurInteret });
                        command.Parameters.Add(new SQLiteParameter("@nb_approches", System.Data.DbType.Byte) { Value = interet.NombreApprochesEquipe });
                        command.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(interet.DateFin) });
                        command.Parameters.Add(new SQLiteParameter("@contrats", System.Data.DbType.Byte) { Value = interet.NombrePropositionsContrat });
                        command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = interet.Id });

                        command.ExecuteNonQuery();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterInteretJoueur"));
            }
        }

        /// <summary>
        /// Saves one history entry with the same rule as PersisterInteretJoueur: Id 0 inserts and
        /// reads back the row id, any other Id updates that row.
        /// </summary>
        public static void PersisterManifestationInteret(ManifestationInteret manifestationInteret)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                if (manifestationInteret.Id == 0)
                {
                    using (var command = new SQLiteCommand("INSERT INTO DYN_historique_manifestation_interet " +
                        " (id_joueur, id_equipe, date, semaine, annee, type_manifestation, temps_utilise, cout, effet, orientation_sujet_conversation, informations_complementaires) " +
                        "VALUES (@idj, @id_equipe, @date, @semaine, @annee, @type_manifestation, @temps_utilise, @cout, @effet, @orientation_sujet_conversation, @informations_complementaires) ", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@idj", System.Data.DbType.Int32) { Value = manifestationInteret.IdJoueur });
                        command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = manifestationInteret.IdEquipe });
                        // DateAction is stored as seconds from DateMetier, while week and year go
                        // into their own columns, which the weekly hours query filters on.
                        command.Parameters.Add(new SQLiteParameter("@date", System.Data.DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(manifestationInteret.DateAction) });
                        command.Parameters.Add(new SQLiteParameter("@semaine", System.Data.DbType.Byte) { Value = manifestationInteret.Semaine });
                        command.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = manifestationInteret.Annee });
                        command.Parameters.Add(new SQLiteParameter("@type_manifestation", System.Data.DbType.Byte) { Value = manifestationInteret.TypeManifestation });
                        command.Parameters.Add(new SQLiteParameter("@temps_utilise", System.Data.DbType.Byte) { Value = manifestationInteret.TempsUtilise });
                        command.Parameters.Add(new SQLiteParameter("@cout", System.Data.DbType.Int16) { Value = manifestationInteret.CoutEnEuros });
                        command.Parameters.Add(new SQLiteParameter("@effet", System.Data.DbType.Int16) { Value = manifestationInteret.Effet });
                        command.Parameters.Add(new SQLiteParameter("@orientation_sujet_conversation", System.Data.DbType.Byte) { Value = manifestationInteret.OrientationConversation });
                        command.Parameters.Add(new SQLiteParameter("@informations_complementaires", System.Data.DbType.Byte) { Value = manifestationInteret.InformationsComplementaires });

                        command.ExecuteNonQuery();

                        // Same per-connection row id read as above; without it, a later save of
                        // this object would insert the entry again.
                        using (var commandLastId = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            manifestationInteret.Id = Convert.ToInt32(commandLastId.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // Player, team and type_manifestation are fixed at insert; only the remaining
                    // columns are rewritten here.
                    using (var command = new SQLiteCommand("UPDATE DYN_historique_manifestation_interet " +
                        " SET date=@date, semaine=@semaine, annee=@annee, temps_utilise=@temps_utilise, cout=@cout, effet=@effet, orientation_sujet_conversation=@orientation_sujet_conversation, informations_complementaires=@informations_complementaires " +
                        "WHERE id=@id", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@date", System.Data.DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(manifestationInteret.DateAction) });
                        command.Parameters.Add(new SQLiteParameter("@semaine", System.Data.DbType.Byte) { Value = manifestationInteret.Semaine });
                        command.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = manifestationInteret.Annee });
                        command.Parameters.Add(new SQLiteParameter("@temps_utilise", System.Data.DbType.Byte) { Value = manifestationInteret.TempsUtilise });
                        command.Parameters.Add(new SQLiteParameter("@cout", System.Data.DbType.Int16) { Value = manifestationInteret.CoutEnEuros });
                        command.Parameters.Add(new SQLiteParameter("@effet", System.Data.DbType.Int16) { Value = manifestationInteret.Effet });
                        command.Parameters.Add(new SQLiteParameter("@orientation_sujet_conversation", System.Data.DbType.Byte) { Value = manifestationInteret.OrientationConversation });
                        command.Parameters.Add(new SQLiteParameter("@informations_complementaires", System.Data.DbType.Byte) { Value = manifestationInteret.InformationsComplementaires });
                        command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = manifestationInteret.Id });

                        command.ExecuteNonQuery();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("PersisterManifestationInteret"));
            }
        }
        
        /// <summary>
        /// Deletes interest rows whose end date lies strictly before date, so a row whose date_fin
        /// equals the converted date is kept.
        /// </summary>
        public static void SupprimerLesInteretsDontLaDateEstTerminee(DateTime date)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (var command = new SQLiteCommand("DELETE FROM DYN_joueur_equipe_interet WHERE date_fin<@date_fin", dbInfos.Item1))
                {
                    command.Prepare();
                    // The cutoff goes through the same DateMetier conversion as date_fin on save,
                    // so both sides of the comparison are in seconds.
                    command.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Double) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date) });

                    command.ExecuteNonQuery();
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesInteretsDontLaDateEstTerminee"));
            }
        }

        /// <summary>
        /// Sums temps_utilise over the history entries of the given week and year, across all
        /// players and teams.
        /// </summary>
        public static byte RechercherLeNombreDHEuresUtiliseesCetteSemaine(int semaine, int annee)
        {
            byte nbHeures = 0;
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // TOTAL gives 0.0 rather than NULL when no row matches, so the conversion below
                // still receives a number for an empty week.
                using (var command = new SQLiteCommand("SELECT TOTAL(temps_utilise) as nb FROM DYN_historique_manifestation_interet WHERE semaine=@semaine AND annee=@annee", dbInfos.Item1))
                {
                    command.Parameters.Add(new SQLiteParameter("@semaine", System.Data.DbType.Int32) { Value = semaine });
                    command.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int32) { Value = annee });
                    // The sum comes back as a floating value and is converted to a byte: three
                    // entries of 4 give 12.0 and return 12, while a sum above 255 throws, which
                    // the catch logs, leaving the result at 0.
                    nbHeures = Convert.ToByte(command.ExecuteScalar());
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDHEuresUtiliseesCetteSemaine"));
            }
            return nbHeures;
        }

        /// <summary>
        /// Lists every history entry for one player and team pair; a row is returned only when both
        /// ids match.
        /// </summary>
        public static List<ManifestationInteret> RechercherLesManifestationsDInteretEffectueesACeJoueur(int id_joueur, int id_equipe)
        {
            var manifestations = new List<ManifestationInteret>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (var command = new SQLiteCommand("SELECT * FROM DYN_historique_manifestation_interet WHERE id_joueur=@id_joueur AND id_equipe=@id_equipe", dbInfos.Item1))
                {
                    command.Prepare();
                    command.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });

                    using (var dataReaderLocal = command.ExecuteReader())
                    {
                        while (dataReaderLocal.Read())
                        {
                            // Each row is mapped by the ManifestationInteret reader constructor;
                            // after a failure the list holds only the rows read before it.
                            manifestations.Add(new ManifestationInteret(dataReaderLocal));
                        }
                        dataReaderLocal.Close();
                    }
                }
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Interets_Equipes_DAO > " + MethodInfoHelper.GetCurrentMethod("RechercherLesManifestationsDInteretEffectueesACeJoueur"));
            }
            return manifestations;
        }
    }
}

/*
 * Reads and writes recruitment periods of competitions in SQLite, using two tables. Dynamic
 * periods live in DYN_periode_recrutement, with dates stored as second counts. Theoretical periods
 * live in STA_periode_recrutement_theorique, with each date kept as a string beside a type code.
 * The two loaders call the search methods and append the results to the lists under
 * competition.Regles. The persist methods insert when Id is 0 and update otherwise, writing the
 * new row id back onto the object. Every method that touches the database fetches the current
 * connection from Connexion_Bdd, closes it only when Item2 is true, and logs exceptions through
 * Monitoring instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Competitions.Regles;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using System.Data;

namespace LibDAO.Competitions.Regles
{
    /// <summary>
    /// All members are static, and the class holds no state beyond the constant log prefix, so
    /// methods can be called in any order without creating an instance.
    /// </summary>
    public class PeriodesRecrutement_DAO
    {
        #region METHODES

        /// <summary>
        /// Put in front of " &gt; " and the text from MethodInfoHelper.GetCurrentMethod in every
        /// Monitoring message, so each log line names this class before the method.
        /// </summary>
        private const string nomClasse = "PeriodesRecrutement_DAO";

        /// <summary>
        /// Charger les périodes théorique pour la compétition
        /// </summary>
        /// <param name="competition"></param>
        public static void ChargerLesPeriodesDeRecrutementTheoriquePourLaCompetition(Competition competition)
        {
            // The search never returns null: on a failed query it gives an empty list, and the
            // loop below then adds nothing.
            List<PeriodeRecrutementTheorique> listePeriodesTheoriques = RechercherLesPeriodesDeRecrutementTheoriquesDeLaCompetition(competition.Id);
            // Appends without clearing ListePeriodesRecrutementTheoriques, so loading the same
            // competition twice leaves each period in the list twice; competition.Regles and its
            // list must already exist, or this throws, as no try block guards this method.
            for (int i = 0; i < listePeriodesTheoriques.Count; i++)
            {
                competition.Regles.ListePeriodesRecrutementTheoriques.Add(listePeriodesTheoriques[i]);
            }
        }
        /// <summary>
        /// Charger les périodes de recrutement pour la compétition
        /// </summary>
        /// <param name="competition"></param>
        public static void ChargerLesPeriodesDeRecrutementDeLaCompetition(Competition competition)
        {
            // Rows come back ordered by date_debut_negociations, so if ListePeriodesRecrutement
            // was empty it ends up in that order; like the theoretical loader, it appends rather
            // than replaces.
            List<PeriodeRecrutement> listePeriodesTheoriques = RechercherLesPeriodesDeRecrutement(competition.Id);
            for (int i = 0; i < listePeriodesTheoriques.Count; i++)
            {
                competition.Regles.ListePeriodesRecrutement.Add(listePeriodesTheoriques[i]);
            }
        }

        /// <summary>
        /// Rechercher l'ensemble des périodes de recrutement pour une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<PeriodeRecrutementTheorique> RechercherLesPeriodesDeRecrutementTheoriquesDeLaCompetition(int id_competition)
        {
            // Created before the try so the caller gets an empty list, not null, when the
            // connection or the query fails.
            List<PeriodeRecrutementTheorique> listePeriodes = new List<PeriodeRecrutementTheorique>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Selects every column because each row is handed whole to the
                // PeriodeRecrutementTheorique constructor; the competition id is bound as a
                // parameter rather than written into the SQL text.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_periode_recrutement_theorique WHERE id_competition=@id_competition", dbInfos.Item1))
                {
                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // One object per row, built from the reader's current row, so which
                            // columns are read is decided by that constructor.
                            listePeriodes.Add(new PeriodeRecrutementTheorique(dr));
                        }
                        dr.Close();
                    }
                }

                // The connection is closed here only when the Item2 flag returned with it is true;
                // otherwise it is left open.
                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown, and any rows read before it are still
                // returned, so a failure midway yields a partial list.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesPeriodesDeRecrutementTheoriquesDeLaCompetition"));
            }
            return listePeriodes;
        }

        /// <summary>
        /// Rechercher l'ensemble des périodes de recrutement pour une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutement(int id_competition)
        {
            List<PeriodeRecrutement> listePeriodes = new List<PeriodeRecrutement>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Sorting on the stored second count puts periods in ascending order of
                // negotiation start; the rows are not filtered by date, only by competition.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_periode_recrutement WHERE id_competition=@id_competition ORDER BY date_debut_negociations", dbInfos.Item1))
                {
                    command.Prepare();

                    command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = id_competition });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each row goes through the PeriodeRecrutement reader constructor, the
                            // same one used by the date search below.
                            listePeriodes.Add(new PeriodeRecrutement(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesPeriodesDeRecrutement"));
            }
            // As with the theoretical search, a failure yields an empty or partial list rather
            // than an exception.
            return listePeriodes;
        }

        /// <summary>
        /// Rechercher les périodes de recrutement qui débutent à cette date 
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate(DateTime dateTime)
        {
            List<PeriodeRecrutement> listePeriodes = new List<PeriodeRecrutement>();
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Not filtered by competition, so periods of every competition whose negotiation
                // start falls on that day are returned.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_periode_recrutement WHERE date_debut_negociations>=@date1 AND date_debut_negociations<=@date2", dbInfos.Item1))
                {
                    command.Prepare();
                    // Both bounds use only the date part, so the time in dateTime is ignored: for
                    // a dateTime at 14:30, @date1 is that day's 00:00:00 and @date2 its 23:59:59,
                    // each turned into seconds by the same DateMetier call used when the dates are
                    // stored. Both comparisons are inclusive, so a start at 23:59:59 matches while
                    // one at the next midnight does not.
                    command.Parameters.Add(new SQLiteParameter("@date1", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dateTime.Year, dateTime.Month, dateTime.Day)) });
                    command.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59)) });

                    using (SQLiteDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            listePeriodes.Add(new PeriodeRecrutement(dr));
                        }
                        dr.Close();
                    }
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate"));
            }
            return listePeriodes;
        }

        /// <summary>
        /// Ajouter les périodes de recrutement spécifiques à la compétition
        /// </summary>
        /// <param name="periodes"></param>
        public static void AjouterLesPeriodesDeRecrutement(List<PeriodeRecrutement> periodes)
        {
            try
            {
                // This connection is not passed on: each PeristerPeriodeRecrutement call fetches
                // the current connection itself, and this method only closes it at the end when
                // Item2 is true.
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // An empty list writes nothing; a null list throws at Count, which is caught and
                // logged, so the caller sees no exception either way.
                if (periodes.Count > 0)
                {
                    for (int i = 0; i < periodes.Count; i++)
                    {
                        // Each period is saved on its own and catches its own errors, so one
                        // failure does not stop the loop; there is no transaction around it, so
                        // periods saved before a failure stay in the table.
                        PeristerPeriodeRecrutement(periodes[i]);
                    }
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesPeriodesDeRecrutement"));
            }
        }

        /// <summary>
        /// Persister une périodes de recrutement spécifique à la compétition
        /// </summary>
        /// <param name="periode"></param>
        public static void PeristerPeriodeRecrutement(PeriodeRecrutement periode)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création
                if (periode.Id == 0)
                {
                    // An Id of 0 marks an object never stored: it gets an INSERT, and its Id is
                    // then set to the new row id, so saving the same object again runs the UPDATE
                    // branch instead of adding a second row.
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_periode_recrutement "
                        + " (id_competition, id_periode_theorique, date_debut_negociations, date_debut_signature, date_fin, limites_contrats_possibles, limites_nb_joueurs, limites_contrats_sans_limites, type_periode, renouvellement_autorise, trades_autorises, limite_nb_joueurs_effectif) "
                        + " VALUES(@id_competition, @idPeriodeTheorique, @dateDebutNegociations, @dateDebutSignature, @dateFin, @limitesContrats, @limitesNbJoueurs, @ContratsSansLimites, @typePeriode, @renouvellement, @trades, @limiteEffectif)", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = periode.IdCompetition });
                        command.Parameters.Add(new SQLiteParameter("@idPeriodeTheorique", DbType.Int32) { Value = periode.IdPeriodeTheorique });
                        // Dates are stored as second counts from
                        // DateMetier.RechercherNombreSecondesDansLaDate, the same conversion the
                        // date search applies to its bounds, so a period saved here is found by
                        // that search for its start day.
                        command.Parameters.Add(new SQLiteParameter("@dateDebutNegociations", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateDebutNegociations) });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutSignature", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateDebutSignature) });
                        command.Parameters.Add(new SQLiteParameter("@dateFin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateFin) });
                        // The two contract-type collections are turned into strings by the static
                        // PeriodeRecrutement helpers before storage, and both tables use those
                        // same helpers.
                        command.Parameters.Add(new SQLiteParameter("@limitesContrats", DbType.String) { Value = PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles) });
                        // The player limits, period type and the renewal and trade settings are
                        // bound as Byte values.
                        command.Parameters.Add(new SQLiteParameter("@limitesNbJoueurs", DbType.Byte) { Value = periode.LimitesNbJoueurs });
                        command.Parameters.Add(new SQLiteParameter("@ContratsSansLimites", DbType.String) { Value = PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites) });
                        command.Parameters.Add(new SQLiteParameter("@typePeriode", DbType.Byte) { Value = periode.TypePeriode });
                        command.Parameters.Add(new SQLiteParameter("@renouvellement", DbType.Byte) { Value = periode.Renouvellement });
                        command.Parameters.Add(new SQLiteParameter("@trades", DbType.Byte) { Value = periode.Trades });
                        command.Parameters.Add(new SQLiteParameter("@limiteEffectif", DbType.Byte) { Value = periode.LimiteNbJoueursEffectif });

                        command.ExecuteNonQuery();

                        // last_insert_rowid() reports the last insert made on a given connection,
                        // so it must run on the same connection as the INSERT above, with no other
                        // insert in between, to return this row's id.
                        using (SQLiteCommand cmdLastRowId = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            periode.Id = Convert.ToInt32(cmdLastRowId.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // The Id is written into the SQL text while every other value is bound. All
                    // twelve columns, id_competition included, are overwritten from the object, so
                    // it must be fully filled before saving. An Id matching no row changes nothing
                    // and raises no error.
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_periode_recrutement "
                        + " SET id_competition=@id_competition, id_periode_theorique=@idPeriodeTheorique, date_debut_negociations=@dateDebutNegociations, date_debut_signature=@dateDebutSignature, date_fin=@dateFin, limites_contrats_possibles=@limitesContrats, limites_nb_joueurs=@limitesNbJoueurs, limites_contrats_sans_limites=@ContratsSansLimites, type_periode=@typePeriode, renouvellement_autorise=@renouvellement, trades_autorises=@trades, limite_nb_joueurs_effectif=@limiteEffectif "
                        + " WHERE id=" + periode.Id, dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = periode.IdCompetition });
                        command.Parameters.Add(new SQLiteParameter("@idPeriodeTheorique", DbType.Int32) { Value = periode.IdPeriodeTheorique });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutNegociations", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateDebutNegociations) });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutSignature", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateDebutSignature) });
                        command.Parameters.Add(new SQLiteParameter("@dateFin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(periode.DateFin) });
                        command.Parameters.Add(new SQLiteParameter("@limitesContrats", DbType.String) { Value = PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles) });
                        command.Parameters.Add(new SQLiteParameter("@limitesNbJoueurs", DbType.Byte) { Value = periode.LimitesNbJoueurs });
                        command.Parameters.Add(new SQLiteParameter("@ContratsSansLimites", DbType.String) { Value = PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites) });
                        command.Parameters.Add(new SQLiteParameter("@typePeriode", DbType.Byte) { Value = periode.TypePeriode });
                        command.Parameters.Add(new SQLiteParameter("@renouvellement", DbType.Byte) { Value = periode.Renouvellement });
                        command.Parameters.Add(new SQLiteParameter("@trades", DbType.Byte) { Value = periode.Trades });
                        command.Parameters.Add(new SQLiteParameter("@limiteEffectif", DbType.Byte) { Value = periode.LimiteNbJoueursEffectif });

                        command.ExecuteNonQuery();
                    }
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // When the INSERT or the id lookup fails, the error is only logged and periode.Id
                // keeps the value 0, so a later save tries the insert again.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PeristerPeriodeRecrutement"));
            }
        }

        /// <summary>
        /// Persister une périodes de recrutement théorique spécifique à la compétition
        /// </summary>
        /// <param name="periode"></param>
        public static void PeristerPeriodeRecrutement(PeriodeRecrutementTheorique periode)
        {
            try
            {
                DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // Création
                if (periode.Id == 0)
                {
                    // Same insert-or-update rule as the overload for PeriodeRecrutement, chosen
                    // when a PeriodeRecrutementTheorique is passed. This table has no
                    // id_periode_theorique column, and each of its three dates is stored as a type
                    // code plus a value, fourteen columns in all.
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO STA_periode_recrutement_theorique "
                        + " (id_competition, type_date_debut_negociations, date_debut_negociations, type_date_debut_signature, date_debut_signature, type_date_fin, date_fin, limites_contrats_possibles, limites_nb_joueurs, limites_contrats_sans_limites, type_periode, renouvellement_autorise, trades_autorises, limite_nb_joueurs_effectif) "
                        + " VALUES(@id_competition, @typeDateDebutNegociations, @dateDebutNegociations, @typeDateDebutSignature, @dateDebutSignature, @typeDateFin, @dateFin, @limitesContrats, @limitesNbJoueurs, @ContratsSansLimites, @typePeriode, @renouvellement, @trades, @limiteEffectif)", dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = periode.IdCompetition });
                        command.Parameters.Add(new SQLiteParameter("@typeDateDebutNegociations", DbType.Byte) { Value = periode.TypeDateDebutNegociations });
                        // The date values are bound as strings as they are, with no conversion to
                        // seconds, so these rows cannot be compared with the second counts of
                        // DYN_periode_recrutement.
                        command.Parameters.Add(new SQLiteParameter("@dateDebutNegociations", DbType.String) { Value = periode.DateDebutNegociations});
                        command.Parameters.Add(new SQLiteParameter("@typeDateDebutSignature", DbType.Byte) { Value = periode.TypeDateDebutSignature });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutSignature", DbType.String) { Value = periode.DateDebutSignature });
                        command.Parameters.Add(new SQLiteParameter("@typeDateFin", DbType.Byte) { Value = periode.TypeDateFin });
                        command.Parameters.Add(new SQLiteParameter("@dateFin", DbType.String) { Value = periode.DateFin});
                        // The contract lists go through the static helpers of PeriodeRecrutement,
                        // so both tables hold them in the same text form.
                        command.Parameters.Add(new SQLiteParameter("@limitesContrats", DbType.String) { Value = PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles) });
                        command.Parameters.Add(new SQLiteParameter("@limitesNbJoueurs", DbType.Byte) { Value = periode.LimitesNbJoueurs });
                        command.Parameters.Add(new SQLiteParameter("@ContratsSansLimites", DbType.String) { Value = PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites) });
                        command.Parameters.Add(new SQLiteParameter("@typePeriode", DbType.Byte) { Value = periode.TypePeriode });
                        command.Parameters.Add(new SQLiteParameter("@renouvellement", DbType.Byte) { Value = periode.Renouvellement });
                        command.Parameters.Add(new SQLiteParameter("@trades", DbType.Byte) { Value = periode.Trades });
                        command.Parameters.Add(new SQLiteParameter("@limiteEffectif", DbType.Byte) { Value = periode.LimiteNbJoueursEffectif });

                        command.ExecuteNonQuery();

                        using (SQLiteCommand cmdLastRowId = new SQLiteCommand("select last_insert_rowid()", dbInfos.Item1))
                        {
                            // The new id is written back so the next save of this object updates
                            // the row just created.
                            periode.Id = Convert.ToInt32(cmdLastRowId.ExecuteScalar());
                        }
                    }
                }
                else
                {
                    // Overwrites all fourteen columns of the row whose id equals periode.Id, the
                    // value being placed in the SQL text.
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE STA_periode_recrutement_theorique "
                        + " SET id_competition=@id_competition, type_date_debut_negociations=@typeDateDebutNegociations, date_debut_negociations=@dateDebutNegociations, type_date_debut_signature=@typeDateDebutSignature, date_debut_signature=@dateDebutSignature, type_date_fin=@typeDateFin, date_fin=@dateFin, limites_contrats_possibles=@limitesContrats, limites_nb_joueurs=@limitesNbJoueurs, limites_contrats_sans_limites=@ContratsSansLimites, type_periode=@typePeriode, renouvellement_autorise=@renouvellement, trades_autorises=@trades, limite_nb_joueurs_effectif=@limiteEffectif "
                        + " WHERE id=" + periode.Id, dbInfos.Item1))
                    {
                        command.Prepare();
                        command.Parameters.Add(new SQLiteParameter("@id_competition", DbType.Int32) { Value = periode.IdCompetition });
                        command.Parameters.Add(new SQLiteParameter("@typeDateDebutNegociations", DbType.Byte) { Value = periode.TypeDateDebutNegociations });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutNegociations", DbType.String) { Value = periode.DateDebutNegociations });
                        command.Parameters.Add(new SQLiteParameter("@typeDateDebutSignature", DbType.Byte) { Value = periode.TypeDateDebutSignature });
                        command.Parameters.Add(new SQLiteParameter("@dateDebutSignature", DbType.String) { Value = periode.DateDebutSignature });
                        command.Parameters.Add(new SQLiteParameter("@typeDateFin", DbType.Byte) { Value = periode.TypeDateFin });
                        command.Parameters.Add(new SQLiteParameter("@dateFin", DbType.String) { Value = periode.DateFin });
                        command.Parameters.Add(new SQLiteParameter("@limitesContrats", DbType.String) { Value = PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles) });
                        command.Parameters.Add(new SQLiteParameter("@limitesNbJoueurs", DbType.Byte) { Value = periode.LimitesNbJoueurs });
                        command.Parameters.Add(new SQLiteParameter("@ContratsSansLimites", DbType.String) { Value = PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites) });
                        command.Parameters.Add(new SQLiteParameter("@typePeriode", DbType.Byte) { Value = periode.TypePeriode });
                        command.Parameters.Add(new SQLiteParameter("@renouvellement", DbType.Byte) { Value = periode.Renouvellement });
                        command.Parameters.Add(new SQLiteParameter("@trades", DbType.Byte) { Value = periode.Trades });
                        command.Parameters.Add(new SQLiteParameter("@limiteEffectif", DbType.Byte) { Value = periode.LimiteNbJoueursEffectif });

                        command.ExecuteNonQuery();
                    }
                }

                if (dbInfos.Item2)
                    dbInfos.Item1.Close();
            }
            catch (Exception ex)
            {
                // The logged method name is the same for both overloads, so the log alone does not
                // show which table was being written.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PeristerPeriodeRecrutement"));
            }
        }
		#endregion

	}

}

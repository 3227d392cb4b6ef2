/*
 * Builds the skin-colour distribution for one country from STA_couleur_peau_repartition. Each
 * matching row becomes a CouleurDePeauPourcentage, and the collected list is wrapped with the
 * country id into a RepartitionCouleurPeau. A country with no rows still yields a distribution
 * with an empty list. Null is returned only when an exception, logged through Monitoring, stops
 * the method before that wrapper is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibDAO.Humains
{
    public class Couleurs_Peau_DAO
    {
        private const string nomClasse = "Couleurs_peau_DAO";

        public static RepartitionCouleurPeau RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite(int pays_id)
        {
            RepartitionCouleurPeau repartition = null;
            try
            {
                DatabaseInfos sqlite_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                List<CouleurDePeauPourcentage> listeRepartition = new List<CouleurDePeauPourcentage>();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_couleur_peau_repartition WHERE id_pays=@id_pays", sqlite_connexion.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_pays", DbType.Int32) { Value = pays_id });

                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            listeRepartition.Add(new CouleurDePeauPourcentage(rdr));
                        }
                        rdr.Close();
                    }
                }

                repartition = new RepartitionCouleurPeau(pays_id, listeRepartition);

                // Unlike the methods in Affinites_DAO and Coiffures_DAO, this one closes the
                // connection object itself instead of calling resetCurrentSQLiteConnection.
                if (sqlite_connexion.Item2)
                    sqlite_connexion.Item1.Close();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite"));
            }
            return repartition;
        }
    }
}

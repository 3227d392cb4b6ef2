/*
 * Creates or refreshes the hall record of a club team from the team's capacity, budget and
 * competition. When the capacity is 0, it draws one at random within a range set by the division.
 * It then builds the property XML, plus fresh attendance and revenue XML. If no DYN_salle row
 * matches the team's IdSalle, it inserts a hall and links it to the team through
 * DYN_equipe.id_salle. Otherwise it overwrites that row's compressed XML and clears both works
 * flags. The team's Salle is then reloaded, and the method returns a status string.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibBDD;
using LibDAO.Equipes.Clubs;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace LibSVC.Equipes
{
    /// <summary>
    /// Classe de création des salles d'équipe
    /// </summary>
    public class SalleDataFactory
    {
        /// <summary>
        /// Classe d'appel
        /// </summary>
        private const string nomClasse = "SalleDataFactory";
        /// <summary>
        /// Initialise les propriétés, la fréquentation, les recettes d'une salle en fonction 
        /// d'une équipe
        /// </summary>
        /// <param name="_me"></param>
        /// <returns></returns>
        public static string InitialiserLaSalleDeLEquipe(EquipeClub _me)
        {
            // Stays empty when an exception is caught, so only "fin generation" tells the caller
            // that the whole sequence ran.
            string result = "";

            try
            {
                ///// chaine de connexion
                LibBDD.DatabaseInfos infosConnexion = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                //// initialisation des propriétés de la salle
                string initXMLPropriete = "";

                string initXMLFrequentation = "";

                string initXMLRecettes = "";
               
                // on crée la capacité aléatoirement si la capacité du stade est de 0
                int capacite = _me.CapaciteSalle;

                // Génération aléatoire de la capacite
                if (capacite == 0)
                {
                    // Used only to pick the random range; a competition that is not found counts
                    // as division 1.
                    int division = 0;

                    LibMETIER.Competitions.Clubs.CompetitionClub ccDetails = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                    if (ccDetails != null)
                        division = ccDetails.Division;
                    else
                        division = 1;

                    // Random.Next excludes its upper bound, so division 3 gives 800 to 1999. A
                    // division outside 1 to 4 leaves capacite at 0, which sends the code to the
                    // division-only branch below.
                    switch (division)
                    {
                        case 1:
                            capacite = LibMEMOIRE.Partie.Partie_Memoire.random.Next(2000, 4000);
                            break;

                        case 2:
                            capacite = LibMEMOIRE.Partie.Partie_Memoire.random.Next(1500, 3000);
                            break;

                        case 3:
                            capacite = LibMEMOIRE.Partie.Partie_Memoire.random.Next(800, 2000);
                            break;

                        case 4:
                            capacite = LibMEMOIRE.Partie.Partie_Memoire.random.Next(300, 850);
                            break;
                    }
                    
                }
                

                // creation des différents morceaux de description de la salle
                if (capacite > 0)
                {
                    // Stays 0.0 when the team has no positive ChampionnatId or its competition is
                    // not found.
                    double reputationDivision = 0.0;
                    if (_me.ChampionnatId > 0)
                    { 
                        LibMETIER.Competitions.Clubs.CompetitionClub ccDetails = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId);

                        if (ccDetails != null)
                            reputationDivision = ccDetails.Reputation;
                    }

                    // The budget is cast to long, so any fractional part is dropped before it is
                    // passed on.
                    initXMLPropriete = SalleXML.initProprieteSalleFromCapacite(capacite, (long)_me.Budget, reputationDivision, _me.ChampionnatId, _me);
                }
                else
                {
                    // Reached when capacite is still 0, or when CapaciteSalle was negative, since
                    // only an exact 0 triggers the random draw.
                    int division = 0;

                    LibMETIER.Competitions.Clubs.CompetitionClub ccDetails = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                    if (ccDetails != null)
                        division = ccDetails.Division;
                    else
                        division = 1;

                    // Built from the division alone, with no capacity, budget or reputation.
                    initXMLPropriete = SalleXML.initProprieteSalle(division);
                }

                // Attendance and revenue are always rebuilt from scratch, on both the insert and
                // the update path.
                initXMLFrequentation = SalleXML.initAffluenceSalle();

                initXMLRecettes = SalleXML.initRecettesSalle();

                // insertion ou mise à jour ?
                using (SQLiteCommand query = new SQLiteCommand("SELECT COUNT(*) FROM DYN_salle WHERE id_salle=" + _me.IdSalle, infosConnexion.Item1))
                {
                    // A team whose IdSalle matches no row, for example 0, takes the insert path.
                    if (Convert.ToInt32(query.ExecuteScalar()) == 0)
                    {
                        // insertion de la salle
                        SalleXML uneSalle = new SalleXML(_me.IdEquipe, 0, _me.NomCourtEquipe + " arena", initXMLPropriete, initXMLFrequentation, 
                            initXMLRecettes, _me.IdVille);
                        // The hall is built with id 0, and the id later read from uneSalle is what
                        // links the team to it.
                        LibDAO.Equipes.Clubs.Salle_DAO.InsererSalle(uneSalle);

                        // update de l'équipe avec l'id du stade
                        using (SQLiteCommand queryEquip = new SQLiteCommand("UPDATE DYN_equipe SET id_salle=" + uneSalle.IdSalle + " WHERE id_equipe=" + _me.IdEquipe, infosConnexion.Item1))
                        {
                            // The in-memory id is set before the team row is written, so the
                            // reload at the end uses the new hall.
                            _me.IdSalle = uneSalle.IdSalle;
                            queryEquip.ExecuteNonQuery();
                        }
                    }

                    // UPDATE 
                    else
                    {
                        // Only the XML columns and the works flags change; the hall's name and
                        // town are left as they were.
                        using (SQLiteCommand queryUpdate = new SQLiteCommand("UPDATE DYN_salle SET propriete=@proprieteXML, affluence=@affluenceXML, demandeTravaux=@demandeTravaux, travaux=@travaux, recettes=@recettesXML WHERE id_salle=" + _me.IdSalle, infosConnexion.Item1))
                        {
                            queryUpdate.Prepare();

                            // propriété
                            SQLiteParameter paramPropriete = new SQLiteParameter("@proprieteXML", DbType.String);
                            // The property, attendance and revenue XML are stored in compressed
                            // form in their columns.
                            paramPropriete.Value = String_Utils.CompressString(initXMLPropriete);

                            // affluence
                            SQLiteParameter paramAffluence = new SQLiteParameter("@affluenceXML", DbType.String);
                            paramAffluence.Value = String_Utils.CompressString(initXMLFrequentation);
                            // recettes
                            SQLiteParameter paramRecette = new SQLiteParameter("@recettesXML", DbType.String);
                            paramRecette.Value = String_Utils.CompressString(initXMLRecettes);

                            // travaux
                            SQLiteParameter paramTravaux = new SQLiteParameter("@travaux", DbType.Boolean);
                            // Both works flags are bound as Boolean and both end up false, one
                            // from 0 and one from false.
                            paramTravaux.Value = 0;

                            // demandetravaux
                            SQLiteParameter paramDemandeTravaux = new SQLiteParameter("@demandeTravaux", DbType.Boolean);
                            paramDemandeTravaux.Value = false;

                            queryUpdate.Parameters.Add(paramPropriete);
                            queryUpdate.Parameters.Add(paramAffluence);
                            queryUpdate.Parameters.Add(paramRecette);
                            queryUpdate.Parameters.Add(paramTravaux);
                            queryUpdate.Parameters.Add(paramDemandeTravaux);
                            queryUpdate.ExecuteNonQuery();
                        }
                    }
                }

                // on finit par actualiser les infos de l'équipe 
                _me.Salle = new SalleXML(_me.IdEquipe, _me.IdSalle);

                result = "fin generation";

                // The shared connection is reset only when the connection info's second item is
                // true.
                if (infosConnexion.Item2) LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
                #region CATCH

                
            }
            catch (Exception ex)
            {
                // The error is logged with the class and method name and is not rethrown, so the
                // caller gets an empty string.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaSalleDeLEquipe"));
            }

            #endregion

            return result;
        }
    }
}

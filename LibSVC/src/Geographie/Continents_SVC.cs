/*
 * Answers continent lookups from the in-memory list held by Continents_Memoire, without going to
 * the database. Each method walks that list by index. Any exception is passed to Monitoring with
 * the class and method name. The method then returns whatever it had built so far: null for the id
 * lookup, or a possibly partial list for the others. The competitions filter calls the national
 * competitions service once per continent.
 */
using System;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMETIER.Geographie;
using LibDAO.Geographie;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Geographie;
using LibSVC.Competitions.Nationales;

namespace LibSVC.Geographie
{
    public class Continents_SVC
    {
        /// <summary>
        /// Prefix of every Monitoring message from this class, combined as "Continents_SVC &gt;
        /// method".
        /// </summary>
        public const String nomClasse = "Continents_SVC";

        /// <summary>
        /// Recherche un continent a partir de son id
        /// </summary>
        /// <param name="id_continent">L'id du continent a chercher</param>
        /// <returns>Le continent recherche</returns>
        public static Continent RechercherContinentParId(int id_continent)
        {
            Continent continentTrouve = null;

            try
            {
                // The null test in the loop condition stops at the first match, so with duplicate
                // ids the earliest entry wins; an unknown id returns null.
                for (int i = 0; i < Continents_Memoire.ListeContinents.Count && continentTrouve == null; i++)
                {
                    if (Continents_Memoire.ListeContinents[i].Id == id_continent)
                        continentTrouve = Continents_Memoire.ListeContinents[i];
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContinentParId"));
            }

            return continentTrouve;
        }

        /// <summary>
        /// Recherche tous les continents du jeu
        /// </summary>
        /// <param name="parents">Dit si l'on veut que les continents parents</param>
        /// <returns>La liste des continents</returns>
        public static List<Continent> RechercherTousLesContinents(bool parents)
        {
            List<Continent> liste_continents = new List<Continent>();

            try
            {
                for (int i = 0; i < Continents_Memoire.ListeContinents.Count; i++)
                {
                    // With parents true every continent is kept. With false only those whose
                    // ContinentsFils list is empty are kept, so a continent with two
                    // sub-continents is dropped while its sub-continents stay.
                    if (parents || Continents_Memoire.ListeContinents[i].ContinentsFils.Count == 0)
                        liste_continents.Add(Continents_Memoire.ListeContinents[i]);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContinents"));
            }

            return liste_continents;
        }

        public static List<Continent> RechercherTousLesContinentsAvecCompetitions()
        {
            List<Continent> liste_continents = new List<Continent>();

            try
            {
                for (int i = 0; i < Continents_Memoire.ListeContinents.Count; i++)
                {
                    // A continent is kept only if the competitions service finds at least one
                    // national competition for its id.
                    if (CompetitionsNationales_SVC.RechercherToutesLesCompetitionsDuContinent(Continents_Memoire.ListeContinents[i].Id).Count > 0)
                        liste_continents.Add(Continents_Memoire.ListeContinents[i]);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContinentsAvecCompetitions"));
            }

            return liste_continents;
        }
    }
}

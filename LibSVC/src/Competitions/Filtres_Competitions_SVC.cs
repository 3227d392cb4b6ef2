/*
 * Filters a list of competitions by search words, keeping those that match every word in their
 * name, abbreviation or organiser name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;

namespace LibSVC.Competitions
{
    public class Filtres_Competitions_SVC
    {
        private const string nomClasse = "Filtres_Competitions_SVC";

        /// <summary>
        /// Returns a new list in input order, and an empty word array keeps every competition. If
        /// an exception is thrown, for instance on a null field, it is logged and the competitions
        /// kept so far are returned.
        /// </summary>
        public static List<Competition> TrierSelonNom(string[] nom, List<Competition> amj)
        {
            List<Competition> amk = new List<Competition>();
            try
            {
                for (int i = 0; i < amj.Count; i++)
                {
                    int j = 0;
                    bool test = true;
                    while (j < nom.Length)
                    {
                        // Field text and the search word are both lowercased and have diacritics
                        // removed, so accented and unaccented forms match each other.
                        if (!String_Utils.RemoveDiacritics(amj[i].NomCompetition.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower()))
                            && !String_Utils.RemoveDiacritics(amj[i].AbrevChamp.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower()))
                            && !String_Utils.RemoveDiacritics(amj[i].NomOrganisateur.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower())))
                        {
                            // A word found in none of the three fields rejects the competition;
                            // the remaining words are still checked but cannot restore it.
                            test = false;
                        }
                        j++;
                    }
                    if (test)
                    {
                        amk.Add(amj[i]);
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Filtres_Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            return amk;
        }
    }
}

/*
 * Filters a list of coaches down to those whose surname or first name contains every search word.
 * Names and words are compared in lower case with diacritics removed on both sides, and a coach is
 * kept only if no word is missing from both names.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Coachs;
using System.Collections.Generic;

namespace LibSVC.Coachs
{
    public class Filtres_Coachs_SVC
    {
        private const string nomClasse = "Filtres_Coachs_SVC";

        public static List<Coach> TrierSelonNom(string[] nom, List<Coach> amj)
        {
            List<Coach> aSelecCoachs = new List<Coach>();
            try
            {
                for (int i = 0; i < amj.Count; i++)
                {
                    int id_word = 0;
                    // Starts true, so an empty word array keeps every coach. One word found in
                    // neither Nom nor Prenom clears it: the words jean and dup keep a coach named
                    // Jean Dupont but drop Jean Martin.
                    bool coach_valable = true;
                    while (id_word < nom.Length)
                    {
                        // Both the names and the search word have diacritics removed before matching.
                        if (
                            !LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].Nom.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[id_word].ToLower()))
                            && !LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].Prenom.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[id_word].ToLower())))
                        {
                            coach_valable = false;
                        }
                        id_word++;
                    }
                    if (coach_valable)
                    {
                        aSelecCoachs.Add(amj[i]);
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "Filtres_Coachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            // If anything throws, such as a null list or a null name, the error is logged and the
            // coaches collected so far are returned.
            return aSelecCoachs;
        }
    }
}

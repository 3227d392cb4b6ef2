/*
 * Filters a team list for a search bar: a team is kept when each search word, lowercased and
 * stripped of accents, appears in its short or full name, also normalised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes
{
    public class Filtres_Equipes_SVC
    {
        private const string nomClasse = "Filtres_Equipes_SVC";

        #region METHODES PRIVEES
        #endregion
        #region METHODES PUBLIQUES

        /// <summary>
        /// Order of the input list is kept; an empty word array keeps every team, since
        /// est_conforme starts true.
        /// </summary>
        public static List<Equipe> TrierSelonNom(string[] nom, List<Equipe> amj)
        {
            int index = 0;
            try
            {
                List<Equipe> res = new List<Equipe>();
                for (index = 0; index < amj.Count; index++)
                {
                    int index_mot = 0;
                    bool est_conforme = true;
                    while (index_mot < nom.Length)
                    {
                        string mot = String_Utils.RemoveDiacritics(nom[index_mot].ToLower());
                        if (!(String_Utils.RemoveDiacritics(amj[index].NomCourtEquipe.ToLower()).Contains(mot) || String_Utils.RemoveDiacritics(amj[index].NomEquipe.ToLower()).Contains(mot)))
                        {
                            // Once a word is missing the team is rejected, but the remaining words
                            // are still checked.
                            est_conforme = false;
                        }

                        index_mot++;
                    }               

                    if (est_conforme)
                    {
                        res.Add(amj[index]);
                    }
                }

                return res;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                // Any exception is logged and the caller gets null rather than an empty list.
                return null;
            }
        }
        #endregion
    }
}

/*
 * Looks up languages in the shared memoire_service.ListeLangues list, either one by Id or the
 * whole list.
 */
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DataEditor.SVC.Geographie
{
    public class Langues_SVC
    {
        private const string nomClasse = "Langues_SVC";

        public static Langue RechercherLangueParId(int id_langue)
        {
            Langue resultat = null;
            try
            {
                // Stops at the first matching Id; null when none matches or the lookup throws.
                for (int i = 0; i < memoire_service.ListeLangues.Count && resultat == null; i++)
                {
                    if (memoire_service.ListeLangues[i].Id == id_langue)
                        resultat = memoire_service.ListeLangues[i];
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Langues_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLangueParId"));
            }

            return resultat;
        }

        public static List<Langue> RechercherToutesLesLangues()
        {
            // Returns the shared list itself, so changes made by the caller alter it for every
            // user.
            return memoire_service.ListeLangues;
        }
    }
}

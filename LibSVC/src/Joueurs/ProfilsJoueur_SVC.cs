/*
 * Reads player profiles through ProfilsJoueur_DAO and matches a player to profiles by attribute
 * scores. The matching sorts the player's attributes from highest to lowest score, then asks each
 * candidate profile whether the player fits, with a second argument that grows until some profile
 * matches.
 */
using LibDAO.Joueurs;
using LibMEMOIRE.Joueurs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LibSVC.Joueurs
{
    public class ProfilsJoueur_SVC
    {
        private const string nomClasse = nameof(ProfilsJoueur_SVC);

        public static List<ProfilJoueur> RechercherTousLesProfilsDeJoueur()
        {
            return ProfilsJoueur_DAO.RechercherTousLesProfilsDeJoueur();
        }
        public static ProfilJoueur RechercherProfilParId(int id_profil)
        {
            return ProfilsJoueur_DAO.RechercherProfilParId(id_profil);
        }

        /// <summary>
        /// Permet de récupérer le profil d'un joueur en fonction de ses attributs
        /// </summary>
        /// <param name="joueur">le joueur en question</param>
        /// <returns></returns>
        public static List<ProfilJoueur> RechercherLeProfilDuJoueur(List<ProfilJoueur> _listeProfils, Joueur joueur)
        {
            List<ProfilJoueur> liste_Profils_Selectionnes = new List<ProfilJoueur>();
            try
            {
                // Sorting by Item2 in descending order gives every profile the same best-first
                // list of attributes to test.
                List<AttributePlayer> listeAttributsOrdoner = joueur.Attributs.GetToutesLesNotesDuJoueur()
                    .OrderByDescending(a => a.Item2)
                    .ToList();
                int i = 0;
                // There are at most three passes, with a second argument of 0, 2 and 4, and the
                // loop stops after the first pass that selects anything. For example, if no
                // profile matches at 0 and two match at 2, both are returned and 4 is never tried.
                // The result is empty if nothing matches or an exception is logged.
                while (i < 3 && liste_Profils_Selectionnes.Count == 0)
                {
                    for (int j = 0; j < _listeProfils.Count; j++)
                    {
                        if (_listeProfils[j].EstCeQueLeJoueurEstDeCeProfil(listeAttributsOrdoner, i * 2))
                            liste_Profils_Selectionnes.Add(_listeProfils[j]);
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeProfilDuJoueur))}");
            }
            return liste_Profils_Selectionnes;
        }
    }
}

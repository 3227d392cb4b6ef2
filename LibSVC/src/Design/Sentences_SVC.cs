/*
 * Resolves the object a sentence link points to. It switches on the link's TypeLien and turns the
 * stored ObjetAssocie into an id that is looked up through the matching service. The result is an
 * untyped object, so callers must cast it according to the same TypeLien.
 */
#region using

using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using System;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Coachs;

#endregion

namespace LibSVC.Design
{
    /// <summary>
    /// SVC Sentence
    /// </summary>
    public class Sentences_SVC
    {


        /// <summary>
        /// Nouvelle methode pour récupérer les objets associés ( Technique orientée objet )
        /// Méthode générique
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        public static object GetAssociatedObject(LinkSentence link)
        {
            object dyni = null;

            switch (link.TypeLien)
            {
                case LibMETIER.IHM.SentenceLinkType.None:
                    break;
                case LibMETIER.IHM.SentenceLinkType.Joueurs:
                    // ObjetAssocie must be convertible to Int32; Convert.ToInt32 throws for values
                    // that are not.
                    dyni = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(link.ObjetAssocie));
                    break;
                case LibMETIER.IHM.SentenceLinkType.Competitions:
                    dyni = Competitions_SVC.RechercherCompetitionParId(Convert.ToInt32(link.ObjetAssocie));
                    break;
                case LibMETIER.IHM.SentenceLinkType.CompetitionPhases:
                    // For this type, ObjetAssocie must be an object array holding the competition
                    // id at index 0 and the phase id at index 1. The result is a two-element
                    // array: the competition first, then the phase found in its rules.
                    object[] objetLink = (object[])link.ObjetAssocie;
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(Convert.ToInt32(objetLink[0]));
                    dyni = new object[] { competition, competition.Regles.RechercherPhaseDepuisId(Convert.ToInt32(objetLink[1]),true) };
                    break;
                case LibMETIER.IHM.SentenceLinkType.Equipes:
                    dyni = Equipes_SVC.RechercherEquipeParId(Convert.ToInt32(link.ObjetAssocie));
                    break;
                case LibMETIER.IHM.SentenceLinkType.Coachs:
                    dyni = Coachs_SVC.RechercherCoachParId(Convert.ToInt32(link.ObjetAssocie));
                    break;
                case LibMETIER.IHM.SentenceLinkType.Budget:
                    // No lookup is done here; the amount itself is returned as an int.
                    dyni = Convert.ToInt32(link.ObjetAssocie);
                    break;
                // Unlisted link types give null, the same as None.
                default:
                    dyni = null;
                    break;
            }

            return dyni;
        }
    }
}

/*
 * Builds the body of a type 14 transfer item, where a player moves from an origin team (Info2) to
 * a destination team (Info3). The template for the player's sex has its #j1, #t1 and #t2 tags
 * renumbered down from 999 and linked. The player's career sentences in the origin team are then
 * appended, with tag numbers continuing below those. The counters are instance fields, so a second
 * call on the same object starts where the last one stopped.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LibMETIER.IHM;

using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibSVC.Geographie;

using LibMETIER.Messagerie;
using LibSVC.Design;
using TMPro;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    /// <summary>
    /// Transfer item between two teams. Info1 is the player, Info2 the origin team and Info3 the
    /// destination team.
    /// </summary>
    public class InformationChampionnat_14 : HeritageInformationChampionnat, IMessageTransfert
    {
        public const int Type = 14;
        /// <summary>
        /// Next free tag number per link kind; each use lowers it by one so tags stay distinct
        /// within the text.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public InformationChampionnat_14(LibMETIER.Competitions.InformationChampionnat mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string texte = string.Empty;
            List<AffichageDesHyperlinks> MyProperties = new List<AffichageDesHyperlinks>();

            try
            {
                string sexe = string.Empty;
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(this.Info1);
                LibMETIER.Equipes.Equipe equipeorig = Equipes_SVC.RechercherEquipeParId(this.Info2);
                LibMETIER.Equipes.Equipe equipedest = Equipes_SVC.RechercherEquipeParId(this.Info3);
                int idclub = this.Info3;

                sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Tags become #j999 for the player and #t999 for the origin team. #t2 becomes
                // #t998 for the destination team. The career sentences then start at 997.
                texte = Localisation.GetStringFromResources("INFO_LIGUE_14_0" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref MyProperties);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipeorig, ref MyProperties);
                index_joueur--; index_equipe--;
                // Renamed only after the counter drops, so the destination gets #t998 and does not
                // share #t999 with the origin team.
                texte = texte.Replace("#t2", "#t" + index_equipe);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipedest, ref MyProperties);
                // Without this step the first team tag of the career sentences would also be #t998
                // and link to the destination team.
                index_equipe--;


                // texte Additionel
                List<Sentence> DescriptionCarriereJoueurSignature = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipeorig, this.Date, false);
                // Called before the null check below, so it receives the list even when that list
                // is null or empty.
                LibMETIER.IHM.Sentence.ReplaceIndexes(DescriptionCarriereJoueurSignature, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (DescriptionCarriereJoueurSignature != null && DescriptionCarriereJoueurSignature.Count > 0)
                {
                    // Two line breaks separate the template sentence from the career paragraph;
                    // nothing is added when there are no sentences.
                    texte += "<BR><BR>";
                    // Returns the extended text, while the links of the sentences are added to
                    // MyProperties through the ref list.
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref MyProperties, DescriptionCarriereJoueurSignature);
                }

                // Ajout des images
                int[] id = new int[4] { joueur.EtatCivil.IdJoueur, equipeorig.IdEquipe, idclub, equipeorig.IdEquipe };
                // Pairs with type -1 are skipped by SetImages, so only the player and the origin
                // team are shown, in rows 0 and 2.
                int[] type = new int[4] { 0, 1, -1, -1 };
                // SetImages first clears the picture grid, so only these pictures remain.
                control.SetImages(id, type);

            }



            catch (Exception ex)
            {
                // Logged with the class and method name and not rethrown, so the page keeps
                // working.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(texte, MyProperties, TextAlignmentOptions.Left);
        }

    }
}

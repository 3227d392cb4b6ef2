/*
 * Builds the content panel for a championship information of type 1, which concerns a player
 * (Info1) and a destination team (Info2). It picks the localized sentence by the player's sex,
 * renames the sentence's player and team placeholders from countdown counters and links them, then
 * appends career sentences for the signing date and sends the player and team pictures to the
 * controller. Any failure is logged, and whatever text was built up to that point is still
 * returned as a text block.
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
    public class InformationChampionnat_1 : HeritageInformationChampionnat, IMessageTransfert
    {
        public const int Type = 1;
        /// <summary>
        /// Placeholder counters shared by the main sentence and the appended sentences. They start
        /// at 999, only decrease here, and are not reset between calls on the same instance.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public InformationChampionnat_1(LibMETIER.Competitions.InformationChampionnat mess)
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
                LibMETIER.Equipes.Equipe equipedest = Equipes_SVC.RechercherEquipeParId(this.Info2);

                sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Example: with both counters at 999, "#j1" becomes "#j999" and "#t1" becomes
                // "#t999", which match the keys registered on the next two lines.
                texte = Localisation.GetStringFromResources("INFO_LIGUE_1_0" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref MyProperties);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipedest, ref MyProperties);
                // Decrementing here means the counters handed to ReplaceIndexes by reference start
                // below the numbers already used by the main sentence (998 on a first call).
                index_joueur--; index_equipe--;

                // texte Additionel
                List<Sentence> ptexteAdditionel = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, (LibMETIER.Equipes.Clubs.EquipeClub)equipedest, this.Date);
                LibMETIER.IHM.Sentence.ReplaceIndexes(ptexteAdditionel, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (ptexteAdditionel != null && ptexteAdditionel.Count > 0)
                {
                    // The blank lines that separate the main sentence from the career sentences
                    // are added only when there is at least one sentence.
                    texte += "<BR><BR>";
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref MyProperties, ptexteAdditionel);
                }

                // Ajout des images
                int[] id = new int[2] { joueur.EtatCivil.IdJoueur, equipedest.IdEquipe };
                // This array pairs with id by position: 0 goes with the player id and 1 with the
                // team id. SetImages skips an entry whose id is not positive.
                int[] type = new int[2] { 0, 1 };
                control.SetImages(id, type);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(texte, MyProperties, TextAlignmentOptions.Left);
        }

    }
}

/*
 * Builds the text for an infirmary item about an injured player. The player comes from Info1, the
 * team from Info2 and the injury from Info3, while Info4 is shown as a plain value. It registers
 * the player and team as links and the value and injury name as tagged replacements, then passes
 * the player and team ids to the controller for the images.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_8 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageInfirmerie
    {
        #region Variables

        /// <summary>
        /// Type d'information
        /// </summary>
        public const int Type = 8;

        #endregion Variables

        #region Constructeurs

        public InformationChampionnat_8(LibMETIER.Competitions.InformationChampionnat mess) : base(mess)
        {
        }
        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// A failed lookup or null dereference is logged and swallowed, and the text built so far
        /// is still returned, possibly empty.
        /// </summary>
        public override UnityEngine.GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string contenu = string.Empty;
            List<AffichageDesHyperlinks> hyperlinkslist = new List<AffichageDesHyperlinks>();


            try
            {
                int id_blessure = base.Info3;
                LibMETIER.Joueurs.Blessures.Blessure blessure = LibSVC.Joueurs.Blessures_SVC.RechercherBlessureParId(id_blessure);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(base.Info1);

                string sexeDeclinaison = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The resource key is "INFO_LIGUE_8_0" followed by the player's sex suffix, which
                // chooses the gendered wording.
                contenu = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_8_0" + sexeDeclinaison);

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref hyperlinkslist);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperlinkslist);


                // These entries are built directly from a tag and a string instead of a player or
                // team, so "#d1" gets the Info4 number and "#b1" the injury's name.
                AffichageDesHyperlinks ah1 = new AffichageDesHyperlinks("#d1", base.Info4.ToString());
                AffichageDesHyperlinks ah2 = new AffichageDesHyperlinks("#b1", blessure.NomBlessure);

                hyperlinkslist.Add(ah1);
                hyperlinkslist.Add(ah2);

                int[] news_id = new int[2];
                news_id[0] = joueur.EtatCivil.IdJoueur;
                news_id[1] = equipe.IdEquipe;

                // Paired by position with news_id: type 0 goes with the player id and type 1 with
                // the team id.
                int[] type_image_info = new int[2];
                type_image_info[0] = 0;
                type_image_info[1] = 1;

                control.SetImages(news_id, type_image_info);

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }

            return GetDefaultTextBlock(contenu, hyperlinkslist, TextAlignmentOptions.MidlineLeft);
        }

        #endregion Méthodes
    }
}

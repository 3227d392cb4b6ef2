/*
 * Builds the text for an infirmary item naming a player, a team and an injury, taken from Info1,
 * Info2 and Info3. It links the player and team and inserts the injury name, with no extra numeric
 * value. It then passes the player and team ids to the controller for the two images.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_9 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageInfirmerie
    {
        #region Variables

        /// <summary>
        /// Type d'information
        /// </summary>
        public const int Type = 9;
        #endregion Variables

        #region Constructeurs

        public InformationChampionnat_9(LibMETIER.Competitions.InformationChampionnat mess) : base(mess)
        {
        }
        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// Any exception is logged and swallowed, so the block is still built from whatever text
        /// and links exist, possibly an empty string.
        /// </summary>
        public override UnityEngine.GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string contenu = string.Empty;
            List<AffichageDesHyperlinks> hyperlinkslist = new List<AffichageDesHyperlinks>();


            try
            {
                string declinaison = string.Empty;

                int id_blessure = base.Info3;
                LibMETIER.Joueurs.Blessures.Blessure blessure = LibSVC.Joueurs.Blessures_SVC.RechercherBlessureParId(id_blessure);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(base.Info1);

                declinaison = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The key is "INFO_LIGUE_9_0" plus the sex suffix taken from the player, not from
                // the team.
                contenu = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_9_0" + declinaison);

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref hyperlinkslist);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperlinkslist);

                // "#b1" receives the injury name as plain text. The injury is looked up first, but
                // its name is read only here, after the player's sex suffix has been read.
                AffichageDesHyperlinks ah2 = new AffichageDesHyperlinks("#b1", blessure.NomBlessure);

                hyperlinkslist.Add(ah2);

                int[] news_id = new int[2];
                news_id[0] = joueur.EtatCivil.IdJoueur;
                news_id[1] = equipe.IdEquipe;

                // Type 0 pairs with the player id and type 1 with the team id, position by
                // position.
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

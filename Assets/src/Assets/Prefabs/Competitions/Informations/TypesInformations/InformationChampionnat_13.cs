/*
 * Builds the body of a type 13 transfer item. It loads the player from Info1 and the team from
 * Info2, picks the localized template variant for the player's sex, and links the template's #j1
 * and #t1 tags to the player and team. It then asks the controller for a player picture and a team
 * picture, and returns the block even if a lookup fails.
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
    /// Transfer item without additional sentences, so the template's #j1 and #t1 tags are used as
    /// they are.
    /// </summary>
    public class InformationChampionnat_13 : HeritageInformationChampionnat, IMessageTransfert
    {
        /// <summary>
        /// Same number as in the INFO_LIGUE_13_0 template key used below.
        /// </summary>
        public const int Type = 13;

        public InformationChampionnat_13(LibMETIER.Competitions.InformationChampionnat mess)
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
                // If either lookup returns null, the first member access on it throws; the catch
                // logs it and the method returns whatever text was built.
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(this.Info1);
                LibMETIER.Equipes.Equipe equipedest = Equipes_SVC.RechercherEquipeParId(this.Info2);

                // The sex string is appended to the resource key, so each sex has its own wording
                // of the template.
                sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                texte = Localisation.GetStringFromResources("INFO_LIGUE_13_0" + sexe);
                int[] id = new int[2] { joueur.EtatCivil.IdJoueur, equipedest.IdEquipe };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref MyProperties, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipedest, ref MyProperties);
                // The first picture is the player (type 0) and the second the team (type 1).
                control.SetImages(id, new int[] { 0, 1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Reached after the catch too, so a failure still yields a block, with empty text if
            // the template was never loaded.
            return GetDefaultTextBlock(texte, MyProperties, TextAlignmentOptions.Left);
        }

    }
}

/*
 * Builds the body of a blocking email that asks the player to pick a national squad of the size
 * set by the competition the team is entered in, and then to confirm it. GetContenuEmail reads the
 * team id from Info2 and picks the competition. It stores that competition's allowed player count
 * in a field. It then renders one of two forms: while the email is open, the current picks or help
 * text plus a confirm link; once InteractionEffectuee is set, the list of selected players. The
 * confirm link runs ValiderSelectionHyperlink, which reuses the stored count, so the body must be
 * built before that link can run. On success the handler locks the squad and redraws the messaging
 * view, which renders this email again in its finished form.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Messageries;
using System;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message de sélection des joueurs de l'équipe nationale (selon le nombre de joueurs autorisés par la compétition dans laquelle la sélection est engagée)
    /// </summary>
    public class MessageEmailTypeBloquant10005 : HeritageMessageEmail, IMessageInformationEquipeNationale
    {
        public const int Type = 10005;
        /// <summary>
        /// Set on each render of GetContenuEmail and read later by ValiderSelectionHyperlink; it
        /// stays 0 until the first render has reached the competition rules.
        /// </summary>
        private int nb_joueurs_a_selectionner;
        /// <summary>
        /// Player link tags count down from 999 ("#j999", "#j998", ...). The field is never reset,
        /// so each further render of the same email continues from where the previous one stopped.
        /// </summary>
        private int index_joueur = 999;
        public MessageEmailTypeBloquant10005(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// Permet de lancer templateEmail pour le Type 10005
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string txt = string.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
            try
            {
                int id_equipe_nationale = this.Info2;
                EquipeNationale equipe_nationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe_nationale);
                string fe = Design_SVC.RechercherStringSexe(equipe_nationale.Sexe);
                List<Competition> liste_competitions = Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(equipe_nationale);
                // Prefers the first non-friendly competition. With [friendly A, cup B] it takes B;
                // with only [friendly A] the next line falls back to A.
                Competition competition = liste_competitions.Where(u => u.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE).FirstOrDefault();
                if(competition == null && liste_competitions.Count > 0)
                    competition = liste_competitions[0];
                nb_joueurs_a_selectionner = competition.Regles.NombreDeJoueursAutorises;
                // The current picks for this team; their count is what the confirm link compares
                // with nb_joueurs_a_selectionner.
                List<int> listeJoueurs = EquipesNationales_SVC.RechercherLesJoueursSelectionnes(equipe_nationale.IdEquipe, false);
                if (!this.InteractionEffectuee)
                {
                    // fe is appended to each resource key to choose the variant matching the
                    // team's sex; "#nb" receives the required squad size.
                    txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_10005_0" + fe).Replace("#nb", nb_joueurs_a_selectionner.ToString());
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste);
                    if (listeJoueurs.Count > 0)
                    {
                        txt += "<BR>";
                        txt += "<BR>";
                        txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_10005_1" + fe) + LibLOCA.Localisation.GetColon();
                        txt += "<BR>";
                        // Each selected player gets a unique tag written into the text and a
                        // matching hyperlink, separated by commas, for example "#j999, #j998".
                        for (int iJour = 0; iJour < listeJoueurs.Count; iJour++)
                        {
                            if (iJour > 0)
                                txt += ", ";
                            string tagJoueur = "#j" + this.index_joueur;
                            this.index_joueur -= 1;
                            txt += tagJoueur;
                            AffichageDesHyperlinks.AjouterUnJoueur(tagJoueur, listeJoueurs[iJour], ref liste);
                        }
                    }
                    else
                    {
                        txt += "<BR>";
                        txt += "<BR>";
                        // With no picks yet, the help text quotes the localized button and call-up
                        // action labels in place of "#button" and "#call". The lines after it add
                        // a "#menu" link that opens the selectable players for this team.
                        txt += LibLOCA.Localisation.GetStringFromResources("NATIONAL_TEAM_SELECTION_HELP" + fe).Replace("#button", "\"" + LibLOCA.Localisation.GetStringFromResources("BOUTON_INTERAGIR") + "\"").Replace("#call", "\"" + LibLOCA.Localisation.GetStringFromResources("ACTION_JOUEUR_APPELER_SELECTION" + fe) + "\"");
                        txt += LibLOCA.Localisation.GetStringFromResources("NATIONAL_TEAM_SELECTIONNABLES_HELP" + fe);
                        AffichageDesHyperlinks linkListementSelectionnables = new AffichageDesHyperlinks("#menu", LibLOCA.Localisation.GetStringFromResources("EQUIPE_NATIONALE_SELECTIONNABLES"), GameController.This.afficher_selectionnables, id_equipe_nationale, 0, true, true, null);
                        liste.Add(linkListementSelectionnables);
                    }
                    // The "#accept" placeholder is replaced by the confirm link built below; its
                    // handler does not use the link's id arguments and reads Info2 itself.
                    txt += "<BR><BR>#accept";
                    AffichageDesHyperlinks linkValider = new AffichageDesHyperlinks("#accept", LibLOCA.Localisation.GetStringFromResources("MESSAGE_10005_2" + fe), ValiderSelectionHyperlink, 0, 0, true, true, null);
                    liste.Add(linkValider);
                }
                else
                {
                    // After confirmation neither the intro nor the confirm link is added; only the
                    // competition link and the list of selected players remain.
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste);
                    if (listeJoueurs.Count > 0)
                    {
                        txt += "<BR>";
                        txt += "<BR>";
                        txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_10005_1" + fe) + LibLOCA.Localisation.GetColon();
                        txt += "<BR>";
                        for (int iJour = 0; iJour < listeJoueurs.Count; iJour++)
                        {
                            if (iJour > 0)
                                txt += ", ";
                            string tagJoueur = "#j" + this.index_joueur;
                            this.index_joueur -= 1;
                            txt += tagJoueur;
                            AffichageDesHyperlinks.AjouterUnJoueur(tagJoueur, listeJoueurs[iJour], ref liste);
                        }
                    }
                }
                control.SetImages(new int[] { equipe_nationale.IdEquipe, 0}, new int[] { 1, -1 });
            }
            catch (Exception e)
            {
                // Any failure is logged, and the method still returns a text block holding
                // whatever text was built before the failure.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }
        #region Les hyperlinks du template
        /// <summary>
        /// Confirms only when the number of selected players equals the required count exactly.
        /// With 23 required, both 22 and 24 picks show the error popup with "#nb" set to 23.
        /// </summary>
        private void ValiderSelectionHyperlink(RectTransform transform, object controller, object tag)
        {
            EquipeNationale equipe_nationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(this.Info2);
            string fe = Design_SVC.RechercherStringSexe(equipe_nationale.Sexe);
            List<int> listeJoueurs = EquipesNationales_SVC.RechercherLesJoueursSelectionnes(equipe_nationale.IdEquipe, false);
            if(listeJoueurs.Count == nb_joueurs_a_selectionner)
            {
                // The email is marked handled on this object and through the messaging service,
                // and then the squad is locked. DisplayMessaging redraws the view, so
                // GetContenuEmail takes its finished branch.
                this.InteractionEffectuee = true;
                Messagerie_SVC.UpdateInteractionEmail(this.Id, true);
                EquipesNationales_SVC.ChangerLeStatutModifiableDeLEffectif(equipe_nationale, false);
                //Update Output
                GameController.This.DisplayMessaging();
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("MESSAGE_10005_ERREUR_0" + fe).Replace("#nb", nb_joueurs_a_selectionner.ToString()), LibLOCA.Localisation.GetStringFromResources("POPUP_ERREUR"));
            }
            
        }
        #endregion
    }
}

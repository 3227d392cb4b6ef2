/*
 * Builds the rich-text body and hyperlink list for a weekly league awards message, read from the
 * stored message fields and the league's reward records. GetContenuInformation fetches the week's
 * rewards once and passes the same text and link list by ref to AjouterLeMVP and then
 * AjouterLeCinqDeLaSemaine, which append lines to the text. Those helpers insert "#j"/"#t" tokens
 * taken from two shared counters, and each token is registered as a hyperlink. The player id
 * returned by AjouterLeMVP, with that player's team id, becomes the message images.
 */
using LibMETIER.Competitions;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_16 : HeritageInformationChampionnat, IMessageRecompenseJoueur
    {
        #region Propriétés et Attributs

        public const int Type = 16;
        /// <summary>
        /// Both counters count down from 9999 and are shared by both helpers, so each token is
        /// unique; they are never reset, so later calls on the same instance keep counting down.
        /// </summary>
        private int index_joueur = 9999;
        private int index_equipe = 9999;

        #endregion

        #region Constructeurs

        public InformationChampionnat_16(InformationChampionnat mess) : base(mess)
        {

        }

        #endregion


        #region HeritageInformationChampionnat

        /// <summary>
        /// Any exception is logged, and the text and links built before it are still returned
        /// through GetDefaultTextBlock.
        /// </summary>
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            var txt = string.Empty;
            var liste = new List<AffichageDesHyperlinks>();

            try
            {
                var competition = Competitions_SVC.RechercherCompetitionParId(this.LigueId);
                txt = (LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_16_0") + LibLOCA.Localisation.GetColon());
                var ligue = this.LigueId;
                var annee = this.Info2;
                var semaine = this.Info3;
                var jour = this.Info4;
                var conf = this.Info5;
                var tour = this.Info6;
                // Info2 to Info6 are read as year, week, day, conference and round. The annee
                // value is not passed here, and jour, tour and conf are narrowed to short and
                // byte.
                var lesRecompenses = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(ligue, (short)jour, semaine, (byte)tour, (byte)conf);
                var dateDebut = LibTRANSVERSE.Helper.Date_Utils.GetFirstDateOfWeek(jour, semaine);
                // The range covers seven days inclusive: a start of the 3rd gives "3rd - 9th",
                // both formatted with the current culture's short date pattern.
                txt = txt.Replace("#semaine", dateDebut.ToString("d", LibLOCA.Localisation.CurrentCulture) + " - " + dateDebut.AddDays(6).ToString("d", LibLOCA.Localisation.CurrentCulture));
                // liste2 points to the same list object as liste, so links added through it appear
                // in what GetDefaultTextBlock receives.
                var liste2 = liste;
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", ligue, ref liste2, false, false);

                // This call must come before AjouterLeCinqDeLaSemaine so that the MVP lines take
                // the first tokens, #j9999 and #t9999.
                var id_joueurMVP = AjouterLeMVP(competition, lesRecompenses, ref liste2, ref txt);
                txt += "<BR>";

                AjouterLeCinqDeLaSemaine(competition, lesRecompenses, ref liste2, ref txt);

                // If no type 88 reward was handled, id_joueurMVP is 0 and that id is still passed
                // on as the first image.
                var images = new int[] { id_joueurMVP, Joueurs_SVC.RechercherEquipeIdJoueur(id_joueurMVP) };
                control.SetImages(images, new int[] { 0, 1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }

            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.Left);
        }

        /// <summary>
        /// Adds one line headed by the name of the first type 90 reward, then lists every type 90
        /// reward as "player (team)" pairs in list order. If there is no such reward, it adds
        /// nothing.
        /// </summary>
        private void AjouterLeCinqDeLaSemaine(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            try
            {
                if (recompenses.Count(u => u.Type_recompense == 90) > 0)
                {
                    var recompensesCollectives = recompenses.Where(u => u.Type_recompense == 90).ToList();
                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompensesCollectives[0], true) + LibLOCA.Localisation.GetColon();
                    for (int i = 0; i < recompensesCollectives.Count; i++)
                    {
                        // Each entry uses one value from both counters: after an MVP at 9999, the
                        // first entry here is "#j9998 (#t9998)" and the second is "#j9997
                        // (#t9997)".
                        var joueurTexte = "#j" + this.index_joueur;
                        index_joueur--;
                        var equipeTexte = "#t" + this.index_equipe;
                        index_equipe--;
                        txt += ((i > 0) ? ", " : string.Empty) + joueurTexte + " (" + equipeTexte + ")";
                        AffichageDesHyperlinks.AjouterUnJoueur(joueurTexte, recompensesCollectives[i].Id_joueur, ref liste, false, false);
                        // The fourth argument differs here: false for the player link, true for
                        // the team link.
                        AffichageDesHyperlinks.AjouterUneEquipe(equipeTexte, Joueurs_SVC.RechercherEquipeIdJoueur(recompensesCollectives[i].Id_joueur), ref liste, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeCinqDeLaSemaine"));
            }
        }

        /// <summary>
        /// Returns the player id to show as the image. It returns 0 when there is no type 88
        /// reward, when the rule value is neither 1 nor 2, or when an exception is thrown before
        /// the id is set.
        /// </summary>
        private int AjouterLeMVP(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            var joueurId = 0;
            try
            {
                if (recompenses.Count(u => u.Type_recompense == 88) > 0)
                {
                    switch (competition.Regles.InformationsRecompenses.TypeRepartitionMVPSemaine)
                    {
                        // With rule 1, only the first type 88 reward in list order is shown, on
                        // its own line.
                        case 1:
                            {
                                var recompenseMVP = recompenses.Where(u => u.Type_recompense == 88).FirstOrDefault();
                                var joueurTexte = "#j" + this.index_joueur;
                                index_joueur--;
                                var equipeTexte = "#t" + this.index_equipe;
                                index_equipe--;
                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseMVP, true) + LibLOCA.Localisation.GetColon() + joueurTexte + " (" + equipeTexte + ")";
                                joueurId = recompenseMVP.Id_joueur;
                                AffichageDesHyperlinks.AjouterUnJoueur(joueurTexte, recompenseMVP.Id_joueur, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(equipeTexte, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseMVP.Id_joueur), ref liste, true, false);
                            }
                            break;
                        // With rule 2, each conference of the league gets a line, filled from the
                        // type 88 reward whose IdConference matches that conference's Id.
                        case 2: //conferences
                            {
                                var lesConferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(this.LigueId);
                                for (int i = 0; i < lesConferences.Count; i++)
                                {
                                    var recompenseMVP = recompenses.Where(u => u.Type_recompense == 88 && u.IdConference == lesConferences[i].Id).FirstOrDefault();
                                    var joueurTexte = "#j" + this.index_joueur;
                                    index_joueur--;
                                    var equipeTexte = "#t" + this.index_equipe;
                                    index_equipe--;
                                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseMVP, true) + LibLOCA.Localisation.GetColon() + joueurTexte + " (" + equipeTexte + ")";
                                    // Inside the loop, this id is overwritten on each pass and
                                    // replaced again after the loop.
                                    joueurId = recompenseMVP.Id_joueur;
                                    AffichageDesHyperlinks.AjouterUnJoueur(joueurTexte, recompenseMVP.Id_joueur, ref liste, false, false);
                                    AffichageDesHyperlinks.AjouterUneEquipe(equipeTexte, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseMVP.Id_joueur), ref liste, true, false);
                                }
                                // Ordering by a constant key keeps the original order because
                                // OrderBy is stable, so the image shows the first type 88 reward
                                // in the list and not the last conference's winner.
                                joueurId = recompenses.Where(u => u.Type_recompense == 88).OrderBy(u=>Guid.Empty).FirstOrDefault().Id_joueur;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeMVP"));
            }
            return joueurId;
        }

        #endregion
    }
}

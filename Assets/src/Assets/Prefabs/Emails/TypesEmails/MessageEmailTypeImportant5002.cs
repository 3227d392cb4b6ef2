/*
 * Builds the body of an injury email for a player whose absence costs at least one league match,
 * using a different main text resource from the simpler injury type. GetContenuEmail resolves the
 * player from Info_comple, the team from Info4 and the injury from Info2. It fills in the duration
 * from Info3 and then passes the text by reference to two helpers that may each append a note. One
 * note covers the championship's medical replacement rule. The other says the player can be
 * swapped out of the user's national selection when the injury lasts past the day before the
 * competition starts. Errors are logged at each level, and whatever text exists at that point is
 * still displayed.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;

using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using System;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message de blessure (avec forfait d'au mois un match de championnat) d'un joueur bloquant de l'équipe
    /// </summary>
    public class MessageEmailTypeImportant5002 : HeritageMessageEmail, IMessageInfirmerie
    {
        public const int Type = 5002;
        public MessageEmailTypeImportant5002(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// Permet de lancer templateEmail pour le Type 5002
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string txt = string.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
            try
            {
                // récupérer les blessures
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(System.Convert.ToInt32(this.Info_comple));
                // fe is appended to resource keys to choose the variant for the player's sex.
                string fe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                int duree_blessure = this.Info3;
                int id_equipe = this.Info4;
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                int id_bless = this.Info2;
                Blessure blessure = Blessures_SVC.RechercherBlessureParId(id_bless);
                //Joueur Absente
                txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_20_0" + fe);
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste);
                //Contenu
                txt = txt.Replace("#d1", this.Info3.ToString()).Replace("#b1", blessure.NomBlessure);
                //Message pigiste médicaux
                this.MessagePigisteMedical(joueur, fe, equipe, duree_blessure, ref txt, ref liste);
                // Runs after the medical note, so any national-team note follows it.
                this.SelectionNationaleRemplacant(joueur, fe, ref txt, ref liste);
                control.SetImages(new int[] { joueur.EtatCivil.IdJoueur }, new int[] { 0 });
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }
        /// <summary>
        /// Signale les pigistes médicaux si le joueur est dans une équipe en championnat et que le temps d'absence atteint la durée minimale fixée par le championnat
        /// </summary>
        private void MessagePigisteMedical(Joueur joueur, string femme, Equipe equipe, int duree_blessure, ref string txt, ref List<AffichageDesHyperlinks> liens)
        {
            try
            {
                #region Joker médical
                // Only a club team with a championship id above 0 can show the medical replacement
                // note.
                if (equipe is EquipeClub && ((EquipeClub)equipe).ChampionnatId > 0)
                {
                    Competition championnat = Competitions_SVC.RechercherCompetitionParId(((EquipeClub)equipe).ChampionnatId);

                    // Weeks from the rules are turned into days with a factor of 7. A 2-week
                    // minimum needs at least 14 days: 13 days adds nothing, 14 adds the note with
                    // "#nb" set to 2. A minimum of 255, or of 1 or less, disables the note.
                    if (championnat.Regles.DureeMinPigistesMedicauxEnSemaines != 255 && championnat.Regles.DureeMinPigistesMedicauxEnSemaines > 1 && duree_blessure >= championnat.Regles.DureeMinPigistesMedicauxEnSemaines * 7)
                    {
                        txt += "<BR><BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_JOKER_X_WEEKS" + femme).Replace("#nb", championnat.Regles.DureeMinPigistesMedicauxEnSemaines.ToString());
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MessagePigisteMedical"));
            }
        }
        /// <summary>
        /// Indique que le joueur peut être remplacé dans la sélection nationale si sa blessure dure au-delà de la veille du début de la compétition
        /// </summary>
        private void SelectionNationaleRemplacant(Joueur joueur, string femme, ref string txt, ref List<AffichageDesHyperlinks> liste)
        {
            try
            {
                // The same Info4 id is tried as a national team; nothing is added unless it equals
                // the user's national team in Partie_Memoire.
                int id_equipe_nationale = this.Info4;
                if (id_equipe_nationale > 0 && Partie_Memoire.EquipeNationaleId == id_equipe_nationale)
                {
                    EquipeNationale equipe_nationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe_nationale);
                    // All conditions must hold: the squad is locked, the team is in selection, the
                    // player is in its list and the team is not already competing.
                    if (equipe_nationale != null && !equipe_nationale.EstCeQueLEffectifEstModifiable && equipe_nationale.EstEnSelection && equipe_nationale.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur) && !EquipesNationales_SVC.EstCeQueLEquipeEstEnCompetition(equipe_nationale))
                    {
                        DateTime date_limite = EquipesNationales_SVC.RechercherDateDebutCompetition(equipe_nationale);
                        // A start date of MinValue stands for no date and is not shifted, since
                        // AddDays(-1) on MinValue would throw; the check below then drops the
                        // note.
                        if (date_limite != DateTime.MinValue)
                            date_limite = date_limite.AddDays(-1);
                        BlessureHistorique derniere_blessure = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);
                        // The injury must end on or after the day before the start. With a start
                        // on the 20th, an injury ending on the 19th qualifies and one ending on
                        // the 18th does not.
                        if (derniere_blessure != null && date_limite <= derniere_blessure.DateFinBlessure && date_limite != DateTime.MinValue)
                        {
                            txt += "<BR>";
                            txt += "<BR>";
                            txt += LibLOCA.Localisation.GetStringFromResources("MESSAGE_5004_BLESSURE_CHANGEMENT" + femme).Replace("#d", date_limite.ToString("d", LibLOCA.Localisation.CurrentCulture));
                            // "#b2" is replaced first so that the later "#b" replacement cannot
                            // cut into it. The player's full name goes into the quoted
                            // replace-button label.
                            txt += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_5004_BLESSURE_CHANGEMENT_SUITE" + femme).Replace("#b2", "\"" + LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAILS_REMPLACER_BLESSURE" + femme).Replace("#j1", joueur.EtatCivil.NomComplet) + "\"").Replace("#b", "\"" + LibLOCA.Localisation.GetStringFromResources("BOUTON_INTERAGIR") + "\"");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SelectionNationaleRemplacant"));
            }
        }
    }
}

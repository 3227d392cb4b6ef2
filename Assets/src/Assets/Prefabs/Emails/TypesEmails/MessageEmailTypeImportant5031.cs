/*
 * Builds the body of a message about one player, choosing its wording from an operation code in
 * Info7. The player from Info2 is linked as "#j1". Depending on the code, a competition from Info6
 * is linked as "#c1", and recruitment-period limits found at the message's reception date (Info4,
 * in seconds) are appended. Every resource key gets a suffix derived from the player's sex so the
 * localized string can agree with it. The player's picture is handed to the MessagingScript, and
 * an exception is logged while the partial text is still returned.
 */
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Competitions;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5031 : HeritageMessageEmail, IMessageTransfert
    {
        #region CONSTANTES

        public const int Type = 5031;

        #endregion
        
        public MessageEmailTypeImportant5031(MessageEmail mess) : base(mess)
        {
        }
        
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string text = string.Empty;
            List<AffichageDesHyperlinks> liensRecrutement = new List<AffichageDesHyperlinks>();

            try
            {
                int joueurId = Info2;
                // The byte casts keep only the low eight bits of each Info field, so these codes
                // are expected to lie in 0–255; in C#'s default unchecked context 256 would become
                // 0.
                byte typeContratId = (byte)Info3;
                int competitionId = Info6;
                byte typeOpe = (byte)Info7;
                byte exceptionId = (byte)Info8;

                // The period lookups below use this reception date, not the current game date, so
                // the rules shown are the ones in force when the message was received.
                var dateReception = DateMetier.RechercherDateDepuisSecondes(Info4);

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(joueurId);
                // This suffix is appended to the resource keys below to select the variant that
                // matches the player's sex.
                string adaptativeText_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur.EtatCivil.IdJoueur, ref liensRecrutement);

                // A code that no case lists leaves the text empty, while the "#j1" link and the
                // picture are still set.
                switch (typeOpe)
                {
                    // This code also links Info5 as "#j2" through the same player-link helper.
                    case 1:
                        text = Localisation.GetStringFromResources("MESSAGE_140_MEDICAL_0" + adaptativeText_sexe);
                        int clubId = Info5;
                        AffichageDesHyperlinks.AjouterUnJoueur("#j2", clubId, ref liensRecrutement);
                        break;
                    case 2:
                        // Without a positive competition id nothing is written for this code, and
                        // the text stays empty.
                        if(competitionId > 0)
                        {
                            Competition currentcompet = Competitions_SVC.RechercherCompetitionParId(competitionId);
                            PeriodeRecrutement pr = currentcompet.Regles.RechercherPeriodeEnCours(dateReception);

                            text = Localisation.GetStringFromResources("MESSAGE_140_0" + adaptativeText_sexe) + "<BR><BR>";
                            AffichageDesHyperlinks.AjouterUneCompetition("#c1", currentcompet, ref liensRecrutement);
                            
                            // No sentence is added when there is no current period or when its
                            // limit equals byte.MaxValue (255). A limit of 1 takes the singular
                            // string, and any other value takes the plural one: for example, 3
                            // turns "#nb" into "3".
                            if(pr != null && pr.LimitesNbJoueurs != byte.MaxValue)
                            {
                                if(pr.LimitesNbJoueurs == 1)
                                {
                                    text += Localisation.GetStringFromResources("MESSAGE_140_5_SINGULAR" + adaptativeText_sexe);
                                }
                                else
                                {
                                    text += Localisation.GetStringFromResources("MESSAGE_140_5_PLURAL" + adaptativeText_sexe).Replace("#nb", pr.LimitesNbJoueurs.ToString());
                                }
                            }
                        }
                        break;
                    case 4:
                        if(competitionId > 0)
                        {
                            Competition currentcompet = Competitions_SVC.RechercherCompetitionParId(competitionId);
                            text = Localisation.GetStringFromResources("MESSAGE_140_2" + adaptativeText_sexe);
                            AffichageDesHyperlinks.AjouterUneCompetition("#c1", currentcompet, ref liensRecrutement);
                        }
                        break;
                    case 20: // Vérification d'exceptions
                        // The exception id from Info8 is turned into its display name, which
                        // replaces "#name" in the template.
                        text = Localisation.GetStringFromResources("MESSAGE_140_1" + adaptativeText_sexe).Replace("#name", Contrats_SVC.RechercherLeNomDeLException(exceptionId));
                        break;
                    case 3:
                        if(competitionId > 0)
                        {
                            Competition currentcompet = Competitions_SVC.RechercherCompetitionParId(competitionId);
                            PeriodeRecrutement pr = currentcompet.Regles.RechercherPeriodeEnCours(dateReception);

                            text = Localisation.GetStringFromResources("MESSAGE_140_0" + adaptativeText_sexe) + "<BR><BR>";
                            AffichageDesHyperlinks.AjouterUneCompetition("#c1", currentcompet, ref liensRecrutement);

                            if(null != pr)
                            {
                                // Unlike code 2, this limit is looked up for the specific contract
                                // type taken from Info3.
                                int nbLimx = PeriodesRecrutement_SVC.RechercherLeNombreDeJoueursAutorisePourCeTypeDeContrat(pr, typeContratId);
                                // A limit of 1, or any ordinary limit, gets its own break, the
                                // contract type's name and a localized colon before the limit
                                // sentence. A limit of 255 appends the no-limit string directly
                                // after the earlier breaks. For example, nbLimx 4 gives the type
                                // name, a colon and CONTRACT_LIMIT_X with "#nb" set to "4".
                                if(nbLimx == 1)
                                {
                                    text += "<BR><BR>" + Contrats_SVC.RechercherLeNomDuTypeDeContrat(typeContratId) + Localisation.GetColon();
                                    text += Localisation.GetStringFromResources("CONTRACT_LIMIT_1" + adaptativeText_sexe);
                                }
                                else if(nbLimx == byte.MaxValue)
                                {
                                    text += Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT");
                                }
                                else
                                {
                                    text += "<BR><BR>" + Contrats_SVC.RechercherLeNomDuTypeDeContrat(typeContratId) + Localisation.GetColon();
                                    text += Localisation.GetStringFromResources("CONTRACT_LIMIT_X" + adaptativeText_sexe).Replace("#nb", nbLimx.ToString());
                                }
                            }
                        }
                        break;
                    case 21:
                        text = Localisation.GetStringFromResources("MESSAGE_140_3" + adaptativeText_sexe);
                        break;
                }

                // Only the player's id goes into the image list, so the picture shown is the
                // player's whatever the operation code.
                int[] idImages = new[] {joueur.EtatCivil.IdJoueur};

                control.SetImages(idImages, new[] { 0, -1 });
            }
            catch (System.Exception ex)
            {
                // The failure is logged rather than rethrown, so the text assigned by the chosen
                // case is still displayed.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return GetDefaultTextBlock(text, liensRecrutement, TextAlignmentOptions.MidlineLeft);
        }
    }
}

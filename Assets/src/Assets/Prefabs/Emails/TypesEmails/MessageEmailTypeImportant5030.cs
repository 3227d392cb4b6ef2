/*
 * Builds the body of a message that announces a date and links one team, then shows both teams'
 * pictures beside it. GetContenuEmail reads the base message's Info2 and Info3 as team ids, Info4
 * as a match id and Info_comple as a date in seconds. It fills a localized template, records a
 * "#t1" hyperlink and hands both team images to the MessagingScript. An exception is logged, and
 * the text built before it, possibly empty, is still returned through GetDefaultTextBlock.
 */
using System.Collections.Generic;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC.Calendriers;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5030 : HeritageMessageEmail, IMessageCalendrier
    {
        #region CONSTANTES

        public const int Type = 5030;

        #endregion
        

        public MessageEmailTypeImportant5030(MessageEmail mess) : base(mess)
        {
        }
        
        /// <summary>
        /// The link list is filled by reference through AffichageDesHyperlinks and handed to
        /// GetDefaultTextBlock together with the text.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string text = string.Empty;
            List<AffichageDesHyperlinks> liensRecrutement = new List<AffichageDesHyperlinks>();

            try
            {
                Equipe equipeCaller = Equipes_SVC.RechercherEquipeParId(Info2);
                Equipe equipeCallerOpponent = Equipes_SVC.RechercherEquipeParId(Info3);
                int matchId = Info4;
                string info_comple = Info_comple;

                int value = 0;
                // Fallback date: the current game date, kept when Info_comple holds no number.
                var dateCalling = Partie_Memoire.DateActuelle;

                // Info_comple must be a non-empty whole number of seconds, which DateMetier turns
                // into a date; an empty or non-numeric value such as "abc" keeps the current game
                // date.
                if (info_comple.Length > 0 && int.TryParse(info_comple, out value))
                {
                    dateCalling = DateMetier.RechercherDateDepuisSecondes(value);
                }

                // A positive match id makes the match be looked up, and the lookup's result picks
                // one of two branches; zero or a negative id goes to the outer else. Each branch
                // uses the same template and the same link rule.
                if (matchId > 0)
                {
                    CalendrierMatch foundMatch = Calendrier_SVC.RechercherMatchParId(matchId);

                    if (foundMatch.EquipeHome == Partie_Memoire.Equipe_id || foundMatch.EquipeHome == Partie_Memoire.EquipeNationaleId || foundMatch.EquipeAway == Partie_Memoire.Equipe_id || foundMatch.EquipeAway == Partie_Memoire.EquipeNationaleId)
                    {
                        // The "d" format gives the short date pattern of the current localization
                        // culture, and it replaces the "#date" placeholder.
                        text = Localisation.GetStringFromResources("MESSAGE_5030_0").Replace("#date", dateCalling.ToString("d", Localisation.CurrentCulture));

                        // The link always names the side that is not the player's: if the caller
                        // is the player's club or national team, "#t1" points at the opponent,
                        // otherwise at the caller.
                        if (equipeCaller.IdEquipe == Partie_Memoire.Equipe_id || equipeCaller.IdEquipe == Partie_Memoire.EquipeNationaleId)
                        {
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCallerOpponent, ref liensRecrutement, true);
                        }
                        else
                        {
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCaller, ref liensRecrutement, true);
                        }
                    }
                    else
                    {
                        text = Localisation.GetStringFromResources("MESSAGE_5030_0").Replace("#date", dateCalling.ToString("d", Localisation.CurrentCulture));

                        if (equipeCaller.IdEquipe == Partie_Memoire.Equipe_id || equipeCaller.IdEquipe == Partie_Memoire.EquipeNationaleId)
                        {
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCallerOpponent, ref liensRecrutement, true);
                        }
                        else
                        {
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCaller, ref liensRecrutement, true);
                        }
                    }
                }
                else
                {
                    text = Localisation.GetStringFromResources("MESSAGE_5030_0").Replace("#date", dateCalling.ToString("d", Localisation.CurrentCulture));

                    if (equipeCaller.IdEquipe == Partie_Memoire.Equipe_id || equipeCaller.IdEquipe == Partie_Memoire.EquipeNationaleId)
                    {
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCallerOpponent, ref liensRecrutement, true);
                    }
                    else
                    {
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeCaller, ref liensRecrutement, true);
                    }
                }

                // Images are set for both teams, caller first, each tagged as a team picture; this
                // runs only if nothing above threw.
                int[] idImages = new[] {equipeCaller.IdEquipe, equipeCallerOpponent.IdEquipe };

                control.SetImages(idImages, new[] { VisuelPhoto.TYPE_EQUIPE, VisuelPhoto.TYPE_EQUIPE });
            }
            catch (System.Exception ex)
            {
                // The failure is logged with the class and method name instead of propagating, so
                // the message still renders with whatever text exists.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            // Wraps the text and the collected links into the message's GameObject with
            // midline-left alignment.
            return GetDefaultTextBlock(text, liensRecrutement, TextAlignmentOptions.MidlineLeft);
        }
    }
}

/*
 * Builds a message about the player in Info4 and the team in Info2, linked as "#j1" and "#e1",
 * with the text variant chosen by the player's sex. When Info3 names a competition whose rules
 * have a cursus, the cursus text with link "#c1" is used. Otherwise, including when Info3 is 0 or
 * less, the text depends on whether Info2 equals the team stored in the saved game. A fixed
 * closing line follows, and the images show the player and the team.
 */
using LibMEMOIRE;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5015 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5015;

        public MessageEmailTypeImportant5015(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                int id_joueur = Info4;
                var j = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
                string sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                int id_competition = Info3;
                int id_equipe = Info2;
                // For example, Info3 = 0 with Info2 equal to Partie_Memoire.Equipe_id gives
                // MESSAGE_118_0 plus the suffix; a different team gives MESSAGE_118_7 plus the
                // suffix.
                if (id_competition > 0)
                {
                    var comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition);
                    if (comp.Regles.AUnCursus == true)
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_3" + sexe);
                        AffichageDesHyperlinks.AjouterUneCompetition("#c1", comp, ref hyperlinks);
                    }
                    else
                    {
                        if (id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                        {
                            content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_0" + sexe);
                        }
                        else
                        {
                            content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_7" + sexe);
                        }
                    }
                }
                else
                {
                    if (id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_0" + sexe);
                    }
                    else
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_7" + sexe);
                    }
                }
                // The links are registered after the text is chosen, so the chosen template
                // decides which of "#j1", "#e1" or "#c1" actually appear.
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", j, ref hyperlinks);
                AffichageDesHyperlinks.AjouterUneEquipe("#e1", id_equipe, ref hyperlinks);
                content += "<BR>";
                                
                // Unlike message 5014, the closing line here is MESSAGE_118_2.
                content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_2");

                int[] ids = new int[] { j.EtatCivil.IdJoueur, id_equipe };
                control.SetImages(ids, new int[] { 0, (int)EquipesType.NBA });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}

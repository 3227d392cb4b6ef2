/*
 * Builds a message about a person known only by the full name in Info_comple, inserted as plain
 * text, and the team in Info2, linked as "#e1". When Info3 names a competition whose rules have a
 * cursus, the cursus text with link "#c1" is used. Otherwise, including when Info3 is 0 or less,
 * the text depends on whether Info2 equals the team stored in the saved game. The sex suffix comes
 * straight from Info9 rather than a lookup, and a fixed closing line follows.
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
    public class MessageEmailTypeImportant5014 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5014;

        public MessageEmailTypeImportant5014(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                // Info9 carries the sex id directly; the byte cast keeps only its low 8 bits.
                byte id_sexe_pre_lu = (byte)Info9;
                string message_lu = Design_SVC.RechercherStringSexe(id_sexe_pre_lu);
                string nom_complet = Info_comple;
                int id_competition=Info3;
                int id_equipe=Info2;
                if (id_competition > 0)
                {
                    var comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition);
                    if (comp.Regles.AUnCursus == true)
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_3" + message_lu);
                        AffichageDesHyperlinks.AjouterUneCompetition("#c1", comp, ref hyperlinks);
                    }
                    else
                    {
                        if (id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                        {
                            content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_0" + message_lu);
                        }
                        else
                        {
                            content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_7" + message_lu);
                        }
                    }
                }
                else
                {
                    if (id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_0" + message_lu);
                    }
                    else
                    {
                        content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_7" + message_lu);
                    }
                }
                
                // The name is inserted as literal text, so "#j1" never becomes a link in this
                // message.
                content = content.Replace("#j1", nom_complet);
                AffichageDesHyperlinks.AjouterUneEquipe("#e1", id_equipe, ref hyperlinks);
                content += "<BR>";
                content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_1");

                // Only the team has an image; the second slot is 0 with type -1.
                int[] ids = new int[] { id_equipe, 0 };
                control.SetImages(ids, new int[] { (int)EquipesType.NBA, -1 });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}

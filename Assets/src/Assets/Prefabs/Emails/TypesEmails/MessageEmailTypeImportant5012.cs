/*
 * Builds a message about a team's objective in a competition. The competition is found from Info3,
 * Info4, Info5 and the sex of team Info2, and is inserted as link "#hp1". It is followed by the
 * objective's name and a line with Info6 substituted for "#nb". While the objective has not been
 * evaluated, a link to the objective editor is added. The competition is the only image.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibMETIER.Objectifs;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Objectifs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5012 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 5012;

        public MessageEmailTypeImportant5012(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                // In the default unchecked context, the (byte) cast keeps only the low 8 bits of
                // Info4.
                Competition comp = Competitions_SVC.RechercherCompetitionDepuisLesParametres(Info3, (byte)Info4, Info5, LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2).Sexe);
                AffichageDesHyperlinks.AjouterUneCompetition("#hp1", comp, ref hyperlinks);

                // The text is split around "#c1" and the link token "#hp1" is put in its place.
                // Because of RemoveEmptyEntries, the template needs text on both sides of "#c1",
                // since s[1] is read next.
                string[] s = LibLOCA.Localisation.GetStringFromResources("MESSAGE_110_0").Split(new string[] { "#c1" }, StringSplitOptions.RemoveEmptyEntries);
                content += s[0];
                content += "#hp1";
                content += s[1];

                Objectif obj = Objectifs_SVC.RechercherObjectifEnFonctionDesparametres(Info2, Info3);               
                // An empty name falls back to the "no objective" text.
                string nom_obj_aff = Objectifs_SVC.RechercherLeNomDeLObjectif(obj.Objectif_dirigeant, obj);
                if (nom_obj_aff.Length == 0) { nom_obj_aff = LibLOCA.Localisation.GetStringFromResources("REUNION_OBJECTIF_AUCUN"); }                

                content += "<BR>";
                content += nom_obj_aff;
                content += "<BR>";
                content += "<BR>";

                content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_110_1").Replace("#nb", Info6.ToString());
                // The modify-objective link is added only while Note_satisfaction is NON_EVALUE;
                // its click receives the Objectif object as tag.
                if (obj.Note_satisfaction == (byte)REUNION.SATISFACTION.NON_EVALUE)
                {
                    hyperlinks.Add(new AffichageDesHyperlinks("#hp2", LibLOCA.Localisation.GetStringFromResources("REUNION_OBJECTIF_EVOLUER"), new ClickEventHyperlink(GameController.This.afficher_modifier_objectif), obj));
                    content += "<BR>";
                    content += "<BR>";
                    content += "#hp2";
                }

                control.SetImages(new int[] { comp.Id }, new int[] { (int)EquipesType.COMPETITIONS });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}

/*
 * Builds a message about the player in Info3 and the team in Info2, linked as "#j1" and "#t1",
 * with a gendered text chosen by the player's sex. When the player has statistics with that team,
 * it appends his averaged points, assists and rebounds. A singular template is used for one match,
 * and a plural one carrying the match count otherwise. The images show the player and the team.
 */
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5011 : HeritageMessageEmail, IMessageCalendrier
    {
        public const int Type = 5011;

        public MessageEmailTypeImportant5011(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                string sexe = string.Empty;
                Joueur j = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info3));
                var equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2);
                sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);

                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_106_0" + sexe);

                int[] ids = new int[] { j.EtatCivil.IdJoueur, equipe.IdEquipe };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", j, ref hyperlinks);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperlinks);

                // StatistiquesMoyennes only holds values once CreerLesStatistiquesMoyennes has
                // been called below.
                StatistiquesMoyennes sm = new StatistiquesMoyennes();
                int id_equipe = equipe.IdEquipe;
                List<StatistiquesJoueur> liste;
                List<int> liste_id_joueurs = new List<int>(); liste_id_joueurs.Add(j.EtatCivil.IdJoueur);
                // The lookup is limited to this one player within the team from Info2.
                liste = Statistiques_SVC.RechercherLesStatistiquesDesJoueursDUneEquipe(id_equipe, liste_id_joueurs);

                // With no statistics rows, no stats paragraph is added and only the base text is
                // shown.
                if (liste.Count > 0)
                {
                    content += "<BR><BR>";
                    sm.CreerLesStatistiquesMoyennes(liste);

                    // For example, one match uses MESSAGE_5011_STATS_1 with #pts, #assist and
                    // #rebounds replaced. Five matches use MESSAGE_5011_STATS_X, where #nb is also
                    // replaced by "5".
                    if (sm.Nb_match == 1)
                    {
                        content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_5011_STATS_1" + sexe).Replace("#pts", sm.PointsStr).Replace("#assist", sm.PassesDecisivesStr).Replace("#rebounds", sm.RebondsStr);
                    }
                    else
                    {
                        content += LibLOCA.Localisation.GetStringFromResources("MESSAGE_5011_STATS_X" + sexe).Replace("#nb", sm.Nb_match.ToString()).Replace("#pts", sm.PointsStr).Replace("#assist", sm.PassesDecisivesStr).Replace("#rebounds", sm.RebondsStr);
                    }
                    
                }
                    
                control.SetImages(ids, new int[] { 0, (int)EquipesType.NBA });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}

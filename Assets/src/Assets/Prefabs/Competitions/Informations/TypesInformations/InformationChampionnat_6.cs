/*
 * Builds the rich-text body of a rumour item about one player and one team. It loads both from the
 * message's Info fields and picks a localized headline. It then appends a reason sentence chosen
 * by Info9 and, when any exist, sentences about the player's career. Each player and team is
 * written into the text as a numbered tag and registered in a hyperlink list, which
 * GetDefaultTextBlock turns into the displayed block. The controller receives the ids for its two
 * images. Tag numbers come from instance counters that the headline and the career sentences draw
 * from in turn.
 */
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_6 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageRumeur
    {
        #region Variables

        /// <summary>
        /// Type d'information
        /// </summary>
        public const int Type = 6;

        //Index des balises dans les messages d'informations
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        #endregion Variables

        #region Constructeurs

        public InformationChampionnat_6(InformationChampionnat mess) : base(mess)
        {
        }
        
        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// Any exception from the lookups or the formatting is logged and swallowed, so the text
        /// and links built up to that point, possibly empty, are still returned as a block.
        /// </summary>
        public override UnityEngine.GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string contenu = string.Empty;
            List<AffichageDesHyperlinks> hyperlinkslist = new List<AffichageDesHyperlinks>();

            try
            {
                int salaire = base.Info4;
                int nbAns = base.Info5;
                int nbAns2 = base.Info6;
                int salaire2 = base.Info7;
                int salaire1 = base.Info8;
                int id_raison = base.Info9;

                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(base.Info1);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);

                string sexeDeclinaison = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The key joins Info4, Info5 and the sex suffix, e.g. 2 and 3 give
                // "MESSAGE_RUMOR_2_3" plus the suffix. The fixed "#j1" and "#t1" placeholders are
                // renamed to counter-based tags so they match the tags registered just below.
                contenu = LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_" + salaire + "_" + nbAns + sexeDeclinaison)
                    .Replace("#website", "www.game-site.example")
                    .Replace("#j1", "#j" + index_joueur)
                    .Replace("#t1", "#t" + this.index_equipe);

                AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref hyperlinkslist);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref hyperlinkslist);
                // Decrementing after registering means the next tags drawn from the counters, by
                // the career sentences, differ from the headline's.
                index_joueur--;
                index_equipe--;

                // An Info9 outside 1–8 appends nothing. Amounts are converted to the current
                // currency and formatted by GetStringNb. Only the amount followed by the currency
                // abbreviation is passed isLastNumber = true.
                switch (id_raison)
                {
                    #region Raison

                    // Longer placeholders are replaced first, because replacing "#nb" earlier
                    // would also rewrite the start of "#nb2" (or "#nb3"), leaving a stray digit
                    // after the number.
                    case 1: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_1")
                            .Replace("#nb2", nbAns2.ToString())
                            .Replace("#nb", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire2, 0), true) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise()); break;
                    case 2: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_2")
                            .Replace("#nb3", nbAns2.ToString())
                            .Replace("#nb2", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire1, 0), true) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise())
                            .Replace("#nb", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire2, 0), false)); break;
                    case 3: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_3")
                            .Replace("#nb", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire2, 0), true) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise()); break;
                    case 4: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_4")
                            .Replace("#nb2", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire1, 0), true) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise())
                            .Replace("#nb", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire2, 0), false)); break;
                    case 5: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_5")
                            .Replace("#nb", nbAns2.ToString()); break;
                    case 6: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_6")
                            .Replace("#nb2", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire1, 0), true) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise())
                            .Replace("#nb", GetStringNb(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire2, 0), false)); break;
                    case 7: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_7"); break;
                    case 8: contenu += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_SALARY_8"); break;
                        #endregion
                }

                //Récupérer une phrase qui correspond au type de saison du joueur
                List<LibMETIER.IHM.Sentence> list = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, base.Date, true);
                // The counters are passed by ref, so this call can renumber the sentences' tags
                // from their current values and move the counters on.
                LibMETIER.IHM.Sentence.ReplaceIndexes(list, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);

                // Two line breaks separate the career text from the rumour, and they are added
                // only when at least one sentence was found.
                if (list != null && list.Count > 0)
                {
                    contenu += "<BR><BR>";
                    contenu = AffichageDesHyperlinks.AjouterLesPhrases(contenu, ref hyperlinkslist, list);
                }

                // Ids and image types are paired by position: the player id goes with type 0 and
                // the team id with type 1.
                int[] news_id = new int[2];
                news_id[0] = joueur.EtatCivil.IdJoueur;
                news_id[1] = equipe.IdEquipe;
                int[] type_image_info = new int[2];
                type_image_info[0] = 0;
                type_image_info[1] = 1;
                control.SetImages(news_id, type_image_info);

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }

            return GetDefaultTextBlock(contenu, hyperlinkslist, TextAlignmentOptions.MidlineLeft);
        }

        /// <summary>
        /// Above 10,000,000 the amount is shown in millions to one decimal, e.g. 12,345,678 gives
        /// 12.3, with the million word only when isLastNumber is true. Above 3,000,000 it is
        /// rounded to the nearest 100,000. Anything else is passed to Pointf unchanged. Both bounds
        /// are strict, so exactly 10,000,000 takes the rounding branch.
        /// </summary>
        string GetStringNb(double nb, bool isLastNumber)
        {
            if (nb > 10000000)
            {
                double d = Math.Round((nb / 1000000), 1);
                if (!isLastNumber)
                    return LibTRANSVERSE.Helper.Utils.Pointf(d);
                else
                    return LibTRANSVERSE.Helper.Utils.Pointf(d) + LibLOCA.Localisation.GetStringFromResources("MILLION");
            }
            else if (nb > 3000000)
            {
                // Math.Round rounds halves to even by default: 4,550,000 gives 45.5, then 46, then
                // 4,600,000, while 4,450,000 gives 44.5, then 44, then 4,400,000.
                nb = (int)(Math.Round(nb / (double)100000) * 100000);
                return LibTRANSVERSE.Helper.Utils.Pointf(nb);
            }
            else
                return LibTRANSVERSE.Helper.Utils.Pointf(nb);
        }

        #endregion Méthodes
    }
}

/*
 * Builds a message listing several players who signed for the team in Info3. The MESSAGE_5027_0
 * template variant is chosen by the sex of the team in Info2, and #t1 links to the team in Info3.
 * Each player id in the comma-separated Info_comple adds one linked line. The player with the
 * highest Moyenne is pictured next to that team. Exceptions are logged, and the partial list is
 * returned.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5027 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5027;

        public MessageEmailTypeImportant5027(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
        {
        }

        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            string contenu_traduit = string.Empty;
            List<AffichageDesHyperlinks> affichage_hyperlink = new List<AffichageDesHyperlinks>();

            if ((true))
            {
                try
                {
                    //On récupère le club quitté
                    int id_equipe_quittee = Info2;
                    int id_equipe_acceptee = Info3;
                    Equipe equipe_quittee = Equipes_SVC.RechercherEquipeParId(id_equipe_quittee);
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(equipe_quittee.Sexe);
                    //On récupère le joueur avec la meilleur moyenne
                    int id_joueur = 0;
                    contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5027_0" + sexe);
                    //Ce matin, 3 coéquipiers ont signé chez XYZ pour 3 saisons
                    AffichageDesHyperlinks.AjouterUneEquipe("#t1", id_equipe_acceptee, ref affichage_hyperlink, true, false);

                    // Line tags count down from #j9999, so three players yield #j9999, #j9998 and
                    // #j9997.
                    int index_j = 9999;
                    double max_moyenne = 0;

                    // This break plus the one before each tag puts the first player two lines
                    // under the heading.
                    contenu_traduit = contenu_traduit + "<BR>";
                    string[] str_js = Info_comple.Split(',');
                    // Entries that do not parse are skipped without using a tag. For example,
                    // "12,,34" gives two lines, for players 12 and 34.
                    for (int i = 0; i < str_js.Length; i++)
                    {
                        int id_j = 0;
                        if (int.TryParse(str_js[i], out id_j))
                        {
                            string balise_j = "#j" + index_j;
                            index_j--;
                            contenu_traduit = contenu_traduit + "<BR>" + balise_j;
                            //on récupère le joueur
                            Joueur j = Joueurs_SVC.RechercherJoueurParId(int.Parse(str_js[i]));
                            // The strict comparison keeps the first of several tied players. If no
                            // player has a positive Moyenne, id_joueur stays 0 and that id is
                            // passed for the picture.
                            if (j.Moyenne > max_moyenne)
                            {
                                id_joueur = j.EtatCivil.IdJoueur;
                                max_moyenne = j.Moyenne;
                            }
                            AffichageDesHyperlinks.AjouterUnJoueur(balise_j, j, ref affichage_hyperlink, false, false);
                        }
                    }
                    // Image ids and types are paired by position: player, then team.
                    control.SetImages(new int[] { id_joueur, id_equipe_acceptee }, new int[] { VisuelPhoto.TYPE_JOUEUR, VisuelPhoto.TYPE_EQUIPE });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}

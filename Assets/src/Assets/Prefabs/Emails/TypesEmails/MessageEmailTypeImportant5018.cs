using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// ce matin X nous quitte pour rejoindre l'équipe Y en contrat pro pour N saisons, survolez le nom du joueur pour consulter sa fiche.
    /// </summary>
    public class MessageEmailTypeImportant5018 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5018;

        public MessageEmailTypeImportant5018(LibMETIER.Messagerie.MessageEmail mess) : base(mess)
        {
        }

        /// <summary>
        /// Builds the body text from the message fields and fills the image slots; any exception is
        /// logged and the text built so far is still returned.
        /// </summary>
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            string contenu_traduit = string.Empty;
            List<AffichageDesHyperlinks> affichage_hyperlink = new List<AffichageDesHyperlinks>();

            if ((true))
            {
                try
                {
                    // Info2 holds the user's team id here, while Info3 holds the number of days ahead
                    // (30) in which the sender looked for finishing contracts.
                    int id_equipe_quittee = Convert.ToInt32(Info2);
                    int id_equipe_acceptee = Info3;
                    //on récupère le club quitté
                    Equipe equipe_quittee = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe_quittee);
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(equipe_quittee.Sexe);
                    //On récupère le joueur avec la meilleur moyenne
                    int id_joueur = 0;
                    List<LibMETIER.Contrats.ContratJoueur> lst_joueurs = LibSVC.Contrats.Contrats_SVC.RechercherContratsJoueursFinissants(id_equipe_quittee, Date, id_equipe_acceptee);
                    // Exactly one finishing contract gets the single-player wording; zero or
                    // several contracts go to the list wording, so an empty list yields a list
                    // with no names and id_joueur stays 0.
                    if (lst_joueurs.Count == 1)
                    {
                        //1 seul joueur
                        //Ce matin Titi a signé en faveur de XYZ pour 3 saisons
                        id_joueur = lst_joueurs[0].Id_joueur;
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_116_0_0" + sexe);
                        // The #nb placeholder is filled with that number of days from Info3.
                        contenu_traduit = contenu_traduit.Replace("#nb", id_equipe_acceptee.ToString());
                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", id_joueur, ref affichage_hyperlink, false, false);
                    }
                    else
                    {
                        //plusieurs joueurs
                        //Ce matin, 3 coéquipiers ont signé chez XYZ pour 3 saisons
                        contenu_traduit = LibLOCA.Localisation.GetStringFromResources("MESSAGE_116_1_0" + sexe);
                        contenu_traduit = contenu_traduit.Replace("#nb", id_equipe_acceptee.ToString());

                        // Each listed player gets a distinct tag counting down from #j9999, so the
                        // tags cannot collide with #j1 or other low tags in the resource text.
                        int index_j = 9999;
                        double max_moyenne = 0;

                        // The line break is added once before the loop, and each player then adds
                        // another, so the names start after a blank line.
                        contenu_traduit = contenu_traduit + "<BR>";
                        for (int i = 0; i < lst_joueurs.Count; i++)
                        {
                            string balise_j = "#j" + index_j;
                            index_j--;
                            contenu_traduit = contenu_traduit + "<BR>" + balise_j;
                            //on récupère le joueur
                            Joueur j = Joueurs_SVC.RechercherJoueurParId(lst_joueurs[i].Id_joueur);
                            // A strict comparison keeps the first player on a tie; a player whose
                            // average is zero or below never replaces the starting value, so
                            // id_joueur can stay 0.
                            if ((j.Moyenne > max_moyenne))
                            {
                                id_joueur = j.EtatCivil.IdJoueur;
                                max_moyenne = j.Moyenne;
                            }
                            AffichageDesHyperlinks.AjouterUnJoueur(balise_j, j, ref affichage_hyperlink, false, false);
                        }
                        contenu_traduit = contenu_traduit + "<BR><BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_116_2_0" + sexe);
                    }
                    // The image ids and the type codes are matched by position: the left team
                    // first, then the player with the best average.
                    control.SetImages(new int[] { id_equipe_quittee, id_joueur }, new int[] { VisuelPhoto.TYPE_EQUIPE, VisuelPhoto.TYPE_JOUEUR });
                }
                catch (Exception ex)
                { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
            }

            return GetDefaultTextBlock(contenu_traduit, affichage_hyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}

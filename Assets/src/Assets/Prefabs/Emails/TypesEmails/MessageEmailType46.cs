/*
 * Builds the body of message type 46 for the player found by Info2, and only the player picture is
 * sent to the control. It starts with a sex-specific main text. When Info_comple deserializes to a
 * list of refusal reasons, one paragraph follows for the most important reason. At most one
 * closing paragraph comes last: a new-offer text when Info9 is 1, MESSAGE_46_2 when the player has
 * no "limite_envoi_contrat" event, or a #newoffer link to the transfer list when the player's
 * IdEquipe is 0. Exceptions are logged and the partial text is returned.
 */
using LibMETIER.Competitions;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibMEMOIRE.Partie;
using LibSVC.Coachs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType46 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 46;

        public MessageEmailType46(MessageEmail mess) : base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                String sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                List<RaisonRefus> raison_refus = new List<RaisonRefus>();
                // An empty Info_comple means no reasons. Anything that does not deserialize to a
                // List<RaisonRefus> is ignored and the list stays empty, so the reason paragraph
                // is skipped.
                if (Info_comple.Length > 0)
                {
                    object o = String_Utils.DeserializeObject(Info_comple);
                    if ((o != null) && o is List<RaisonRefus>)
                    {
                        raison_refus = (List<RaisonRefus>)o;
                    }
                }

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);

                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_46_0" + sexe_court);

                // Message raison du refus
                if (raison_refus != null && raison_refus.Count > 0)
                {
                    s += @"<BR>";
                    s += @"<BR>";

                    // The reason with the highest Importance wins. OrderByDescending is a stable
                    // sort, so on a tie the reason that comes first in the stored list is used.
                    RaisonRefus raison = raison_refus.OrderByDescending(u => u.Importance).FirstOrDefault();
                    switch (raison.TypeRefus)
                    {
                        case LibEnumerateur.EnumTypeRaisonRefus.RefusDeJouerDansCetteCompetitionAucuneChance:

                            s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_0" + sexe_court);
                            // The cast relies on a reason with this TypeRefus being of this
                            // subclass; otherwise it throws into the catch. Its IdCompetition is
                            // bound to the #c1 token.
                            AffichageDesHyperlinks.AjouterUneCompetition("#c1", ((RefusDeJouerDansCetteCompetitionAucuneChance)raison).IdCompetition, ref liste_hyperliens, true, false);
                            break;

                        case LibEnumerateur.EnumTypeRaisonRefus.MauvaisChoixDeJouerDansCetteCompetition:

                            // c'est le message principal, il faut ajuster un tout petit peu pour chaque raison
                            if (raison.Importance > 200)
                            {
                                // Importance is compared strictly with 200: 250 selects REASON_1,
                                // while 200 or less selects REASON_2. Reason types missing from
                                // this switch add only the two line breaks.
                                s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_1" + sexe_court);
                            }
                            else
                            {
                                s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_2" + sexe_court);
                            }
                            break;

                        case LibEnumerateur.EnumTypeRaisonRefus.DecliningTitleRace:

                            s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_3" + sexe_court);
                            break;

                        case LibEnumerateur.EnumTypeRaisonRefus.DecliningWorldTitle:

                            s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_4" + sexe_court);
                            break;

                        case LibEnumerateur.EnumTypeRaisonRefus.AlreadyHaveToPlayInWorldTitle:

                            s += LibLOCA.Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_8" + sexe_court);
                            break;
                    }
                }

                // The closing paragraphs are exclusive and tested in this order. When none
                // matches, the message ends after the main text and any reason.
                if (Info9 == 1)
                {
                    s += @"<BR>";
                    s += @"<BR>";

                    Personne humain = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
                    string sexe = Design_SVC.RechercherStringSexe(humain.Sexe);
                    // The text is chosen by the current coach's sex, not the player's. Its #j1 is
                    // renamed #j2 so it does not clash with the #j1 link already bound to the
                    // player.
                    s += LibLOCA.Localisation.GetStringFromResources("MESSAGE_CONTRACT_NEW_OFFER" + sexe).Replace(@"#j1", @"#j2");

                    // mettre les liens apres pour ne pas pourrir le "#j2"
                    AffichageDesHyperlinks.AjouterUnJoueur("#j2", joueur, ref liste_hyperliens, true, false);
                    s += @"<BR>";
                }
                else if (Evenement.rechercherEvenementsParArgIdEtFonction("limite_envoi_contrat", joueur.EtatCivil.IdJoueur).Count == 0)
                {
                    // Reached when Info9 is not 1 and the event search for the player's id returns
                    // an empty list.
                    s += @"<BR>";
                    s += @"<BR>";
                    s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_46_2" + sexe_court);
                }
                else if (joueur.EtatCivil.IdEquipe == 0)
                {
                    // Reached only when such an event exists and the player's IdEquipe is 0. The
                    // link hands the player id to afficher_transfert_liste.
                    s += @"<BR>";
                    s += @"<BR>";
                    s += "#newoffer";
                    liste_hyperliens.Add(new AffichageDesHyperlinks("#newoffer",
                        LibLOCA.Localisation.GetStringFromResources("CONTRACT_NEW_OFFER"),
                        new ClickEventHyperlink(GameController.This.afficher_transfert_liste),
                        (object)joueur.EtatCivil.IdJoueur, 0, true));
                    s += @"<BR>";
                }

                int[] ids_images = new int[2] { joueur.EtatCivil.IdJoueur, 0 };

                control.SetImages(ids_images, new int[2] { 0, -1 });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            return GetDefaultTextBlock(s, liste_hyperliens);
        }
    }

}

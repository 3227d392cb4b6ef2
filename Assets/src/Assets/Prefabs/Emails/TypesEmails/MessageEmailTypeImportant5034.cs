/*
 * Builds the body of a message about one player, optionally followed by one reason chosen from a
 * list of RaisonRefus serialized in Info_comple. The player from Info2 is linked as "#j1", and the
 * player's sex selects variants of each resource key. The player and the id in Info3 are handed to
 * the MessagingScript as images. Text goes into a StringBuilder that is read after the catch, so
 * sentences appended before a failure still appear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LibLOCA;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5034 : HeritageMessageEmail, IMessageCalendrier
    {
        #region CONSTANTES

        public const int Type = 5034;
        
        #endregion

        public MessageEmailTypeImportant5034(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            StringBuilder text = new StringBuilder();
            List<AffichageDesHyperlinks> liensRecrutement = new List<AffichageDesHyperlinks>();

            try
            {
                int idJoueur = Info2;
                int competId = Info3;
                
                List<RaisonRefus> listeRaisons = new List<RaisonRefus>();

                // Anything other than a List<RaisonRefus> is ignored, leaving the list empty and
                // the message without a reason.
                if (Info_comple.Length > 0)
                {
                    object pers = String_Utils.DeserializeObject(Info_comple);

                    if (null != pers && pers is List<RaisonRefus>)
                        listeRaisons = (List<RaisonRefus>)pers;
                }

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                string adaptativeText_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                text.Append(Localisation.GetStringFromResources("MESSAGE_5034_0" + adaptativeText_sexe));

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liensRecrutement);

                if (listeRaisons.Count > 0)
                {
                    // OrderByDescending is a stable sort, so among reasons with equal Importance
                    // the earliest in the list wins; for example, Importance values 2, 5, 5 pick
                    // the first 5.
                    RaisonRefus raison = listeRaisons.OrderByDescending(u => u.Importance).FirstOrDefault();
                    
                    if (null != raison)
                    {
                        // The break is appended before the switch, so a TypeRefus other than 3, 4,
                        // 5, 7 or 8 leaves trailing breaks with no reason text.
                        text.Append("<BR><BR>");
                        switch (raison.TypeRefus)
                        {
                            case 3:
                                text.Append(Localisation.GetStringFromResources("MESSAGE_5034_REASON_1" + adaptativeText_sexe));
                                break;
                            case 4:
                                text.Append(Localisation.GetStringFromResources("MESSAGE_5034_REASON_0" + adaptativeText_sexe));
                                break;
                            case 7:
                                text.Append(Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_4" + adaptativeText_sexe));
                                break;
                            case 5:
                                text.Append(Localisation.GetStringFromResources("CONTRACT_REFUSAL_SALARY" + adaptativeText_sexe));
                                break;
                            case 8:
                                text.Append(Localisation.GetStringFromResources("CONTRACT_REFUSAL_REASON_8" + adaptativeText_sexe));
                                break;
                        }
                    }
                }

                // The player id and competition id are paired with image codes 0 and 1
                // respectively.
                int[] idImages = new[] {joueur.EtatCivil.IdJoueur, competId};
                
                control.SetImages(idImages, new [] {0, 1});
            }
            catch (System.Exception ex)
            {
                // The log entry carries the class and method name, and the partly built text is
                // still returned below.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return GetDefaultTextBlock(text.ToString(), liensRecrutement, TextAlignmentOptions.MidlineLeft);
        }
    }
}

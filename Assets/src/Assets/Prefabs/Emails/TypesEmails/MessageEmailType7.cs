//AutogenerationTranslate

using System;
using System.Collections.Generic;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using UnityEngine;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibMETIER.Competitions;
using TMPro;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibSVC.Recompenses;
using LibMETIER.IHM;
using LibSVC.Messageries;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
	/// Transfert
	/// </summary>
    public class MessageEmailType7 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// Hides the base class's Type constant, so reading MessageEmailType7.Type gives 7.
        /// </summary>
        public new const int Type = 7;

        #region Constructeurs

        /// <summary>
        /// Constructeur à partir du message
        /// </summary>
        /// <param name="mess">Le message à afficher</param>
        public MessageEmailType7(MessageEmail mess) : base(mess) { }

        #endregion Constructeurs

        #region Methodes

        /// <summary>
        /// La méthode permettant de récupérer le gameObject du contenu du mail = du mail à afficher
        /// </summary>
        /// <param name="control">Le control</param>
        /// <returns>Le gameobject</returns>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // The body stays empty if the player or team lookup throws, and an empty block is then
            // returned.
            var contenu = string.Empty;
            var hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                var sexe = string.Empty;

                //Info complémentaire doit contenir l'id du joueur concerné
                var joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(this.Info_comple));
                // Info2 is read as the team id; the team supplies both the #t1 link and the second
                // image id.
                var equipe = Equipes_SVC.RechercherEquipeParId(this.Info2);
               

                var joueurId = joueur.EtatCivil.IdJoueur;
                // The sex string chosen here is appended to every resource key below to pick the
                // gendered wording.
                sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The template's #j1 and #t1 tokens are bound to the player and team on the lines
                // below. No renumbering is needed because no other sentences are merged into this
                // message.
                contenu = Localisation.GetStringFromResources("MESSAGE_7_0" + sexe);
                var imagesIds = new int[] { joueurId, equipe.IdEquipe };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref hyperlinks, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperlinks);

                // This is the extra phrase added after the template. It stays empty, leaving only
                // the base text, unless Info3 is 1 or 2.
                var equipeFinal = string.Empty;
       
                // An Info3 of 2 selects MESSAGE_8_2 and an Info3 of 1 selects MESSAGE_8_1, both
                // with the sex suffix. The two checks exclude each other, so at most one phrase is
                // added.
                if (this.Info3 == 2)
                {    
                    // The leading space joins the phrase to the end of the template sentence.
                    equipeFinal = " " + Localisation.GetStringFromResources("MESSAGE_8_2" + sexe);                   
                }

                if (this.Info3 == 1)
                {
                    equipeFinal = " " + Localisation.GetStringFromResources("MESSAGE_8_1" + sexe);
                }                

                contenu = contenu + equipeFinal;
                // The ids are in the order player, team, next to the array 0, 1.
                control.SetImages(imagesIds, new int[] { 0, 1 });
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed. If it happens after the template is
                // loaded, the template is still shown, without its suffix.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // The returned block is left-aligned and holds the text and links gathered so far.
            return GetDefaultTextBlock(contenu, hyperlinks, TextAlignmentOptions.Left);
        }

        #endregion
    }
}

/*
 * Builds the body of a player information message. It uses the same steps as the previous type but
 * its own header text: look up the player from Info2, link the player in the header, append the
 * season description for the message date, and show the player's image. The description's
 * placeholders are renumbered from the shared counters so that they follow the header token.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibMETIER.IHM;
    using LibMETIER.Joueurs;
    using LibMETIER.Messagerie;
    using LibSVC.Design;
    using LibSVC.Joueurs;
    using LibSVC.Messageries;
    using LibTRANSVERSE.Helper;
    using LibLOCA;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Information sur un joueur
    /// </summary>
    public class MessageEmailType128 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// Type du message
        /// </summary>
        public const int Type = 128;

        #region Séquence des Entities links : 999..900

        /// <summary>
        /// These are the next token numbers for each kind of link, counting down from 999. Both the
        /// header and ReplaceIndexes advance them.
        /// </summary>
        private int index_joueur = 999;

        private int index_equipe = 999;

        private int index_competitions = 999;

        private int index_coachs = 999;

        private int index_scores = 999;

        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="mess">Message</param>
        public MessageEmailType128(MessageEmail mess): base(mess)
        {
            // Rien d'autre
        }

        /// <summary>
        /// Renvoi le contenu du message
        /// </summary>
        /// <param name="control">MessagingScript</param>
        /// <returns>Contenu du message</returns>
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            // Init
            string affichage_message = string.Empty;

            // Données des liens
            List<AffichageDesHyperlinks> liste_liens = new List<AffichageDesHyperlinks>();

            // Failures are logged, and the message keeps whatever text was assigned before the
            // error.
            try
            {
                // Recherche du joueur
                Joueur j_notre_joueur = Joueurs_SVC.RechercherJoueurParId(Info2);

                // Le sexe éventuel pour l'affichage des textes
                string femme = Design_SVC.RechercherStringSexe(j_notre_joueur.EtatCivil.Sexe);

                // Init
                affichage_message = string.Empty;

                // Entete
                affichage_message = Localisation.GetStringFromResources("MESSAGE_128_0" + femme).Replace("#j1", "#j" + index_joueur);

                // Joueur
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j_notre_joueur, ref liste_liens);
                // The header took #j999, so the description's player tokens start at #j998.
                index_joueur--;

                // Premiere année du 08/04/xxxx
                short annee_reference = (short)((Date.Month < 07) ? Date.Year - 1 : Date.Year);

                // Phrase concernant le joueur
                List<Sentence> phraseJoueur = Messagerie_SVC.RechercherDescriptionSaisonJoueur(j_notre_joueur, annee_reference, Date, false);
                // Counters are passed by reference, so the description's tokens continue downward
                // from where the header stopped and never reuse its number.
                Sentence.ReplaceIndexes(phraseJoueur, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);

                // Without a description, the message ends after the header line.
                if (phraseJoueur != null && phraseJoueur.Count > 0)
                {
                    affichage_message += "<BR><BR>";
                    affichage_message = AffichageDesHyperlinks.AjouterLesPhrases(affichage_message, ref liste_liens, phraseJoueur);
                }

                // Je renseigne les images 
                int[] _id = new int[] { j_notre_joueur.EtatCivil.IdJoueur };
                // Images pair by position: the player id goes with the Joueur type.
                control.SetImages(_id, new int[] { (int) DataLinkAssociations.Joueur, (int) DataLinkAssociations.Rien });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            // Init de la TextBox avec les titres
            return GetDefaultTextBlock(affichage_message, liste_liens, TMPro.TextAlignmentOptions.TopJustified);
        }
    }
}

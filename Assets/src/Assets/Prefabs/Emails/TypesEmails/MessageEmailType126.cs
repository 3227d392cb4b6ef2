namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibMEMOIRE;
    using LibMETIER.Coachs;
    using LibMETIER.Equipes;
    using LibMETIER.Messagerie;
    using LibSVC.Coachs;
    using LibSVC.Design;
    using LibSVC.Equipes;
    using LibTRANSVERSE.Helper;
    using LibLOCA;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Information sur une équipe nationale
    /// </summary>
    public class MessageEmailType126 : HeritageMessageEmail, IMessageInformationEquipeNationale
    {
        /// <summary>
        /// Type du message
        /// </summary>
        public const int Type = 126;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="mess">Message</param>
        public MessageEmailType126(MessageEmail mess): base(mess)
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

            // Tells the current coach about a national team. Info2 is the team id, and the coach's
            // sex picks the gendered text.
            try
            {
                int id_equipe = Info2;
                Coach coach = Coachs_SVC.RechercherCoachParId(LibMEMOIRE.Partie.Partie_Memoire.Coach_id);

                // Le sexe éventuel pour l'affichage des textes
                string femme = Design_SVC.RechercherStringSexe(coach.Sexe);

                affichage_message = Localisation.GetStringFromResources("MESSAGE_126_0" + femme);

                // Je renseigne les images 
                int[] _id = new int[] { coach.IdCoach };

                // Liens
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", id_equipe, ref liste_liens); // id_equipe => index_equipe doeset être inférieur à 999, forcé à 1
                control.SetImages(_id, new int[] { (int) DataLinkAssociations.Coach });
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

/*
 * Builds a type 35 message about a scheduled match. It looks up the match from Info_comple, takes
 * the opposing team relative to the saved game's team, and shows the localized text MESSAGE_35_0.
 * That text gets a link for the opponent and a plain date entry, and the opponent's picture is set
 * on the messaging control.
 */
using LibMETIER.Messagerie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Rappel :
    /// </summary>
    public class MessageEmailType35 : HeritageMessageEmail, IMessageCalendrier
    {
        public const Int32 Type = 35;

        #region CONSTRUCTEUR
        public MessageEmailType35(LibMETIER.Messagerie.MessageEmail mess) :
            base(mess)
        {
        }
        #endregion

        #region METHODES
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            String texte = String.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                // Info_comple holds the match id. A failed conversion, or a null match when its
                // fields are read, is logged by the catch.
                CalendrierMatch m = Calendrier_SVC.RechercherMatchParId((Int32)Convert.ToInt32(this.Info_comple));
                // The home team is the default, and it is swapped for the away team only when home
                // is the saved game's team. For example, with home 12, away 7 and Equipe_id 12,
                // the result is 7. If Equipe_id matches neither team, home is kept.
                Int32 idequipe = m.EquipeHome;
                if (idequipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                    idequipe = m.EquipeAway;

                texte = Localisation.GetStringFromResources("MESSAGE_35_0");

                Int32[] id_images = new Int32[2];
                id_images[0] = idequipe;
                id_images[1] = 0;
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", idequipe, ref hyperlinks, true);
                // The #d1 entry carries the match date in the current culture's short date format
                // ("d"), with null where other links pass an action.
                hyperlinks.Add(new AffichageDesHyperlinks("#d1", m.DateDuMatch.ToString("d", Localisation.CurrentCulture), null, 0, 0, false));
                control.SetImages(id_images, new int[]{1});
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}

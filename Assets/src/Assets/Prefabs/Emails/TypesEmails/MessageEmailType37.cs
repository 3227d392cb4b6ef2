/*
 * Builds a type 37 message about a player and a team. Info_comple gives the player and Info2 the
 * team, and a sex-specific template gets its #j1 and #t1 renamed to high indexes and linked. A
 * career description tied to the signing may follow, and both pictures are set. Exceptions are
 * logged, and the partial text is still returned.
 */
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType37 : HeritageMessageEmail, IMessageTransfert
    {
        public const Int32 Type = 37;

        #region INDEX DES HYPERLINKS
        /// <summary>
        /// The counters start at 999 and count down, and they are not reset between calls on the
        /// same instance.
        /// </summary>
        Int32 index_joueur = 999;
        Int32 index_equipe = 999;
        Int32 index_competitions = 999;
        Int32 index_coachs = 999;
        Int32 index_scores = 999;
        #endregion

        #region CONSTRUCTEUR
        public MessageEmailType37(MessageEmail mess)
            : base(mess)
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
                //récupère le joueur
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(this.Info_comple));
                // The team is looked up from Info2, and later steps read its IdEquipe and cast it
                // to EquipeClub.
                Equipe objEquipe = Equipes_SVC.RechercherEquipeParId(this.Info2);
                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);

                texte = Localisation.GetStringFromResources("MESSAGE_37_0" + sexe);
                texte = texte.Replace("#j1", "#j" + index_joueur);
                texte = texte.Replace("#t1", "#t" + index_equipe);
                // The links are registered under #j999 and #t999 on a first call, and only then
                // are the counters lowered to 998 for the description placeholders.
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, objJoueur, ref hyperlinks, true);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, objEquipe, ref hyperlinks, true);
                index_joueur--;
                index_equipe--;

                //ajouter des descriptions
                List<Sentence> desc = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(objJoueur, (EquipeClub)objEquipe, Date);
                // Passing the counters by reference lets the description continue numbering from
                // 998 without reusing the keys above.
                Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (desc != null && desc.Count > 0)
                {
                    texte += "<BR><BR>";
                    texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref hyperlinks, desc, true);
                }

                // The player picture comes first and the team picture second, matching the type
                // array {0,1}.
                Int32[] id_images = new Int32[2];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;
                id_images[1] = objEquipe.IdEquipe;

                control.SetImages(id_images, new int[]{0,1});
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

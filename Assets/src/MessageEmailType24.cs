/*
 * Builds a type 24 message for the team given by Info2. The team's Sexe chooses the template
 * variant, and a trailing link whose action is DisplayFinances is appended. A failure in the
 * lookup or in localization is logged, and whatever text was set is still returned in the default
 * text block.
 */
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;

/// <summary>
/// Décision du COACH :
/// </summary>
public class MessageEmailType24 : HeritageMessageEmail, IMessageInformationEquipe
{
    public const Int32 Type = 24;

    #region CONSTRUCTEUR
    public MessageEmailType24(MessageEmail mess) :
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
            Int32 equipeid = this.Info2;
            Equipe eq = Equipes_SVC.RechercherEquipeParId(equipeid);
            // The sex suffix comes from the team, not from a player. A null team throws when Sexe
            // is read, and the catch logs it with an empty message.
            String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(eq.Sexe);
            texte = Localisation.GetStringFromResources("MESSAGE_24_0" + sexe);
            // A space separates the template from the #link token, which is the key of the finance
            // link registered next.
            texte += " #link";
            hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_24_1"), GameController.This.DisplayFinances));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return GetDefaultTextBlock(texte, hyperlinks);
    }
    #endregion
}

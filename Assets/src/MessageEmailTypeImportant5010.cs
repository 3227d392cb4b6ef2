/*
 * Builds a message about the player in Info3 and the team in Info2, linked as "#j1" and "#t1". The
 * text variant is chosen by appending the player's sex string to the resource key, and the images
 * show the player and the team.
 */
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declared at file scope, outside the namespace used by the other message types in this document.
/// </summary>
public class MessageEmailTypeImportant5010 : HeritageMessageEmail, IMessageCalendrier
{
    public const int Type = 5010;

    public MessageEmailTypeImportant5010(MessageEmail mess) : base(mess) { }

    public override GameObject GetContenuEmail(MessagingScript control)
    {
        string content = string.Empty;
        List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
        try
        {         
            string sexe = string.Empty;           
            // Info3 is passed as an int directly here, without Convert.ToInt32.
            Joueur j = Joueurs_SVC.RechercherJoueurParId(Info3);
            var equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2);
            sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);

            content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_105_0" + sexe);

            int[] ids = new int[] { j.EtatCivil.IdJoueur, equipe.IdEquipe };
            AffichageDesHyperlinks.AjouterUnJoueur("#j1", j, ref hyperlinks);
            AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperlinks);
            control.SetImages(ids, new int[] { 0, (int)EquipesType.NBA });
        }
        catch (Exception e)
        { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

        // If a lookup throws, the exception is logged, the body comes back empty and no images are
        // set.
        return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
    }
}

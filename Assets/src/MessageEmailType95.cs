/*
 * Builds the body of a kind-95 finance message. The text variant depends on the sex of the
 * player's team. Amounts from Info2, Info3, Info6 and optionally Info9 are converted to the
 * current currency and filled into placeholders. A "#consult" tag is appended and bound to
 * DisplayFinances. No image ids are requested: one placeholder code is sent with three -1 kinds.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Messagerie;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MessageEmailType95 : HeritageMessageEmail, IMessageInformationEquipe
{
    /// <summary>
    /// 0x5f is 95 in decimal.
    /// </summary>
    public const int Type = 0x5f;

    public MessageEmailType95(MessageEmail mess) : base(mess)
    {
    }

    public override GameObject GetContenuEmail(MessagingScript control)
    {
        string str = string.Empty;
        List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
        try
        {
            // A team sex value of 1 selects MESSAGE_95_0_1, and every other value selects
            // MESSAGE_95_0.
            if (Equipes_SVC.RechercherSexeEquipe(Partie_Memoire.Equipe_id) == 1)
            {
                str = Localisation.GetStringFromResources("MESSAGE_95_0_1");
            }
            else
            {
                str = Localisation.GetStringFromResources("MESSAGE_95_0");
            }
            // Each amount is converted, formatted with Utils.Pointf, and followed by a space and
            // the currency abbreviation.
            str = str.Replace("#salairej", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) base.Info2, 0)) + " " + Devises_SVC.GetAbreviationDevise());
            str = str.Replace("#salairestaff", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) base.Info3, 0)) + " " + Devises_SVC.GetAbreviationDevise());
            str = str.Replace("#impots", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) base.Info6, 0)) + " " + Devises_SVC.GetAbreviationDevise());
            // The Info9 line is added only for a positive amount, so zero or negative values leave
            // it out.
            if (base.Info9 > 0)
            {
                str = str + "<BR>";
                str = str + Localisation.GetStringFromResources("FINANCE_AUTRE") + Localisation.GetColon() + Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) base.Info9, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            }
            str = str + "<BR>";
            str = str + "<BR>";
            // This appended tag is the same key the hyperlink below is registered under, so the
            // two strings must stay identical.
            str = str + "#consult";
            AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#consult", Localisation.GetStringFromResources("MESSAGE_95_1"), new ClickEventHyperlink(GameController.This.DisplayFinances), 0, 0, true, true);
            lstHyperlink.Add(hyperlinkMessageDetail);
            int[] codes = new int[1];
            // new int[1] holds a single zero, and all three kinds are -1.
            control.SetImages(codes, new int[] { -1, -1, -1 });
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
        }
        return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
    }
}

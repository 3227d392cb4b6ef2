/*
 * Builds the body of a kind-88 message that shows the current coach's contract. It shows this only
 * when the team id in Info_comple is the player's club or national team from Partie_Memoire. The
 * coach's club contract is used, or the international one for ids above 50000. Its salary, start
 * and end dates, and club bonuses are filled into localized text, with amounts converted to the
 * current currency. The contract's team gets a "#t1" link, and the team and coach ids are sent to
 * MessagingScript with image kinds 1 and 3. For any other team, or when the chosen contract is
 * null, the body stays empty.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibLOCA;
    using LibMEMOIRE.Partie;
    using LibMETIER.Coachs;
    using LibMETIER.Contrats;
    using LibMETIER.Equipes;
    using LibMETIER.Messagerie;
    using LibSVC.Coachs;
    using LibSVC.Design;
    using LibSVC.Devises;
    using LibSVC.Equipes;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class MessageEmailType88 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// 0x58 is 88 in decimal.
        /// </summary>
        public const int Type = 0x58;

        public MessageEmailType88(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                ContratCoachClub contratClub;
                // int.Parse throws on a null or non-numeric Info_comple. The catch then logs the
                // error and an empty body is returned.
                int idEquipe = int.Parse(base.Info_comple);
                // Only messages about the team in Equipe_id or EquipeNationaleId get contract
                // text. Others fall through with str empty and no images set.
                if ((Partie_Memoire.Equipe_id == idEquipe) || (Partie_Memoire.EquipeNationaleId == idEquipe))
                {
                    Coach leCoach = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);
                    ContratCoach contrat = leCoach.ContratClub;
                    // 0xc350 is 50000. For example, id 50001 switches to ContratInternational,
                    // while 50000 or less keeps the club contract.
                    if (idEquipe > 0xc350)
                    {
                        contrat = leCoach.ContratInternational;
                    }
                    if (contrat != null)
                    {
                        // The linked team is the one stored on the contract, not idEquipe.
                        LibMETIER.Equipes.Equipe equipe = Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
                        str = Localisation.GetStringFromResources("MESSAGE_88_0");
                        // The salary is converted to the current currency, formatted with
                        // Utils.Pointf, and followed directly by the currency abbreviation.
                        str = str.Replace("#salaire", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) contrat.Salaire, 0)) + Devises_SVC.GetAbreviationDevise());
                        // The "d" format gives the short date pattern of
                        // Localisation.CurrentCulture.
                        str = str.Replace("#d1", contrat.DateDebutContrat.ToString("d", Localisation.CurrentCulture));
                        str = str.Replace("#d2", contrat.DateFinContrat.ToString("d", Localisation.CurrentCulture));
                        // Only club contracts carry championship and cup bonuses. International
                        // contracts skip both lines.
                        bool flag = contrat is ContratCoachClub;
                        if (flag)
                        {
                            contratClub = (ContratCoachClub) contrat;
                            // A bonus line is added only when the amount is positive, so a zero
                            // bonus shows no line.
                            if (contratClub.Victoire_championnat > 0)
                            {
                                str = str + "<BR>";
                                str = str + Localisation.GetStringFromResources("MESSAGE_89_2").Replace("#p1", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) contratClub.Victoire_championnat, 0)) + Devises_SVC.GetAbreviationDevise());
                            }
                            if (contratClub.Victoire_coupe > 0)
                            {
                                str = str + "<BR>";
                                str = str + Localisation.GetStringFromResources("MESSAGE_89_3").Replace("#p2", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double) contratClub.Victoire_coupe, 0)) + Devises_SVC.GetAbreviationDevise());
                            }
                        }
                        // The team id goes with kind 1 and the coach id with kind 3 in the
                        // SetImages call below.
                        int[] codes = new int[] { equipe.IdEquipe, contrat.Id_coach };
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref lstHyperlink, true, false);
                        str = str + "<BR>";
                        str = str + "<BR>";
                        str = str + Localisation.GetStringFromResources("MESSAGE_88_2");
                        control.SetImages(codes, new int[] { 1, 3 });
                    }
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}

/*
 * Builds the body of a message about a competition's recruitment period by comparing two period
 * snapshots serialized in Info_comple. The competition from Info2 is linked as "#c1", and its sex
 * selects variants of the resource keys. The text gives a date, then at most one sentence about a
 * change in trades or renewals, then a description of the second period. Everything accumulates in
 * a StringBuilder and is copied to text only at the end, so an exception anywhere leaves the
 * returned text empty.
 */
using System.Collections.Generic;
using System.Text;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.Messagerie;
using LibSVC.Competitions;
using LibSVC.Competitions.Regles;
using LibSVC.Design;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5032 : HeritageMessageEmail, IMessageCalendrier
    {
        #region CONSTANTES

        public const int Type = 5032;

        #endregion

        public MessageEmailTypeImportant5032(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string text = string.Empty;
            List<AffichageDesHyperlinks> liensRecrutement = new List<AffichageDesHyperlinks>();

            try
            {
                StringBuilder redoCIO = new StringBuilder();

                int competId = Info2;
                int equipemereId = Info3;

                PeriodeRecrutement modif = null;
                PeriodeRecrutement current = null;
                Competition compet = Competitions_SVC.RechercherCompetitionParId(competId);
                string adaptativeText_sexe = Design_SVC.RechercherStringSexe(compet.Sexe);

                // Info_comple is expected to deserialize to a PeriodeRecrutement array, where
                // element 0 becomes modif and element 1 becomes current. Any other type, an empty
                // string or a shorter array leaves the missing ones null.
                if (Info_comple.Length > 0)
                {
                    object pers = String_Utils.DeserializeObject(Info_comple);
                    if(pers != null && pers is PeriodeRecrutement[])
                    {
                        PeriodeRecrutement[] ret = (PeriodeRecrutement[])pers;
                        if(ret.Length > 0)
                        {
                            modif = ret[0];
                        }
                        if(ret.Length > 1)
                        {
                            current = ret[1];
                        }
                    }
                }
                
                // Without modif, the date shown is the message date plus 15 days; with modif, its
                // end date replaces it.
                var date = Date.AddDays(15);
                if (null != modif)
                {
                    date = modif.DateFin;
                }

                redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_0").Replace("#d", date.ToString("d", Localisation.CurrentCulture)));
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", compet, ref liensRecrutement, true);
                
                // The comparisons run in a fixed order, and only the first that matches adds a
                // sentence, so a trades change outranks a renewal change. For example,
                // modif.Trades 0 with current.Trades 1, together with modif.Renouvellement 1 with
                // current.Renouvellement 0, yields only MESSAGE_5032_5. Values other than 0 or 1
                // match nothing.
                if (null != modif && null != current)
                {
                    if (modif.Trades == 0 && current.Trades == 1)
                    {
                        redoCIO.Append("<BR><BR>");
                        redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_5" + adaptativeText_sexe));
                    }
                    else if (modif.Trades == 1 && current.Trades == 0)
                    {
                        redoCIO.Append("<BR><BR>");
                        redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_2" + adaptativeText_sexe));
                    }
                    else if (modif.Renouvellement == 1 && current.Renouvellement == 0)
                    {
                        redoCIO.Append("<BR><BR>");
                        redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_4" + adaptativeText_sexe));
                    }
                    else if (modif.Renouvellement == 0 && current.Renouvellement == 1)
                    {
                        redoCIO.Append("<BR><BR>");
                        redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_1" + adaptativeText_sexe));
                    }
                }

                // The current period's description is appended even when modif could not be
                // decoded.
                if (null != current)
                {
                    redoCIO.Append("<BR><BR>");
                    redoCIO.Append(Localisation.GetStringFromResources("MESSAGE_5032_3") + Localisation.GetColon());
                    redoCIO.Append("<BR>" + PeriodesRecrutement_SVC.RechercherLaDescriptionDeLaPeriode(current, true));
                }

                // The competition id is paired with image code 2, and a 0 id with code -1.
                int[] idImages = new[] { competId, 0};

                control.SetImages(idImages, new[] {2, -1});

                // This is the only place text is set, so reaching it means every step above
                // succeeded.
                text = redoCIO.ToString();
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return GetDefaultTextBlock(text, liensRecrutement, TextAlignmentOptions.MidlineLeft);
        }
    }
}

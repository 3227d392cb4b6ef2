/*
 * Builds the body of a message about a competition's recruitment period, comparing two period
 * snapshots serialized in Info_comple. The competition from Info2 is linked as "#c1", and its sex
 * picks variants of the resource keys. A fixed opening sentence is followed by at most one
 * sentence about a trades or renewal change, then by the second period's description. All text
 * goes through a StringBuilder that is copied to text only after every step succeeds, so an
 * exception leaves the returned text empty while the logged error records where it happened.
 */
using System.Collections.Generic;
using System.Text;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Messagerie;
using LibSVC.Competitions;
using LibSVC.Competitions.Regles;
using LibSVC.Design;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5033 : HeritageMessageEmail, IMessageCalendrier
    {
        #region CONSTANTES

        public const int Type = 5033;
        
        #endregion
        
        public MessageEmailTypeImportant5033(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string text = string.Empty;
            List<AffichageDesHyperlinks> liensRecrutement = new List<AffichageDesHyperlinks>();

            try
            {
                StringBuilder acloCIO = new StringBuilder();

                int competId = Info2;
                int equipemereId = Info3;

                PeriodeRecrutement modif = null;
                PeriodeRecrutement current = null;
                Competition compet = Competitions_SVC.RechercherCompetitionParId(competId);
                string adaptativeText_sexe = Design_SVC.RechercherStringSexe(compet.Sexe);
                
                // Info_comple should deserialize to a PeriodeRecrutement array, where element 0
                // becomes modif and element 1 becomes current. Any other type, an empty string or
                // a shorter array leaves the missing ones null and skips the sections that need
                // them.
                if (Info_comple.Length > 0)
                {
                    object pers = String_Utils.DeserializeObject(Info_comple);
                    if (null != pers && pers is PeriodeRecrutement[])
                    {
                        PeriodeRecrutement[] ret = (PeriodeRecrutement[])pers;
                        if (ret.Length > 0)
                        {
                            modif = ret[0];
                        }
                        if (ret.Length > 1)
                        {
                            current = ret[1];
                        }
                    }
                }

                // The opening sentence fills no placeholders here; only the "#c1" link is recorded
                // for it.
                acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_0"));
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", compet, ref liensRecrutement, true);

                // Only the first matching transition adds a sentence, checking trades before
                // renewals. For example, modif.Trades 1 with current.Trades 0 gives MESSAGE_5033_2
                // even if Renouvellement also differs. Values other than 0 and 1 add nothing.
                if (null != modif && null != current)
                {
                    if (modif.Trades == 0 && current.Trades == 1)
                    {
                        acloCIO.Append("<BR><BR>");
                        acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_5" + adaptativeText_sexe));
                    }
                    else if(modif.Trades == 1 && current.Trades == 0)
                    {
                        acloCIO.Append("<BR><BR>");
                        acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_2" + adaptativeText_sexe));
                    }
                    else if(modif.Renouvellement == 1 && current.Renouvellement == 0)
                    {
                        acloCIO.Append("<BR><BR>");
                        acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_4" + adaptativeText_sexe));
                    }
                    else if(modif.Renouvellement == 0 && current.Renouvellement == 1)
                    {
                        acloCIO.Append("<BR><BR>");
                        acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_1" + adaptativeText_sexe));
                    }
                }

                // The period description needs only current, so it appears even without modif.
                if (null != current)
                {
                    acloCIO.Append("<BR><BR>");
                    acloCIO.Append(Localisation.GetStringFromResources("MESSAGE_5033_3") + Localisation.GetColon());
                    acloCIO.Append("<BR>" + PeriodesRecrutement_SVC.RechercherLaDescriptionDeLaPeriode(current, true));
                }

                int[] idImages = new[] { competId, 0};

                // The competition id is paired with image code 2, and a 0 id with code -1.
                control.SetImages(idImages, new[] {2, -1});

                text = acloCIO.ToString();
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            return GetDefaultTextBlock(text, liensRecrutement, TextAlignmentOptions.MidlineLeft);
        }
    }
}

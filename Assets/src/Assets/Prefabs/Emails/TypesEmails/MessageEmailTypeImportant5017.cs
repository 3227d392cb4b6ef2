/*
 * Builds a message listing staff members from Info_comple, with Info3 substituted for the "#nb"
 * count. A single entry gives a gendered sentence naming that member. Otherwise a header, one line
 * per member and a closing line are shown. No hyperlinks are registered, and Info2 is the first
 * image, with the NBA type.
 */
using LibMETIER.Equipes.Staffs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes.Staffs;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5017: HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5017;

        public MessageEmailTypeImportant5017(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            try
            {
                int id_joueur = Convert.ToInt32(Info2);
                int nb_joueurs = Info3;

                // Info_comple holds entries separated by ';', each in the form "id-function". For
                // example, "12-3;40-1" gives two entries: member 12 with function 3 and member 40
                // with function 1.
                string[] tab_ids = Info_comple.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);                

                // An empty Info_comple yields no entries and takes the else branch, showing the
                // header and closing line with no names.
                if(tab_ids.Length == 1)
                {
                    string[] ids_staff = tab_ids[0].Split(new char[1] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    
                    // Each entry needs both parts as numbers; int.Parse and byte.Parse throw on
                    // anything else, and the catch logs the exception.
                    MembreStaffEquipe m = Staff_SVC.RechercherMembreStaffParId(int.Parse(ids_staff[0]), byte.Parse(ids_staff[1]));
                    string sexe = Design_SVC.RechercherStringSexe(m.Sexe);
                    string fonction = Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(m);

                    content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5017_0_0" + sexe).Replace("#s1", m.NomComplet + " (" + fonction + ")").Replace("#nb", nb_joueurs.ToString());
                }
                else
                {
                    content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_5017_1_0").Replace("#nb", nb_joueurs.ToString());
                    content += "<BR>";

                    for (int i = 0; i < tab_ids.Length; i++)
                    {
                        string[] ids_staff = tab_ids[i].Split(new char[1] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        MembreStaffEquipe m = Staff_SVC.RechercherMembreStaffParId(int.Parse(ids_staff[0]), byte.Parse(ids_staff[1]));
                        string fonction = Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(m);

                        // The multi-member list adds no sex suffix, so this text is not gendered.
                        content += ("<BR>" + m.NomComplet + " (" + fonction + ")");
                    }

                    content += ("<BR>" + "<BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_5017_2_0"));
                }

                control.SetImages(new int[] { id_joueur, 0 }, new int[] { (int)EquipesType.NBA, -1 });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            // null is passed because this message registers no hyperlinks.
            return GetDefaultTextBlock(content, null, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}

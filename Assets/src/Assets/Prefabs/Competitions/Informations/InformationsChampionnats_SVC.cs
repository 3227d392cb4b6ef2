/*
 * Turns raw competition information records into display objects by choosing a subtype from each
 * record's TypeInformation code. GetInformationFromType maps each handled code to its own
 * InformationChampionnat_N class. Any other code falls back to the base
 * HeritageInformationChampionnat, whose content is an empty text block.
 * RechercherToutesLesInformations fetches every record of one competition and converts each of
 * them in order through GetInformationFromType.
 */
using LibMETIER.Competitions;
using Assets.Prefabs.Competitions.Informations.TypesInformations;
using System;
using System.Collections.Generic;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibSVC;
using LibSVC.Competitions;

namespace Assets.Prefabs.Competitions.Informations
{
    public class InformationsChampionnats_SVC
    {
        /// <summary>
        /// Prefix of the context string logged with any exception raised while converting a record.
        /// </summary>
        private const string nomClasse = "InformationsChampionnats_SVC";

        public InformationsChampionnats_SVC() { }

        public static HeritageInformationChampionnat GetInformationFromType(InformationChampionnat mess) {
            HeritageInformationChampionnat info = null;
            try {
                // Codes 11, 19, 20, 21 and 31 have no case, nor does any code below 1 or above 32,
                // so all of them reach the default branch.
                switch (mess.TypeInformation) {
                    case 1:info = new InformationChampionnat_1(mess);                   break;
                    case 2: info = new InformationChampionnat_2(mess); break;
                    case 3: info = new InformationChampionnat_3(mess); break;
                    case 4: info = new InformationChampionnat_4(mess); break;
                    case 5: info = new InformationChampionnat_5(mess); break;
                    case 6: info = new InformationChampionnat_6(mess); break;
                    case 7: info = new InformationChampionnat_7(mess); break;
                    case 8: info = new InformationChampionnat_8(mess); break;
                    case 9: info = new InformationChampionnat_9(mess); break;
                    case 10: info = new InformationChampionnat_10(mess); break;
                    case 12: info = new InformationChampionnat_12(mess); break;
                    case 13: info = new InformationChampionnat_13(mess); break;
                    case 14: info = new InformationChampionnat_14(mess); break;
                    case 15: info = new InformationChampionnat_15(mess); break;
                    case 16: info = new InformationChampionnat_16(mess); break;
                    case 17: info = new InformationChampionnat_17(mess); break;
                    case 18: info = new InformationChampionnat_18(mess); break;
                    case 22: info = new InformationChampionnat_22(mess); break;
                    case 23: info = new InformationChampionnat_23(mess); break;
                    case 24: info = new InformationChampionnat_24(mess); break;
                    case 25: info = new InformationChampionnat_25(mess); break;
                    case 26: info = new InformationChampionnat_26(mess); break;
                    case 27: info = new InformationChampionnat_27(mess); break;
                    case 28: info = new InformationChampionnat_28(mess); break;
                    case 29: info = new InformationChampionnat_29(mess); break;
                    case 30: info = new InformationChampionnat_30(mess); break;
                    case 32: info = new InformationChampionnat_32(mess); break;
                    // The default branch keeps an unhandled record displayable, because the base
                    // GetContenuInformation returns an empty text block instead of throwing.
                    default:info = new HeritageInformationChampionnat(mess);              break;
                };
            }
            catch (Exception e) {
                // A null record (which throws when its TypeInformation is read) or a subtype
                // constructor that throws is logged here, and the method then returns null instead
                // of passing the exception on.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return info;
        }

        internal static List<HeritageInformationChampionnat> RechercherToutesLesInformations(int id_competition)
        {
            List<HeritageInformationChampionnat> list_info = new List<HeritageInformationChampionnat>();
            // Produces exactly one output entry per record, in the order the service returns them;
            // a record whose conversion failed shows up as a null entry, and an empty record list
            // gives an empty list.
            List<InformationChampionnat> infos = InformationsChampionnat_SVC.RechercherLesInformationsCompetition(id_competition);
            for (int i = 0; i < infos.Count; i++) list_info.Add(GetInformationFromType(infos[i]));

            return list_info;
        }
    }
}

/*
 * Turns the plain MessageEmail records from Messagerie_SVC into HeritageMessageEmail objects whose
 * class matches each record's TypeEmail, so that each email can later build its own display
 * content through GetContenuEmail. RechercherTousLesMessages fetches every email and passes each
 * one through GetMessageFromType. That method is the one place where a type constant is bound to a
 * class. Both methods are static, keep no state between calls and build new objects on every call.
 * A type with no case falls back to the base class, and a failure during construction is logged
 * and gives null instead of an exception.
 */
using Assets.Prefabs.Emails.TypesEmails;
using LibLOCA;
using LibMETIER.Messagerie;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

/// <summary>
/// Classe des services envers les MessageEmail.
/// </summary>
public class MessageEmail_SVC
{
    /// <summary>
    /// Literal class name that forms the first part of the label passed to Monitoring.Exception in
    /// GetMessageFromType; because it is a plain string, renaming the class does not change it.
    /// </summary>
    private const string nomClasse = "MessageEmail_SVC";

    /// <summary>
    /// Renvoie la liste de tous les messages à la messagerie classés par date décroissante
    /// </summary>
    /// <returns></returns>
    public static List<HeritageMessageEmail> RechercherTousLesMessages()
    {
        // Filled in the same order as listeEmail. Nothing here sorts, so any date order is
        // whatever Messagerie_SVC.RechercherTousLesEmails already returns.
        List<HeritageMessageEmail> listeDefinitive = new List<HeritageMessageEmail>();
        // Source records. An empty list gives an empty result, and the result always has exactly
        // as many entries as this list, because every iteration adds one.
        List<MessageEmail> listeEmail = Messagerie_SVC.RechercherTousLesEmails();

        // One conversion per email. GetMessageFromType catches its own exceptions, so a record
        // that fails does not stop the loop; it shows up as a null entry at the same index.
        for (int i = 0; i < listeEmail.Count; i++)
        {
            //On instancie un message du bon type d'après le type (indice 21 = MessageEmailType21)
            listeDefinitive.Add(GetMessageFromType(listeEmail[i]));
        }

        // Entries may be null where conversion failed, and may be base HeritageMessageEmail
        // objects for types that have no dedicated class.
        return listeDefinitive;
    }

    /// <summary>
    /// get un message par rapport à un mail
    /// </summary>
    /// <param name="mess"></param>
    /// <returns></returns>
    public static HeritageMessageEmail GetMessageFromType(MessageEmail mess)
    {
        // Stays null only when something in the try block throws, since every path through the
        // switch, the default included, assigns it.
        HeritageMessageEmail hme = null;
        // Covers reading mess.TypeEmail, which throws NullReferenceException when mess is null, as
        // well as the subclass constructors. Their failures are caught below instead of reaching
        // RechercherTousLesMessages.
        try
        {
            // Case labels must be constants with distinct values, so two constants sharing a value
            // would not compile. The regions only group cases for reading and have no effect on
            // which case matches. Names follow one pattern: TYPE_MESSAGE_n builds
            // MessageEmailTypen, TYPE_MESSAGE_IMPORTANT_n builds MessageEmailTypeImportantn, and
            // the 10001 to 10005 values build MessageEmailTypeBloquantn.
            switch (mess.TypeEmail)
            {
                #region gestion des mails avec priority 0, ils ne peuvent pas être supprimés
                // Each case passes the same mess to its class's constructor. That class must take
                // a MessageEmail and be assignable to HeritageMessageEmail, whose own constructor
                // hands it on to MessageEmail(mess).
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_1:
                    hme = new MessageEmailType1(mess);
                    break;
                #endregion
                #region gestion des mails de priorité Importante (message1 du tronc commun)
                // A new email type needs a constant in Messagerie_CONSTANTES, a class and a case
                // here. Without the case, the email is still listed but is built as the base
                // class, which shows an empty text block.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_6:
                    hme = new MessageEmailType6(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_7:
                    hme = new MessageEmailType7(mess);
                    break;

                //Gestion du trade mail du DUT
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5022:
                    // The class chosen here does not decide the priority icon or the bold state in
                    // the mail list. ListMessage looks those up from TypeEmail through
                    // Messagerie_CONSTANTES.RechercherPrioriteParType.
                    hme = new MessageEmailTypeImportant5022(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5023:
                    hme = new MessageEmailTypeImportant5023(mess);
                    break;
                #endregion
                #region RESTeau
                // Type 11 and types 111 to 113 are separate constants with separate classes.
                // Nothing here derives one from another, so each needs its own case.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_11:
                    hme = new MessageEmailType11(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_111:
                    hme = new MessageEmailType111(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_112:
                    hme = new MessageEmailType112(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_113:
                    hme = new MessageEmailType113(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_15:
                    hme = new MessageEmailType15(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_16:
                    hme = new MessageEmailType16(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_17:
                    hme = new MessageEmailType17(mess);
                    break;
                #endregion
                #region gestion des mails de priorité Importante (message16 à 45 du tronc commun VOUSS)
                // Among the IMPORTANT values from 5001 to 5034, only 5003 has no case. The others
                // are spread across many regions, so searching by value is more reliable than
                // searching by region title.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5001:
                    hme = new MessageEmailTypeImportant5001(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5002:
                    hme = new MessageEmailTypeImportant5002(mess);
                    break;
                #endregion
                #region gestion des messages du tronc commun des classements des sites 2018
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_21:
                    hme = new MessageEmailType21(mess);
                    break;
                #endregion
                #region gestion des messages du tronc commun Formation + envoi formation diagnostic
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5013:
                    hme = new MessageEmailTypeImportant5013(mess);
                    break;
                #endregion
                #region gestion des messages du message principal de POPP
                // Between 24 and 49, the only values with no case are 25, 31, 32 and 36. Every
                // other value in that range has its own class.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_24:
                    hme = new MessageEmailType24(mess);
                    break;
                #endregion
                #region Projet POPP, lancement du quiz
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_26:
                    hme = new MessageEmailType26(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_27:
                    hme = new MessageEmailType27(mess);
                    break;
                #endregion
                #region Projet POPP, Messages post-quiz
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_28:
                    hme = new MessageEmailType28(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_29:
                    hme = new MessageEmailType29(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_30:
                    hme = new MessageEmailType30(mess);
                    break;
                #endregion
                #region Projet POPP, ouverture de session
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_33:
                    hme = new MessageEmailType33(mess);
                    break;
                #endregion
                #region Projet POPP, Messages pour les playlists
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_34:
                    hme = new MessageEmailType34(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_35:
                    hme = new MessageEmailType35(mess);
                    break;
                #endregion
                #region Projet POPP, Messages d'initialisation
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_37:
                    hme = new MessageEmailType37(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_38:
                    hme = new MessageEmailType38(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_39:
                    hme = new MessageEmailType39(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_40:
                    hme = new MessageEmailType40(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_41:
                    hme = new MessageEmailType41(mess);
                    break;
                #endregion 
                #region Proejt POPP, Messages pour les playlists
                // Playlist types are split across three regions (34 and 35, 42 to 44, and 46 to
                // 48), with IMPORTANT_5024 and type 45 in a fourth. A change to playlist emails
                // may need to touch all of them.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_42:
                    hme = new MessageEmailType42(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_43:
                    hme = new MessageEmailType43(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_44:
                    hme = new MessageEmailType44(mess);
                    break;
                #endregion
                #region Projet POPP, gestion des playlist
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5024:
                    hme = new MessageEmailTypeImportant5024(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_45:
                    hme = new MessageEmailType45(mess);
                    break;
                #endregion
                #region Projet POPP, Messages pour les playlists
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_46:
                    hme = new MessageEmailType46(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_47:
                    hme = new MessageEmailType47(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_48:
                    hme = new MessageEmailType48(mess);
                    break;
                #endregion
                #region Projet POPP, Messages pour le grand jeu
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_49:
                    hme = new MessageEmailType49(mess);
                    break;
                #endregion
                #region Projet RESTeau, Message RESTeau principal
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5004:
                    hme = new MessageEmailTypeImportant5004(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_51:
                    hme = new MessageEmailType51(mess);
                    break;
                #endregion
                #region Projet RESTeau, Message RESTeau novice
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5005:
                    hme = new MessageEmailTypeImportant5005(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5026:
                    hme = new MessageEmailTypeImportant5026(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5027:
                    hme = new MessageEmailTypeImportant5027(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5028:
                    hme = new MessageEmailTypeImportant5028(mess);
                    break;
                #endregion
                #region Projet RESTeau, Saisie de la matrice des Risques
                // Values here are not contiguous: 53 to 56 are followed by 58 and 59, and the next
                // ordinary case is 64. Any TypeEmail in those gaps reaches the default branch.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_53:
                    hme = new MessageEmailType53(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_54:
                    hme = new MessageEmailType54(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_55:
                    hme = new MessageEmailType55(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_56:
                    hme = new MessageEmailType56(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_58:
                    hme = new MessageEmailType58(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_59:
                    hme = new MessageEmailType59(mess);
                    break;
                #endregion
                #region Projet RESTeau, emails pour la saisie des solutions
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5006:
                    hme = new MessageEmailTypeImportant5006(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_64:
                    hme = new MessageEmailType64(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_65:
                    hme = new MessageEmailType65(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_66:
                    hme = new MessageEmailType66(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_67:
                    hme = new MessageEmailType67(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_68:
                    hme = new MessageEmailType68(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_69:
                    hme = new MessageEmailType69(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_70:
                    hme = new MessageEmailType70(mess);
                    break;
                #endregion
                #region Projet RESTeau, Soumission des solutions et messages avant VOUSS
                // Types 71 to 75 form a run; 76 to 78 and 80 to 81 have no case before 79 and 82
                // respectively.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_71:
                    hme = new MessageEmailType71(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_72:
                    hme = new MessageEmailType72(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_73:
                    hme = new MessageEmailType73(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_74:
                    hme = new MessageEmailType74(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_75:
                    hme = new MessageEmailType75(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages des sites et messages de Georges pour le bouche à oreille
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_79:
                    hme = new MessageEmailType79(mess);
                    break;
                #endregion
                #region Projet RESTeau, email TZero pour les recommandations
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5007:
                    hme = new MessageEmailTypeImportant5007(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_82:
                    hme = new MessageEmailType82(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_83:
                    hme = new MessageEmailType83(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_84:
                    hme = new MessageEmailType84(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_85:
                    hme = new MessageEmailType85(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages de gameover
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5008:
                    hme = new MessageEmailTypeImportant5008(mess);
                    break;
                #endregion
                #region Projet RESTeau, email Tchat Paul après VOUSS
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_88:
                    hme = new MessageEmailType88(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages du tchat dans voliere
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_90:
                    hme = new MessageEmailType90(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_91:
                    hme = new MessageEmailType91(mess);
                    break;
                #endregion
                #region Projet RESTeau, débit de l'eau appel d'offre
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_95:
                    hme = new MessageEmailType95(mess);
                    break;
                #endregion
                #region Projet RESTeau, Messages pour les succès de l'eau
                // Types 96 to 100 are consecutive; 92 to 94 and 101 to 103 have no case and fall
                // to the default.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_96:
                    hme = new MessageEmailType96(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_97:
                    hme = new MessageEmailType97(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_98:
                    hme = new MessageEmailType98(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_99:
                    hme = new MessageEmailType99(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_100:
                    hme = new MessageEmailType100(mess);
                    break;
                #endregion
                // This case stands outside any region; where it is written does not change how it
                // is matched.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5009:
                    hme = new MessageEmailTypeImportant5009(mess);
                    break;

                #region Projet RESTeau, message de défi
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_104:
                    hme = new MessageEmailType104(mess);
                    break;

                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5010:
                    hme = new MessageEmailTypeImportant5010(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages pour validation ou refus
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5011:
                    hme = new MessageEmailTypeImportant5011(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5012:
                    hme = new MessageEmailTypeImportant5012(mess);
                    break;
                // Type 118 sits with the validation cases, while 115 and 117 sit in the next
                // region. Placement has no effect on matching, so the regions are not a map of the
                // numbering.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_118:
                    hme = new MessageEmailType118(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages pour explications royales
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_115:
                    hme = new MessageEmailType115(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5018:
                    hme = new MessageEmailTypeImportant5018(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_117:
                    hme = new MessageEmailType117(mess);
                    break;
                #endregion
                #region Projet RESTeau, message pour documentation
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5014:
                    hme = new MessageEmailTypeImportant5014(mess);
                    break;
                #endregion
                #region Projet RESTeau, email avec questions pour hacker le CCTP
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5015:
                    hme = new MessageEmailTypeImportant5015(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages de petits binz
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_119:
                    hme = new MessageEmailType119(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_120:
                    hme = new MessageEmailType120(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_121:
                    hme = new MessageEmailType121(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_122:
                    hme = new MessageEmailType122(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_123:
                    hme = new MessageEmailType123(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_124:
                    hme = new MessageEmailType124(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_125:
                    hme = new MessageEmailType125(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_126:
                    hme = new MessageEmailType126(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages d'infos du tchat'
                // Types 127 to 133 form an unbroken run, as do 119 to 126 above; each value still
                // needs its own case.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_127:
                    hme = new MessageEmailType127(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_128:
                    hme = new MessageEmailType128(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_129:
                    hme = new MessageEmailType129(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_130:
                    hme = new MessageEmailType130(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_131:
                    hme = new MessageEmailType131(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_132:
                    hme = new MessageEmailType132(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_133:
                    hme = new MessageEmailType133(mess);
                    break;
                #endregion
                #region Le bouche à oreille des sites, émails en prévision de l'envoi du bouche à oreille
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5016:
                    hme = new MessageEmailTypeImportant5016(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5017:
                    hme = new MessageEmailTypeImportant5017(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_134:
                    hme = new MessageEmailType134(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_135:
                    hme = new MessageEmailType135(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages des sites niveau 2
                // Type 137 has no case between 136 and 138, and 140 and 141 have none before 142,
                // so those values fall to the default.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_136:
                    hme = new MessageEmailType136(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_138:
                    hme = new MessageEmailType138(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_139:
                    hme = new MessageEmailType139(mess);
                    break;
                #endregion
                #region Projet RESTeau, messages des sites avancé
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_142:
                    hme = new MessageEmailType142(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_143:
                    hme = new MessageEmailType143(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_144:
                    hme = new MessageEmailType144(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_145:
                    hme = new MessageEmailType145(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_146:
                    hme = new MessageEmailType146(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_147:
                    hme = new MessageEmailType147(mess);
                    break;
                #endregion
                #region Projet RESTeau, succès de la gestion d'eau
                // IMPORTANT_5025 is handled here with 5019 to 5021 rather than next to 5024, which
                // is in the playlist region.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5019:
                    hme = new MessageEmailTypeImportant5019(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5020:
                    hme = new MessageEmailTypeImportant5020(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5021:
                    hme = new MessageEmailTypeImportant5021(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5025:
                    hme = new MessageEmailTypeImportant5025(mess);
                    break;
                #endregion
                #region Projet RESTeau, Mails pour l'eau qui indiquent l'état des succès
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5029:
                    hme = new MessageEmailTypeImportant5029(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5030:
                    hme = new MessageEmailTypeImportant5030(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5031:
                    hme = new MessageEmailTypeImportant5031(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5032:
                    hme = new MessageEmailTypeImportant5032(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5033:
                    hme = new MessageEmailTypeImportant5033(mess);
                    break;
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_IMPORTANT_5034:
                    hme = new MessageEmailTypeImportant5034(mess);
                    break;
                #endregion
                #region Messages bloquants, ils ne peuvent pas être supprimés
                #region Projet RESTeau, mail bloquant pour incrément obligatoire de RESTeau
                // ListMessage.PeutOnSupprimerCeMessage decides deletion with a type test on the
                // MessageEmail object it holds, not on TypeEmail. So whether these emails can be
                // deleted depends on the class of the object built here.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_10001:
                    hme = new MessageEmailTypeBloquant10001(mess);
                    break;
                #endregion
                #region Projet RESTeau, mail bloquant pour le bouche à oreille
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_10002:
                    hme = new MessageEmailTypeBloquant10002(mess);
                    break;
                #endregion
                #region Projet RESTeau, mail bloquant pour les recommandations
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_10003:
                    hme = new MessageEmailTypeBloquant10003(mess);
                    break;
                #endregion
                #region Projet RESTeau, mail bloquant pour l'attribution du total eau max
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_10004:
                    hme = new MessageEmailTypeBloquant10004(mess);
                    break;
                #endregion
                #region Projet RESTeau, mail bloquant pour incrément obligatoire de RESTeau
                // 10001 and 10005 sit under regions with the same title, yet they are distinct
                // values with distinct classes.
                case LibCONSTANTES.Messageries.Messagerie_CONSTANTES.TYPE_MESSAGE_10005:
                    hme = new MessageEmailTypeBloquant10005(mess);
                    break;
                    #endregion
                #endregion
                // Unlisted types still produce an object. The base class's GetContenuEmail returns
                // a pooled text block with empty text and no hyperlinks, named after the
                // TypeEmail.
                default:
                    hme = new HeritageMessageEmail(mess);
                    break;
            }
        }
        catch (Exception e)
        {
            // The exception is logged, not rethrown. hme is still null because the assignment that
            // failed never completed, so the method returns null.
            Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // Nothing is cached: converting the same mess twice gives two separate objects.
        return hme;
    }
}

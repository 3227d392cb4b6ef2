/*
 * Builds one-line records of recruitment events for a club team and writes them as
 * semicolon-separated rows matching GetHeaders. Each static factory takes the team, the date and
 * the objects involved, and composes a readable sentence. It then calls the single constructor
 * with the team's recruitment type, the team's ChampionnatId and the matching TYPE_INFO code. A
 * record keeps only ids, codes and the finished sentence, so later changes to the team, player or
 * need do not alter an entry already built.
 */
using LibMETIER.Contrats;
using LibMETIER.Dates;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LibMETIER.Logs
{
    /// <summary>
    ///  Contient des explications sur les événements qui se produisent durant le recrutement (besoins d'équipes, Propositions de contrats, envois de mails, refus des joueurs, .... ).
    /// </summary>
    public class LogRecruitment
    {
        #region attributes

        /// <summary>
        /// Event codes stored in the TYPE INFO column; each of the eight values is used by exactly
        /// one factory below.
        /// </summary>
        public const byte TYPE_INFO_NEEDS_DELETED = 0;
        public const byte TYPE_INFO_ANALYZE_DONE = 1;
        public const byte TYPE_INFO_OFFER_SENT = 2;
        public const byte TYPE_INFO_OFFER_NBA_SENT = 3;
        public const byte TYPE_INFO_OFFER_REFUSED = 4;
        public const byte TYPE_INFO_INTEREST = 5;
        public const byte TYPE_INFO_OFFER_YOUNG_PLAYER = 6;
        public const byte TYPE_INFO_OFFER_ACCEPTED = 7;

        private string _sentence;
        private DateTime _date;
        private int _idEquipe;
        private int _idJoueur;
        /// <summary>
        /// Every factory fills this from the team's ChampionnatId.
        /// </summary>
        private int _idCompetition;
        private byte _typeRecruitment;
        private byte _typeInfo;
        /// <summary>
        /// Id of the need behind the event, or 0 when a factory gets no need; the analysis and
        /// deletion factories always pass 0.
        /// </summary>
        private int _idNeed;
        #endregion

        #region constructeurs

        /// <summary>
        /// Stores the values as given, with no checks. id_joueur is 0 for team-wide events.
        /// </summary>
        public LogRecruitment(int id_equipe, DateTime date, byte type_recruitment, int id_joueur, int id_competition, byte type_info, string sentence, int id_need)
        {
            _idEquipe = id_equipe;
            _date = date;
            _sentence = sentence;
            _idJoueur = id_joueur;
            _typeInfo = type_info;
            _idCompetition = id_competition;
            _typeRecruitment = type_recruitment;
            _idNeed = id_need;
        }

        #endregion

        #region methods

        /// <summary>
        /// Must stay in step with ToString. DATE holds the numeric value from DateMetier, and DATE
        /// STR holds the invariant short date.
        /// </summary>
        public static string GetHeaders()
        {
            return "ID TEAM;DATE;DATE STR;TYPE RECRUITMENT;ID PLAYER;ID COMPETITION;TYPE INFO;ID_NEED;SENTENCE";
        }

        #endregion

        #region factory methods

        //ANALYZE_DONE
        public static LogRecruitment CreateObjectAnalyzeDone(EquipeClub equipe, DateTime date, List<BesoinJoueurEquipe> needs)
        {
            // Lists the need ids separated by commas. For needs with ids 4 and 9 the sentence is
            // "Analyze done, 2 needs  IDs:4, 9", with two spaces before IDs. An empty list gives
            // "Analyze done, 0 needs ".
            string sentence = "Analyze done, " + needs.Count + " needs ";
            if (needs.Count > 0)
            {
                sentence += " IDs:";
                for (int i = 0; i < needs.Count; i++)
                {
                    if (i > 0) sentence += ", ";
                    sentence += needs[i].Id;
                }
            }
            // Player and need ids are 0 because the analysis covers the whole team.
            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, 0, equipe.ChampionnatId, TYPE_INFO_ANALYZE_DONE, sentence, 0);
        }


        //NEEDS_DELETED
        public static LogRecruitment CreateObjectNeedsDeleted(EquipeClub equipe, DateTime date)
        {
            string sentence = "Needs deleted (" + equipe.NomCourtEquipe + " - " + equipe.IdEquipe + ")";
            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, 0, equipe.ChampionnatId, 
                TYPE_INFO_NEEDS_DELETED, sentence, 0);
        }

        //CONTRACT SENT
        public static LogRecruitment CreateObjectContractSent(Joueur joueur, EquipeClub equipe, ContratJoueur contract, BesoinJoueurEquipe need, DateTime date)
        {
            StringBuilder t = new StringBuilder();
            // The salary is joined with the current culture's default number format. Need details
            // are added only when a need is given.
            t.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has sent a contract to " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + "), " + contract.SalaireAnnuel + "€/year");

            if (need != null)
            {
                t.Append(", need ID :" + need.Id + ", need max allowed=" + need.Prix + "€/year, need type:" + need.Type + ", need status:" + need.Status);
            }

            // The ID_NEED column falls back to 0 when no need drove the offer.
            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_OFFER_SENT, t.ToString(), (need != null ? need.Id : 0));
        }

        /// <summary>
        /// Same sentence as CreateObjectContractSent, plus the contract type and exception name and
        /// then the team's salary sum. It records TYPE_INFO_OFFER_NBA_SENT.
        /// </summary>
        public static LogRecruitment CreateObjectContractSentNBA(Joueur joueur, EquipeClub equipe, ContratJoueur contract, BesoinJoueurEquipe need, DateTime date, string type_contrat, string nom_exception, int somme_salaires_nba)
        {
            StringBuilder t = new StringBuilder();
            t.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has sent a contract to " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + "), " + contract.SalaireAnnuel + "€/year");
            t.Append(", " + type_contrat + ", " +  nom_exception );
            if (need != null)
            {
                t.Append(", need ID :" + need.Id + ", need max allowed=" + need.Prix + "€/year, need type:" + need.Type + ", need status:" + need.Status);
            }
            // N0 formats with group separators and no decimals in the current culture; for
            // example, 1234567 becomes "1,234,567" under an English culture.
            t.Append( ", somme salaires equipe =" + somme_salaires_nba.ToString("N0"));

            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_OFFER_NBA_SENT, t.ToString(), (need != null ? need.Id : 0));
        }

        //INTEREST
        public static LogRecruitment CreateObjectInterestForAPlayer(Joueur joueur, EquipeClub equipe, BesoinJoueurEquipe need, DateTime date)
        {
            StringBuilder t = new StringBuilder();
            // Without a need the sentence stays empty, but the row is still built with the player
            // id and a need id of 0.
            if (need != null)
            {
                t.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") is interested by  " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + ")");
            }

            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_INTEREST, t.ToString(), (need != null ? need.Id : 0));
        }

        //OFFER YOUTH
        public static LogRecruitment CreateObjectOfferSentToYoungPlayer(Joueur joueur, EquipeClub equipe, BesoinJoueurEquipe need, DateTime date)
        {
            StringBuilder t = new StringBuilder();
            // As with the interest log, the sentence is written only when a need is given;
            // otherwise an empty sentence is recorded.
            if (need != null)
            {
                t.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has made an offer for young player " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + ")");
            }

            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_OFFER_YOUNG_PLAYER, t.ToString(), (need != null ? need.Id : 0));
        }

        //OFFER ACCEPTED
        public static LogRecruitment CreateObjectPlayerHasAccepted(EquipeClub equipe, DateTime date, BesoinJoueurEquipe need, ContratJoueur contrat, Joueur player)
        {
            StringBuilder t = new StringBuilder();
            if (need != null)
            {
                // Inside the sentence, a need id of 0 or below is shown as 0, while the ID_NEED
                // column below receives need.Id unchanged.
                t.Append(player.EtatCivil.NomComplet + " has accepted the offer of " + equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") (" + contrat.SalaireAnnuel + " € / year), ID NEED : " + (need.Id > 0 ? need.Id : 0));
            }

            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, player.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_OFFER_ACCEPTED, t.ToString(), (need != null ? need.Id : 0));
        }

        //OFFER REFUSED
        public static LogRecruitment CreateObjectPlayerHasRefused(EquipeClub equipe, DateTime date, BesoinJoueurEquipe need, ContratJoueur contrat, Joueur player, double interet_global, bool atilAccepteUneAutreOffre)
        {
            StringBuilder t = new StringBuilder();
            // Unlike the acceptance log, this sentence is always written. interet_global is
            // printed as is, followed directly by "percents", and the bool prints as True or
            // False.
            t.Append(player.EtatCivil.NomComplet + " has refused the offer of " + equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") (" + contrat.SalaireAnnuel + " euros / year), satisfaction :" + interet_global + "percents, other offer accepted :" + atilAccepteUneAutreOffre);
            if (need != null)
            {
                t.Append(", ID NEED : " + (need.Id > 0 ? need.Id : 0));
            }

            return new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, player.EtatCivil.IdJoueur, equipe.ChampionnatId, LogRecruitment.TYPE_INFO_OFFER_REFUSED, t.ToString(), (need != null ? need.Id : 0));
        }
        #endregion

        public override string ToString()
        {
            // Fields are joined in GetHeaders order. The date is written twice: once as
            // DateMetier's numeric value, and once with the invariant "d" pattern (MM/dd/yyyy), so
            // that column does not depend on the machine's culture.
            return _idEquipe + ";" + DateMetier.RechercherNombreSecondesDansLaDate(_date) + ";" + _date.ToString("d", CultureInfo.InvariantCulture) + ";" + _typeRecruitment + ";" + _idJoueur + ";" + _idCompetition + ";" + _typeInfo + ";" + _idNeed + ";" + _sentence;
        }


    }
}

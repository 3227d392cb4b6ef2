/*
 * Abstract ranking phase built on PhaseCompetition that adds group layout values and picks the
 * weekday a match is played. The weekday comes from the inherited _listeJoursDeMatch list. Entries
 * are filtered by group, conference or matchday in a fixed order of preference, and the entry with
 * the lowest Ordre wins. Saturday is the fallback when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using LibTRANSVERSE;


namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit une phase d'un tournoi de type classements
    /// </summary>
    public abstract class PhaseClassement : PhaseCompetition
    {
        #region constructeurs
        /// <summary>
        /// Constructeur de la phase de classement
        /// </summary>
        public PhaseClassement(int id, int id_competition, byte ordre, byte provenance_equipes,
            byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition,
            byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipe_par_groupe, byte nombre_groupes, byte numero_depart_groupes,
            byte nombre_equipes_qualifiees_par_groupe, byte type_nommage_groupes)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement)
        {
            // These group fields are declared in PhaseCompetition, since this class declares no
            // fields of its own.
            this._nombreEquipeParGroupe = nombre_equipe_par_groupe;
            this._nombreGroupes = nombre_groupes;
            this._numeroDepartGroupes = numero_depart_groupes;
            this._nombreEquipesQualifieesParGroupe = nombre_equipes_qualifiees_par_groupe;
            this._typeNommageGroupes = type_nommage_groupes;
        }

        /// <summary>
        /// Sets nothing itself and relies on base(r) alone.
        /// </summary>
        public PhaseClassement(SQLiteDataReader r) : base(r)
        { }
        #endregion

        #region operations
        /// <summary>
        /// recherche du jour auquel se joue un match dans cette competition
        /// </summary>
        /// <param name="index_match"></param>
        /// <param name="groupe"></param>
        /// <param name="id_conference"></param>
        /// <param name="journee"></param>
        /// <param name="current_day"></param>
        /// <returns></returns>
        public virtual DayOfWeek RechercherLeJourAuquelSeDisputeLeMatch(int index_match, int groupe, int id_conference, int journee, DayOfWeek current_day)
        {
            // Fallback returned when the list is empty or the chosen filter keeps no entry.
            DayOfWeek r = DayOfWeek.Saturday;

            if(_listeJoursDeMatch.Count > 0)
            {
                List<CompetitionJourDeMatch> list = new List<CompetitionJourDeMatch>();

                if(groupe > 0)
                {
                    // With a group, the order of preference is: INDEX entries for this group and
                    // matchday, then INDEX entries for the group on any matchday, then any entry
                    // for this matchday, then all JOURNEE entries. Example: with group 2 and
                    // matchday 3, given an INDEX entry for group 2 on matchday 1 (Tuesday) and a
                    // JOURNEE entry for matchday 3 (Wednesday), the result is Tuesday, because the
                    // second filter matches before the matchday filter is tried.
                    if (_listeJoursDeMatch.Count(u => u.Type == (byte)ePHAS_TYPEJOURDEMATCH.INDEX && u.Groupe == groupe && u.Journee == journee) > 0)
                        list = _listeJoursDeMatch.Where(u => u.Type == (byte)ePHAS_TYPEJOURDEMATCH.INDEX && u.Groupe == groupe && u.Journee == journee).OrderBy(u => u.Ordre).ToList();
                    else if (_listeJoursDeMatch.Count(u => u.Type == (byte)ePHAS_TYPEJOURDEMATCH.INDEX && u.Groupe == groupe) > 0)
                        list = _listeJoursDeMatch.Where(u => u.Type == (byte)ePHAS_TYPEJOURDEMATCH.INDEX && u.Groupe == groupe).OrderBy(u => u.Ordre).ToList();
                    else if(_listeJoursDeMatch.Count(u => u.Journee == journee) > 0)
                        list = _listeJoursDeMatch.Where(u => u.Journee == journee).OrderBy(u => u.Ordre).ToList();
                    else
                        list = _listeJoursDeMatch.Where(u => u.Type == (byte)ePHAS_TYPEJOURDEMATCH.JOURNEE).OrderBy(u => u.Ordre).ToList();
                }
                else if(id_conference > 0)
                {
                    // No fallback here: if no entry has this conference, the list is empty and
                    // Saturday is returned.
                    list = _listeJoursDeMatch.Where(u => u.IdConference == id_conference).OrderBy(u => u.Ordre).ToList();
                }
                else
                {
                    // Without a group or conference, entries for this matchday win; otherwise
                    // every entry is considered.
                    if (_listeJoursDeMatch.Count(u => u.Journee == journee) > 0)
                        list = _listeJoursDeMatch.Where(u => u.Journee == journee).OrderBy(u => u.Ordre).ToList();
                    else
                        list = _listeJoursDeMatch.OrderBy(u => u.Ordre).ToList();
                }

                if(list.Count >= 1)
                {
                    // Each list is sorted by Ordre, so the entry with the lowest Ordre decides.
                    // Ties keep source order because OrderBy is stable.
                    r = list[0].JourDeLaSemaine;
                }
                
            }

            return r;
        }
        #endregion

        #region proprietes
        #endregion
    }
}

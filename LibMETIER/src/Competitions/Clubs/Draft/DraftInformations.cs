/*
 * Loads one draft's settings from a SQLite row, then uses the same connection to load the child
 * rows linked by the draft id: the registration entries and the lottery entries. Each
 * DraftInscriptions in turn queries its own rules, so one constructor call reads three levels of
 * tables. Every value is exposed read-only, so a DraftInformations is fixed once it is built.
 * DraftInscriptions.EstCeQueLeJoueurSePresente takes this object to get the competition id.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    public class DraftInformations
    {
        private int _id;
        private int _idCompetition;
        private byte _nbTours;
        private byte _dateJour;
        private byte _dateMois;
        private byte _ordrePhaseClassement;
        /// <summary>
        /// Stored as a short but read through Convert.ToByte, so the column value must be between 0
        /// and 255.
        /// </summary>
        private short _nombreChoixLoterie;
        private byte _typeTriClassement;

        private List<DraftInscriptions> _inscriptionsDetails;
        private List<DraftTirageAuSort> _tirageAuSortDetails;
        
        /// <summary>
        /// _id must be read before the two queries because it is their parameter. If anything
        /// throws, the error is logged; a list that was not yet created stays null, and a list that
        /// was being filled keeps the rows added before the failure.
        /// </summary>
        public DraftInformations(System.Data.SQLite.SQLiteDataReader r, System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _nbTours = Convert.ToByte(r["nb_tours"]);
                _dateJour = Convert.ToByte(r["date_jour"]);
                _dateMois = Convert.ToByte(r["date_mois"]);
                _ordrePhaseClassement = Convert.ToByte(r["ordre_phase_classement"]);
                _nombreChoixLoterie = Convert.ToByte(r["nb_choix_loterie"]);
                _typeTriClassement = Convert.ToByte(r["type_tri_classement"]);

                _inscriptionsDetails = new List<DraftInscriptions>();
                // Each DraftInscriptions runs its own rules query on connev while this reader is
                // still open.
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM STA_draft_inscriptions WHERE id_draft=@id_draft", connev))
                {
                    cmd.Parameters.AddWithValue("@id_draft", _id);
                    using (System.Data.SQLite.SQLiteDataReader r2 = cmd.ExecuteReader())
                    {
                        while (r2.Read())
                        {
                            _inscriptionsDetails.Add(new DraftInscriptions(r2, connev));
                        }
                        r2.Close();
                    }
                }

                // Loaded after the registrations, with the same draft id parameter; the rows are
                // kept in the order the reader returns them.
                _tirageAuSortDetails = new List<DraftTirageAuSort>();
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM STA_draft_tirage_au_sort WHERE id_draft=@id_draft", connev))
                {
                    cmd.Parameters.AddWithValue("@id_draft", _id);
                    using (System.Data.SQLite.SQLiteDataReader r2 = cmd.ExecuteReader())
                    {
                        while (r2.Read())
                        {
                            _tirageAuSortDetails.Add(new DraftTirageAuSort(r2));
                        }
                        r2.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// The draft date is stored only as a day and a month, with no year.
        /// </summary>
        public byte DateJour
        {
            get { return _dateJour; }
        }

        public byte DateMois
        {
            get { return _dateMois; }
        }

        public List<DraftInscriptions> InscriptionsDetails
        {
            get { return _inscriptionsDetails; }
        }

        public List<DraftTirageAuSort> TirageAuSortDetails
        {
            get { return _tirageAuSortDetails; }
        }

        public byte NbTours
        {
            get { return _nbTours; }
        }

        public short NombreChoixLoterie
        {
            get { return _nombreChoixLoterie; }
        }

        public byte OrdrePhaseClassement
        {
            get { return _ordrePhaseClassement; }
        }

        public byte TypeTriClassement
        {
            get { return _typeTriClassement; }
        }

        public int IdCompetition
        {
            get { return _idCompetition; }
        }
        
    }
}

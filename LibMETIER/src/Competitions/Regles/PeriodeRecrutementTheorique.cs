/*
 * Describes a recruitment window rule for a competition. It gives the start of negotiations, the
 * start of signatures and the end of the window, each as a type code plus a date string, along
 * with contract and player limits and flags for renewals and trades. It is built either from
 * explicit values, with Id 0 for a row not yet stored, or from a SQLite row whose two
 * contract-limit columns are parsed by PeriodeRecrutement helpers. The last four settings have
 * getters only.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    public class PeriodeRecrutementTheorique
    {
        int _id;
        int _idCompetition;
        /// <summary>
        /// Each date string is paired with a type byte and is kept as text, with no parsing here.
        /// </summary>
        byte _typeDateDebutNegociations;
        string _dateDebutNegociations;
        byte _typeDateDebutSignature;
        string _dateDebutSignature;
        byte _typeDateFin;
        string _dateFin;
        /// <summary>
        /// Maps a contract type to its limit.
        /// </summary>
        Dictionary<byte, byte> _limitesContratsPossibles;
        /// <summary>
        /// Contract types excluded from any limit.
        /// </summary>
        List<byte> _typesContratsSansLimites;
        byte _limitesNbJoueurs;
        byte _renouvellementAutorise;
        byte _tradesAutorises;
        byte _typePeriode;
        /// <summary>
        /// Defaults to 255, the byte maximum, when not given to the value constructor.
        /// </summary>
        byte _limiteNbJoueursEffectif;

        /// <summary>
        /// The trailing parameters default to an effectif limit of 255, type_trades 0 and
        /// type_periode 0. The effectif limit comes before trades here, while the row reader reads
        /// trades first, so named arguments avoid mixing them up.
        /// </summary>
        public PeriodeRecrutementTheorique(int id_competition,
                byte type_date_debut_negociations,
                string date_debut_negociations, 
                byte type_date_debut_signature,
                string date_debut_signature,
                byte type_date_fin,
                string date_fin,
                Dictionary<byte, byte> limites_contrats_possibles,
                List<byte> contrats_sans_limites, 
                byte limites_nb_joueurs, 
                byte renouvellement_autorise,
                byte limite_nb_joueurs_effectif = 255, 
                byte type_trades = 0, 
                byte type_periode = 0)
        {
            // 0 marks a period that is not yet stored.
            _id = 0;
            _idCompetition = id_competition;
            _typeDateDebutNegociations = type_date_debut_negociations;
            _dateDebutNegociations = date_debut_negociations;
            _typeDateDebutSignature = type_date_debut_signature;
            _dateDebutSignature = date_debut_signature;
            _typeDateFin = type_date_fin;
            _dateFin = date_fin;
            // The dictionary and the list are kept as given, not copied, so later changes made by
            // the caller show up here.
            _limitesContratsPossibles = limites_contrats_possibles;
            _limitesNbJoueurs = limites_nb_joueurs;
            _typesContratsSansLimites = contrats_sans_limites;
            _typePeriode = type_periode;
            _renouvellementAutorise = renouvellement_autorise;
            _tradesAutorises = type_trades;
            _limiteNbJoueursEffectif = limite_nb_joueurs_effectif;
        }

        /// <summary>
        /// Byte columns go through Convert.ToByte, so values above 255 throw. Any failure is logged
        /// and leaves that field and the later ones at their defaults, which includes a null
        /// dictionary or list.
        /// </summary>
        public PeriodeRecrutementTheorique(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _typeDateDebutNegociations = Convert.ToByte(r["type_date_debut_negociations"]);
                _dateDebutNegociations = Convert.ToString(r["date_debut_negociations"]);
                _typeDateDebutSignature = Convert.ToByte(r["type_date_debut_signature"]);
                _dateDebutSignature = Convert.ToString(r["date_debut_signature"]);
                _typeDateFin = Convert.ToByte(r["type_date_fin"]);
                _dateFin = Convert.ToString(r["date_fin"]);
                // ParseContratsPossibles turns the stored text into the type-to-limit map.
                _limitesContratsPossibles = PeriodeRecrutement.ParseContratsPossibles(Convert.ToString(r["limites_contrats_possibles"]));
                _limitesNbJoueurs = Convert.ToByte(r["limites_nb_joueurs"]);
                // The sans-limites list comes from the limites_contrats_sans_limites column.
                _typesContratsSansLimites = PeriodeRecrutement.ParseContratsSansLimites(Convert.ToString(r["limites_contrats_sans_limites"]));
                _typePeriode = Convert.ToByte(r["type_periode"]);
                _renouvellementAutorise = Convert.ToByte(r["renouvellement_autorise"]);
                _tradesAutorises = Convert.ToByte(r["trades_autorises"]);
                _limiteNbJoueursEffectif = Convert.ToByte(r["limite_nb_joueurs_effectif"]);

            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
            set
            {
                _idCompetition = value;
            }
        }

        public byte TypeDateDebutNegociations
        {
            get
            {
                return _typeDateDebutNegociations;
            }
            set
            {
                _typeDateDebutNegociations = value;
            }
        }

        public string DateDebutNegociations
        {
            get
            {
                return _dateDebutNegociations;
            }
            set
            {
                _dateDebutNegociations = value;
            }
        }

        public byte TypeDateDebutSignature
        {
            get
            {
                return _typeDateDebutSignature;
            }
            set
            {
                _typeDateDebutSignature = value;
            }
        }

        public string DateDebutSignature
        {
            get
            {
                return _dateDebutSignature;
            }
            set
            {
                _dateDebutSignature = value;
            }
        }

        public byte TypeDateFin
        {
            get
            {
                return _typeDateFin;
            }
            set
            {
                _typeDateFin = value;
            }
        }

        public string DateFin
        {
            get
            {
                return _dateFin;
            }
            set
            {
                _dateFin = value;
            }
        }

        public Dictionary<byte, byte> LimitesContratsPossibles
        {
            get
            {
                return _limitesContratsPossibles;
            }
            set
            {
                _limitesContratsPossibles = value;
            }
        }

        public byte LimitesNbJoueurs
        {
            get
            {
                return _limitesNbJoueurs;
            }
            set
            {
                _limitesNbJoueurs = value;
            }
        }

        public List<byte> TypesDeContratsSansLimites
        {
            get
            {
                return _typesContratsSansLimites;
            }
            set
            {
                _typesContratsSansLimites = value;
            }
        }

        public byte TypePeriode
        {
            get { return _typePeriode; }
         }

        public byte Renouvellement
        {
            get { return _renouvellementAutorise; }
        }

        public byte Trades
        {
            get { return _tradesAutorises; }
        }

        /// <summary>
        /// Returns 255 when built from values without an explicit limit.
        /// </summary>
        public byte LimiteNbJoueursEffectif
        {
            get
            {
                return _limiteNbJoueursEffectif;
            }
        }
    }
}

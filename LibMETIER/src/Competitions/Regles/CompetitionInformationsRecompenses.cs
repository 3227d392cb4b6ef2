/*
 * Holds one competition's award settings: which journée, semaine, mois and yearly awards are
 * generated, the Type5/Nombre5 pairs for each period, how young players qualify, and the
 * localisation keys of the yearly awards. The parameterless constructor sets the defaults. The
 * competition-id constructor keeps those defaults and only changes the id. The reader constructor
 * overwrites them column by column from one SQLite row. After construction everything is
 * read-only, and the flag and counter properties treat any stored type byte above zero as an
 * enabled award. The TypeRecompense* properties return fixed codes, and two of them are picked
 * from the young-player choice byte.
 */
using LibLOCA;
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    public class CompetitionInformationsRecompenses
    {

        private int _id;
        private int _idCompetition;

        // 255 si pas défini de phase où il faut faire les récompenses annuelles
        private byte _ordre_phase_generer_recompenses_annuelles;

        // type de répartition classique : 1 saison // 0 sur n matches joués
        private byte _type_recompense_mvp_journee;
        /// <summary>
        /// A value above zero counts as one journée award in AuMoinsUneRecompenseJourneeAGenerer
        /// and NombreDeRecompensesJournees; the paired count below is exposed as
        /// Nombre5AGenererJournee and is not checked by those properties.
        /// </summary>
        private byte _type_5_a_generer_journee;
        private byte _nombre_5_a_generer_journee;

        private byte _type_recompense_mvp_semaine;
        private byte _type_5_a_generer_semaine;
        private byte _nombre_5_a_generer_semaine;

        private byte _type_recompense_mvp_mois;
        private byte _type_5_a_generer_mois;
        private byte _nombre_5_a_generer_mois;
        
        private byte _type_recompense_mvp_annee;
        /// <summary>
        /// Localisation keys default to an empty string and are read with Convert.ToString, which
        /// turns a NULL column into an empty string rather than throwing, unlike the Convert.ToByte
        /// columns.
        /// </summary>
        private string _cle_loca_mvp_annee;
        private byte _nombre_5_a_generer_annee;
        private byte _type_5_a_generer_annee;

        private byte _nombre_5_jeune_a_generer_annee;
        private byte _type_5_jeune_a_generer_annee;


        private byte _type_recompense_jeune_annee;
        private string _cle_loca_jeune_annee;
        private byte _type_recompense_jeune_mois;
        private string _cle_loca_jeune_mois;


        /// <summary>
        /// Exposed as AgeMaxJeune with a default of 23; nothing in this class compares a player's
        /// age against it.
        /// </summary>
        private byte _age_maximum_jeune;
        // NULL => pas défini
        // 0 . né pendant la saison
        // 1 . né après le 1er juillet + 23 ans
        private byte _type_choix_jeune;


        private byte _type_recompense_6_eme_homme;
        private string _cle_loca_6_eme_homme_annee;

        private byte _type_recompense_defenseur_annee;
        private string _cle_loca_defenseur_annee;

        private byte _type_recompense_meilleure_progression_annee;
        private string _cle_loca_recompense_meilleure_progression;
        
        private byte _type_recompense_coach_annee;
        private string _cle_loca_coach_annee;

        /// <summary>
        /// Defaults traced through the counters: journée 1+1 = 2 awards, semaine 0 (all zeros),
        /// mois 0+1+0 = 1, yearly 0+0+1+1+1+1+1+1 = 6, so journée and mois are flagged and semaine
        /// is not.
        /// </summary>
        public CompetitionInformationsRecompenses()
        {

            _id = 0;
            _idCompetition = 0;


            _ordre_phase_generer_recompenses_annuelles = 255;
            _type_recompense_mvp_journee = 1;
            _type_5_a_generer_journee = 1;
            _nombre_5_a_generer_journee = 1;


            _type_recompense_mvp_semaine = 0;
            _type_5_a_generer_semaine = 0;
            _nombre_5_a_generer_semaine = 0;

            _type_recompense_mvp_mois = 1;
            _type_5_a_generer_mois = 0;
            _nombre_5_a_generer_mois = 1;



            _type_recompense_mvp_annee = 1;
            _cle_loca_mvp_annee = string.Empty;

            _type_5_a_generer_annee = 0;
            _nombre_5_a_generer_annee = 1;

            _type_5_jeune_a_generer_annee = 0;
            _nombre_5_jeune_a_generer_annee = 0;

            _type_recompense_jeune_annee = 1;
            _cle_loca_jeune_annee = string.Empty;

            _type_recompense_jeune_mois = 0;
            _cle_loca_jeune_mois = string.Empty;


            _age_maximum_jeune = 23;
            _type_choix_jeune = 0;

            _type_recompense_6_eme_homme = 1;
            _cle_loca_6_eme_homme_annee = string.Empty;

            _type_recompense_defenseur_annee = 1;
            _cle_loca_defenseur_annee = string.Empty;

            _type_recompense_meilleure_progression_annee = 1;
            _cle_loca_recompense_meilleure_progression = string.Empty;

            _type_recompense_coach_annee = 1;
            _cle_loca_coach_annee = string.Empty;

        }

        /// <summary>
        /// Chaining to this() keeps every default, including _id at 0; only the competition id
        /// differs from a parameterless instance.
        /// </summary>
        public CompetitionInformationsRecompenses(Int32 id_competition)
            : this()
        {
            _idCompetition = id_competition;
        }


        /// <summary>
        /// Loads one row. Every column must exist and hold a value Convert.ToByte accepts: a NULL,
        /// a missing column or a value over 255 throws. The exception is logged and swallowed, so
        /// fields set before the failing column keep the read values and the rest keep the
        /// constructor defaults.
        /// </summary>
        public CompetitionInformationsRecompenses(
            SQLiteDataReader r)
            : this()
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);


                _ordre_phase_generer_recompenses_annuelles = Convert.ToByte(r["ordre_phase_generer_recompenses_annuelles"]);
                _type_recompense_mvp_journee = Convert.ToByte(r["type_recompense_mvp_journee"]);
                _type_5_a_generer_journee = Convert.ToByte(r["type_5_a_generer_journee"]);
                _nombre_5_a_generer_journee = Convert.ToByte(r["nombre_5_a_generer_journee"]);


                // récompense pour la semaine
                _type_recompense_mvp_semaine = Convert.ToByte(r["type_recompense_mvp_semaine"]);
                _type_5_a_generer_semaine = Convert.ToByte(r["type_5_a_generer_semaine"]);
                _nombre_5_a_generer_semaine = Convert.ToByte(r["nombre_5_a_generer_semaine"]);


                // récompenses sur le mois
                _type_recompense_mvp_mois = Convert.ToByte(r["type_recompense_mvp_mois"]);
                _type_5_a_generer_mois = Convert.ToByte(r["type_5_a_generer_mois"]);
                _nombre_5_a_generer_mois = Convert.ToByte(r["nombre_5_a_generer_mois"]);


                _type_recompense_mvp_annee = Convert.ToByte(r["type_recompense_mvp_annee"]);
                _cle_loca_mvp_annee = Convert.ToString(r["cle_loca_mvp_annee"]);


                _type_5_a_generer_annee = Convert.ToByte(r["type_5_a_generer_annee"]);
                _nombre_5_a_generer_annee = Convert.ToByte(r["nombre_5_a_generer_annee"]);



                _type_5_jeune_a_generer_annee = Convert.ToByte(r["type_5_jeune_a_generer_annee"]);
                _nombre_5_jeune_a_generer_annee = Convert.ToByte(r["nombre_5_jeune_a_generer_annee"]);


                _type_recompense_jeune_annee = Convert.ToByte(r["type_recompense_jeune_annee"]);
                _cle_loca_jeune_annee = Convert.ToString(r["cle_loca_jeune_annee"]);


                _type_recompense_jeune_mois = Convert.ToByte(r["type_recompense_jeune_mois"]);
                _cle_loca_jeune_mois = Convert.ToString(r["cle_loca_jeune_mois"]);


                _age_maximum_jeune = Convert.ToByte(r["age_maximum_jeune"]);
                _type_choix_jeune = Convert.ToByte(r["type_choix_jeune"]);



                _type_recompense_6_eme_homme = Convert.ToByte(r["type_recompense_6_eme_homme"]);
                _cle_loca_6_eme_homme_annee = Convert.ToString(r["cle_loca_6_eme_homme_annee"]);


                _type_recompense_defenseur_annee = Convert.ToByte(r["type_recompense_defenseur_annee"]);
                _cle_loca_defenseur_annee = Convert.ToString(r["cle_loca_defenseur_annee"]);


                _type_recompense_meilleure_progression_annee = Convert.ToByte(r["type_recompense_meilleure_progression_annee"]);
                _cle_loca_recompense_meilleure_progression = Convert.ToString(r["cle_loca_recompense_meilleure_progression"]);


                _type_recompense_coach_annee = Convert.ToByte(r["type_recompense_coach_annee"]);
                _cle_loca_coach_annee = Convert.ToString(r["cle_loca_coach_annee"]);
            }
            catch (Exception e)
            {
                // The label passed to the log combines the runtime type name with the constructor
                // name; the half-filled object is still returned to the caller.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #region Properties


        public int IdCompetition { get { return _idCompetition; } }

        /// <summary>
        /// True as soon as either type byte is above zero; Nombre5AGenererJournee is not consulted,
        /// so a positive type with a count of 0 still reports an award.
        /// </summary>
        public bool AuMoinsUneRecompenseJourneeAGenerer { get { return (_type_5_a_generer_journee > 0 || _type_recompense_mvp_journee > 0); } }

        public byte OrdrePhaseGenererRecompensesAnnuelles { get { return _ordre_phase_generer_recompenses_annuelles; } }

        /// <summary>
        /// These expose the stored type bytes unchanged; zero is also what the flag and counter
        /// properties read as no award for that slot.
        /// </summary>
        public byte TypeRepartitionMVPJournee { get { return _type_recompense_mvp_journee; } }
        public byte TypeRepartitionMVPSemaine { get { return _type_recompense_mvp_semaine; } }
        public byte TypeRepartitionMVPMois { get { return _type_recompense_mvp_mois; } }
        public byte TypeRepartitionMVPJeuneMois { get { return _type_recompense_jeune_mois; } }

        public byte TypeRepartitionMVPAnnee { get { return _type_recompense_mvp_annee; } }


        public byte TypeRepartitionMVPJeuneAnnee { get { return _type_recompense_jeune_annee; } }





        /// <summary>
        /// All three semaine fields default to 0, so this stays false unless a loaded row sets one
        /// of the two type bytes.
        /// </summary>
        public bool AuMoinsUneRecompenseSemaineAGenerer { get { return (_type_5_a_generer_semaine > 0 || _type_recompense_mvp_semaine > 0); ; } }

        public bool AuMoinsUneRecompenseMoisAGenerer
        {
            get
            {
                // Unlike journée and semaine, the mois check also includes the young-player
                // monthly type, matching the three terms in NombreDeRecompensesMois.
                return (_type_5_a_generer_mois > 0 || _type_recompense_mvp_mois > 0 || _type_recompense_jeune_mois > 0);
            }
        }


        #region Privées journée
        /// <summary>
        /// Each Type/Nombre pair is returned as stored; the class does not check that a positive
        /// type comes with a positive count.
        /// </summary>
        public byte Type5AGenererJournee { get { return _type_5_a_generer_journee; } }
        public byte Nombre5AGenererJournee { get { return _nombre_5_a_generer_journee; } }
        #endregion

        #region Privées semaine
        public byte Type5AGenererSemaine { get { return _type_5_a_generer_semaine; } }
        public byte Nombre5AGenererSemaine { get { return _nombre_5_a_generer_semaine; } }
        #endregion

        #region Privées mois
        public byte Type5AGenererMois { get { return _type_5_a_generer_mois; } }
        public byte Nombre5AGenererMois { get { return _nombre_5_a_generer_mois; } }
        #endregion

        #region 5 de l'année
        public byte Type5AGenererAnnee { get { return _type_5_a_generer_annee; } }
        public byte Nombre5AGenererAnnee { get { return _nombre_5_a_generer_annee; } }
        #endregion

        #region 5 de l'année des jeunes
        public byte Type5JeuneAGenererAnnee { get { return _type_5_jeune_a_generer_annee; } }
        public byte Nombre5JeuneAGenererAnnee { get { return _nombre_5_jeune_a_generer_annee; } }
        #endregion

        #region Récompense jeune
        public byte TypeChoixJeune { get { return _type_choix_jeune; } }
        public byte AgeMaxJeune { get { return _age_maximum_jeune; } }
        #endregion

        #region Récompense 6eme homme
        public byte TypeRepartition6emeHommeAnnee { get { return _type_recompense_6_eme_homme; } }
        #endregion

        #region Récompense defenseur
        public byte TypeRepartitionDefenseurAnnee { get { return _type_recompense_defenseur_annee; } }
        #endregion

        #region Récompense meilleure progression
        public byte TypeRepartitionMeilleureProgression { get { return _type_recompense_meilleure_progression_annee; } }
        #endregion

        #region Récompense coach
        public byte TypeRepartitionCoachAnnee { get { return _type_recompense_coach_annee; } }
        #endregion

        #region Clé Loca mvp
        public string CleLocaMVPAnnee { get { return _cle_loca_mvp_annee; } }
        #endregion

        #region Clé Loca jeune
        public string CleLocaJeuneMois { get { return _cle_loca_jeune_mois; } }
        public string CleLocaJeuneAnnee { get { return _cle_loca_jeune_annee; } }
        #endregion

        #region Clé Loca défenseur
        public string CleLocaDefenseurAnnee { get { return _cle_loca_defenseur_annee; } }
        #endregion

        #region Clé Loca coach
        public string CleLocaCoachAnnee { get { return _cle_loca_coach_annee; } }
        #endregion

        #region Clé Loca 6eme homme
        public string CleLoca6emeHommeAnnee { get { return _cle_loca_6_eme_homme_annee; } }
        #endregion

        #region Clé Loca meilleure progression
        public string CleLocaMeilleureProgression { get { return _cle_loca_recompense_meilleure_progression; } }
        #endregion

        /// <summary>
        /// Convert.ToInt32 on a bool gives 1 or 0, so each counter is the number of enabled slots;
        /// e.g. journée type 1 and MVP type 0 gives 1 + 0 = 1.
        /// </summary>
        public int NombreDeRecompensesJournees { get { return Convert.ToInt32((_type_5_a_generer_journee > 0)) + Convert.ToInt32((_type_recompense_mvp_journee > 0)); } }
        public int NombreDeRecompensesSemaines { get { return Convert.ToInt32((_type_5_a_generer_semaine > 0)) + Convert.ToInt32((_type_recompense_mvp_semaine > 0)); } }
        public int NombreDeRecompensesMois { get { return Convert.ToInt32((_type_5_a_generer_mois > 0)) + Convert.ToInt32((_type_recompense_mvp_mois > 0)) + Convert.ToInt32((_type_recompense_jeune_mois > 0)); } }
        /// <summary>
        /// Eight yearly slots are summed; the young-player Type5 and the young-player yearly award
        /// count separately, so the result ranges from 0 to 8.
        /// </summary>
        public int NombreDeRecompensesAnnuelles
        {
            get
            {
                return Convert.ToInt32(_type_5_a_generer_annee > 0) +
                Convert.ToInt32(_type_5_jeune_a_generer_annee > 0) +
                Convert.ToInt32(_type_recompense_6_eme_homme > 0) +
                Convert.ToInt32(_type_recompense_coach_annee > 0) +
                Convert.ToInt32(_type_recompense_defenseur_annee > 0) +
                Convert.ToInt32(_type_recompense_jeune_annee > 0) +
                Convert.ToInt32(_type_recompense_meilleure_progression_annee > 0) +
                Convert.ToInt32(_type_recompense_mvp_annee > 0);
            }
        }

        /// <summary>
        /// Maps the young-player choice: 1 gives 1, 0 gives 2, anything else gives 0; with the
        /// default choice 0 this returns 2.
        /// </summary>
        public byte TypeRecompenseJeuneAnnee
        {
            get
            {
                byte type = 0;

                switch (TypeChoixJeune)
                {
                    case 1:
                        type = 1;
                        break;
                    case 0:
                        type = 2;
                        break;
                    default:
                        break;
                }

                return type;
            }
        }


        /// <summary>
        /// Same mapping as the yearly property with other codes: choice 1 gives 57, 0 gives 58,
        /// anything else gives 0.
        /// </summary>
        public byte TypeRecompenseJeuneMois
        {
            get
            {
                byte type = 0;

                switch (TypeChoixJeune)
                {
                    case 1:
                        type = 57;
                        break;
                    case 0:
                        type = 58;
                        break;
                    default:
                        break;
                }

                return type;
            }
        }


        /// <summary>
        /// These codes are constants; they do not depend on any loaded setting or on
        /// TypeChoixJeune.
        /// </summary>
        public byte TypeRecompenseMVPJournee { get { return (byte)76; } }
        public byte TypeRecompenseMVPSemaine { get { return (byte)88; } }
        public byte TypeRecompenseMVPMois { get { return (byte)53; } }
        public byte TypeRecompenseMVPPhase { get { return (byte)100; } }
        public byte TypeRecompenseMVPAnnee { get { return (byte)0; } }

        public byte TypeRecompense6EmeHommeAnnee { get { return (byte)5; } }
        public byte TypeRecompenseDefenseurAnnee { get { return (byte)6; } }
        public byte TypeRecompenseCoachAnnee { get { return (byte)150; } }
        #endregion
    }
}

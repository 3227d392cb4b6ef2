/*
 * Describes one player profile by giving each of its skill attributes a rank, filled either from a
 * localisation key and type with every rank at 0 or from a SQLite row. RechercherAttribut maps an
 * attribute number to its rank field. The three public rank-list methods scan every attribute
 * number through it to collect those holding the principal, secondary or tertiary rank.
 * EstCeQueLeJoueurEstDeCeProfil then uses the principal and secondary lists to test where those
 * attributes sit in a player's sorted attribute list. NomProfil turns the stored key into a
 * localised name. No member writes the fields after construction, so a built profile does not
 * change.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;

using LibTRANSVERSE.Helper;


using LibLOCA;

using LibCONSTANTES.Joueurs;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// A named player profile: each skill attribute holds a rank (principal, secondary, tertiary or
    /// none) that defines the profile, not a skill level.
    /// </summary>
    public class ProfilJoueur
    {
        /// <summary>
        /// Set only by the reader constructor; a profile built from a key and type keeps 0, since
        /// Id has no setter.
        /// </summary>
        private int _id;
        /// <summary>
        /// Base resource key for NomProfil, which appends a suffix to it before the lookup.
        /// </summary>
        private string _cleLoca;
        /// <summary>
        /// Read from the type_profil column and exposed only through TypeProfil; nothing in this
        /// class interprets it.
        /// </summary>
        private byte _typeProfil;
        /// <summary>
        /// Each field from here through _attributRegularite holds the rank of one attribute and is
        /// compared against the principal, secondary and tertiary rank constants.
        /// </summary>
        private byte _attributPlacement;
        private byte _attributDefenseInterieure;
        private byte _attributDefenseExterieure;
        private byte _attributInterception;
        private byte _attributRebondOffensif;
        private byte _attributRebondDefensif;
        private byte _attribut3Points;
        private byte _attribut2Points;
        private byte _attributLancerFrancs;
        private byte _attributDribble;
        private byte _attributPasse;
        private byte _attributPenetration;
        private byte _attributTirInterieur;
        private byte _attributContre;
        private byte _attributSangFroid;
        private byte _attributCollectif;
        private byte _attributVitesse;
        private byte _attributEndurance;
        private byte _attributDetente;
        private byte _attributPuissance;
        private byte _attributAcceleration;
        private byte _attributExplosivite;
        private byte _attributInfluence;
        private byte _attributCreationShoot;
        private byte _attributPriseDecision;
        private byte _attributRegularite;


        /// <summary>
        /// All attribute ranks start at 0, so a profile built here matches no attribute until they
        /// are set.
        /// </summary>
        public ProfilJoueur(string cle_localisation, byte type_profil)
        {
            // Id has no setter, so this 0 stays for the life of a profile built by this
            // constructor.
            _id = 0;
            _cleLoca = cle_localisation;
            _typeProfil = type_profil;
            
            _attributPlacement = 0;
            _attributDefenseInterieure = 0;
            _attributDefenseExterieure = 0;
            _attributInterception = 0;
            _attributRebondOffensif = 0;
            _attributRebondDefensif = 0;
            _attribut3Points = 0;
            _attribut2Points = 0;
            _attributLancerFrancs = 0;
            _attributDribble = 0;
            _attributPasse = 0;
            _attributPenetration = 0;
            _attributTirInterieur = 0;
            _attributContre = 0;
            _attributSangFroid = 0;
            _attributCollectif = 0;
            _attributVitesse = 0;
            _attributEndurance = 0;
            _attributDetente = 0;
            _attributPuissance = 0;
            _attributAcceleration = 0;
            _attributExplosivite = 0;
            _attributInfluence = 0;
            _attributCreationShoot = 0;
            _attributPriseDecision = 0;
            _attributRegularite = 0;
        }

        /// <summary>
        /// As with any ADO.NET data reader, the reader must already be positioned on a row.
        /// </summary>
        public ProfilJoueur(SQLiteDataReader r)
        {
            // Any missing or invalid column is logged and swallowed; remaining attributes then
            // stay 0 and the profile loses those attributes from its rank lists.
            try
            {
                // Columns are read in this order, so one failure leaves every later field at its
                // default value. If the id itself fails, the key stays unset and the type and all
                // ranks stay 0.
                _id = Convert.ToInt32(r["id"]);
                _cleLoca = Convert.ToString(r["cle_loca"]);
                _typeProfil = Convert.ToByte(r["type_profil"]);
                _attributPlacement = Convert.ToByte(r["attribut_placement"]);
                _attributDefenseInterieure = Convert.ToByte(r["attribut_defense_interieure"]);
                _attributDefenseExterieure = Convert.ToByte(r["attribut_defense_exterieure"]);
                _attributInterception = Convert.ToByte(r["attribut_interception"]);
                _attributRebondOffensif = Convert.ToByte(r["attribut_rebond_offensif"]);
                _attributRebondDefensif = Convert.ToByte(r["attribut_rebond_defensif"]);
                _attribut3Points = Convert.ToByte(r["attribut_3_points"]);
                _attribut2Points = Convert.ToByte(r["attribut_2_points"]);
                _attributLancerFrancs = Convert.ToByte(r["attribut_lancer_franc"]);
                _attributDribble = Convert.ToByte(r["attribut_dribble"]);
                _attributPasse = Convert.ToByte(r["attribut_passe"]);
                _attributPenetration = Convert.ToByte(r["attribut_penetration"]);
                _attributTirInterieur = Convert.ToByte(r["attribut_tir_interieur"]);
                _attributContre = Convert.ToByte(r["attribut_contre"]);
                _attributSangFroid = Convert.ToByte(r["attribut_sang_froid"]);
                _attributCollectif = Convert.ToByte(r["attribut_collectif"]);
                _attributVitesse = Convert.ToByte(r["attribut_vitesse"]);
                _attributEndurance = Convert.ToByte(r["attribut_endurance"]);
                _attributDetente = Convert.ToByte(r["attribut_detente"]);
                _attributPuissance = Convert.ToByte(r["attribut_puissance"]);
                _attributAcceleration = Convert.ToByte(r["attribut_acceleration"]);
                _attributExplosivite = Convert.ToByte(r["attribut_explosivite"]);
                _attributInfluence = Convert.ToByte(r["attribut_influence"]);
                _attributCreationShoot = Convert.ToByte(r["attribut_creation_shoot"]);
                _attributPriseDecision = Convert.ToByte(r["attribut_prise_decision"]);
                _attributRegularite = Convert.ToByte(r["attribut_regularite"]);

            }
            catch (Exception exc)
            {
                // The log entry names the type and the constructor, and execution then returns
                // normally. The caller gets an object either way and cannot tell that the read
                // failed, except from its default values.
                Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Returns the rank stored for one attribute, or 0 for any value with no case, so an
        /// unknown attribute reads as having no rank.
        /// </summary>
        public byte RechercherAttribut(byte type_attribut)
        {
            byte ret = 0;

            // The incoming number is compared with each attribute constant cast to byte, so the
            // constants' numeric values define which number maps to which field.
            switch (type_attribut)
            {
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.PLACEMENT: ret = _attributPlacement; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.DEFENSE_INTERIEURE: ret = _attributDefenseInterieure; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.DEFENSE_EXTERIEURE: ret = _attributDefenseExterieure; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.INTERCEPTION: ret = _attributInterception; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.REBOND_OFFENSIF: ret = _attributRebondOffensif; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.REBOND_DEFENSIF: ret = _attributRebondDefensif; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.TROIS_POINTS: ret = _attribut3Points; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.DEUX_POINTS: ret = _attribut2Points; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.LANCERS_FRANCS: ret = _attributLancerFrancs; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.DRIBBLE: ret = _attributDribble; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.PASSE: ret = _attributPasse; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.PENETRATION: ret = _attributPenetration; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.TIR_INTERIEUR: ret = _attributTirInterieur; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.CONTRE: ret = _attributContre; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.SANG_FROID: ret = _attributSangFroid; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.COLLECTIF: ret = _attributCollectif; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.VITESSE: ret = _attributVitesse; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.ENDURANCE: ret = _attributEndurance; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.DETENTE: ret = _attributDetente; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.PUISSANCE: ret = _attributPuissance; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.ACCELERATION: ret = _attributAcceleration; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.EXPLOSIVITE: ret = _attributExplosivite; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.INFLUENCE: ret = _attributInfluence; break;
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.CREATION_SHOOT: ret = _attributCreationShoot; break;
                // PRISE_DECISION has no case here, so its stored rank is never returned and it
                // never appears in any rank list.
                case (byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.Attribut.REGULARITE: ret = _attributRegularite; break;
                // Numbers with no case, including ones past the last attribute, leave ret at 0.
                default: break;
 
            }

            // For example, if placement was loaded with the principal rank, passing the PLACEMENT
            // constant returns that principal rank value.
            return ret;
        }

        /// <summary>
        /// The suffix is appended to the localisation key to pick a variant; an empty key returns
        /// an empty string without a resource lookup.
        /// </summary>
        public string NomProfil(string femme)
        {
            // With an empty suffix the key itself is looked up unchanged.
            if (_cleLoca.Length > 0)
                return Localisation.GetStringFromResources(_cleLoca + femme);
            else
                return "";
            
        }

        /// <summary>
        /// Scans attribute numbers 0 up to the size of ListeDesAttributs and keeps those whose rank
        /// equals the given one; this relies on the attribute constants matching those positions.
        /// </summary>
        private List<byte> RechercherTousLesAttributsSelonType(byte type_attribut)
        {
            // Attribute numbers are added in increasing order of i, so the list is ascending and
            // holds each number at most once.
            List<byte> tlist = new List<byte>();

            // The loop bound comes from ListeDesAttributs, not from the switch, so any number in
            // that range without a case reads as rank 0.
            for (int i=0; i<Joueurs_CONSTANTES.ListeDesAttributs.Count; i++)
            {
                // Asking for rank 0 would also collect every attribute that has no case, because
                // those read as 0 too.
                if (RechercherAttribut((byte)i) == type_attribut)
                    tlist.Add((byte)i);
            }


            return tlist;
        }

        public List<byte> RechercherTousLesAttributsPrincipaux()
        {
            // Passes the principal rank constant, so the list holds every attribute whose stored
            // rank equals it.
            return RechercherTousLesAttributsSelonType((byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.AttributPrincipal);
        }

        public List<byte> RechercherTousLesAttributsSecondaires()
        {
            // Same scan with the secondary rank constant; an attribute never appears in both this
            // list and the principal one, since its rank holds a single value.
            return RechercherTousLesAttributsSelonType((byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.AttributSecondaire);
        }

        public List<byte> RechercherTousLesAttributsTertiaires()
        {
            // Same scan with the tertiary rank constant; EstCeQueLeJoueurEstDeCeProfil does not
            // use this list.
            return RechercherTousLesAttributsSelonType((byte)LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.AttributTertiaire);
        }

        /// <summary>
        /// The list must be sorted best attribute first, since only each attribute's position is
        /// used.
        /// </summary>
        public bool EstCeQueLeJoueurEstDeCeProfil(List<AttributePlayer> _attributs, int precision)
        {
            // Secondary attributes get one more position of slack than principals.
            bool ret = true;

            // Secondary attributes are checked only when every principal passed, and tertiary
            // attributes are never checked.
            List<byte> lprincipaux = RechercherTousLesAttributsPrincipaux();

            // Each principal attribute must sit at an index no greater than the principal count
            // plus 1 plus precision. For example, with 2 principals and precision 0, both must be
            // found at index 3 or lower. FindIndex returns -1 when the attribute is absent from
            // the player's list, and -1 never exceeds the bound, so an absent attribute passes.
            // The loop stops at the first failure.
            for (int i=0; i<lprincipaux.Count && ret; i++)
            {
                // With no principal attributes the loop never runs, so that step passes.
                if (_attributs.FindIndex(u => u.Item1 == lprincipaux[i]) > lprincipaux.Count + 1 + precision)
                    ret = false;
            }

            if (ret)
            {
                List<byte> lsecondaires = RechercherTousLesAttributsSecondaires();

                // With 3 secondaries and precision 0, each must be found at index 5 or lower (3 +
                // 2 + 0). An attribute absent from the player's list passes here as well.
                for (int i=0; i<lsecondaires.Count && ret; i++)
                {
                    if (_attributs.FindIndex(u => u.Item1 == lsecondaires[i]) > lsecondaires.Count + 2 + precision)
                        ret = false;
                }
            }

            // True when both checks passed, or when the profile has no principal or secondary
            // attributes at all.
            return ret;
        }

        #region proprietes
        /// <summary>
        /// Read-only. It is 0 for profiles built from a key and type, and the row's id for profiles
        /// loaded from the reader.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Read-only copy of the type given to the constructor or read from the row.
        /// </summary>
        public byte TypeProfil
        {
            get { return _typeProfil; }
        }
        #endregion
    }
}

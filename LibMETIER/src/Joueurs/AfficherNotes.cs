/*
 * Holds, for one player and team, 26 on/off flags (shown to callers through Visibilite* getters)
 * split into four groups: 8 attack, 6 defense, 6 mental and 6 physical. The constructors fill the
 * flags from a Joueur (all on), from the current row of a SQLite reader, or all on/all off from a
 * bool. UpdateAttributs writes the flags from four arrays, and the
 * getAttaque/getDefense/getMental/getPhysique methods read them back in the same index order, so
 * both sides must keep one layout. Count helpers, per-reputation quota tables, a lookup by
 * EnumAttribut id and an 18-flag threshold all work on these same fields.
 */
using LibTRANSVERSE;
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using Helper = LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Marked serializable, so every field, including the ids and all 26 flags, is part of the
    /// serialized state; adding a field here changes what gets serialized.
    /// </summary>
    [System.Serializable]
    public class AfficherNotes
    {
        /// <summary>
        /// Player id, taken from the Joueur's EtatCivil, from the reader's "idj" column, or through
        /// the IdJoueur setter; it stays 0 when built from the bool constructor.
        /// </summary>
        private Int32 _idj;
        /// <summary>
        /// Team id; the reader constructor takes it from its idt argument rather than from the row,
        /// so the row does not have to carry a team column.
        /// </summary>
        private int _idt;
        /// <summary>
        /// Flags start false by C# default and become true only through ChargerAttributs, the
        /// reader constructor or UpdateAttributs.
        /// </summary>
        private bool attribut_3_points;
        /// <summary>
        /// The field name matches the "attribut_2_ponts" column read by the reader constructor; a
        /// rename of the field is harmless, but the column string must keep this spelling.
        /// </summary>
        private bool attribut_2_ponts;
        private bool attribut_lancer_franc;

        private bool attribut_defense_int;
        private bool attribut_defense_ext;
        private bool attribut_interception;
        private bool attribut_rebond_def;
        private bool attribut_rebond_off;

        private bool attribut_dribble;
        private bool attribut_passe;
        private bool attribut_penetration;

        private bool attribut_contre;
        private bool attribut_tir_interieur;

        private bool attribut_collectif;
        private bool attribut_sang_froid;
        private bool attribut_placement;
        private bool attribut_influence;

        private bool attribut_vitesse;
        private bool attribut_endurance;
        private bool attribut_detente;
        private bool attribut_puissance;

        /// <summary>
        /// These five are declared together yet belong to different groups in the get* arrays:
        /// creation_shoot to attack, experience and cache_regularite to mental, acc and explosivite
        /// to physical.
        /// </summary>
        private bool attribut_experience, attribut_creation_shoot, attribut_cache_regularite, attribut_explosivite, attribut_acc;

        /// <summary>
        /// Copies both ids from the player's EtatCivil and turns every flag on; nothing is read
        /// from the database, so an object built this way reports all 26 attributes as visible.
        /// </summary>
        public AfficherNotes(Joueur mj)
        {
            this._idt = mj.EtatCivil.IdEquipe;
            this._idj = mj.EtatCivil.IdJoueur;
            this.ChargerAttributs();
        }

        /// <summary>
        /// Maps the current reader row onto the fields, so the caller must already have advanced
        /// the reader onto a row. Every flag column must exist and convert with Convert.ToBoolean;
        /// a NULL or missing column makes the read throw.
        /// </summary>
        public AfficherNotes(SQLiteDataReader r, int idt)
        {
            try
            {
                this._idj = Convert.ToInt32(r["idj"]);
                // The team id is never read from the row; callers that load several rows for one
                // team pass the same idt for each.
                this._idt = idt;
                this.attribut_3_points = Convert.ToBoolean(r["attribut_3_points"]);
                this.attribut_2_ponts = Convert.ToBoolean(r["attribut_2_ponts"]);
                this.attribut_lancer_franc = Convert.ToBoolean(r["attribut_lancer_franc"]);
                this.attribut_defense_int = Convert.ToBoolean(r["attribut_defense_int"]);
                this.attribut_defense_ext = Convert.ToBoolean(r["attribut_defense_ext"]);
                this.attribut_interception = Convert.ToBoolean(r["attribut_interception"]);
                this.attribut_rebond_def = Convert.ToBoolean(r["attribut_rebond_def"]);
                this.attribut_rebond_off = Convert.ToBoolean(r["attribut_rebond_off"]);
                this.attribut_dribble = Convert.ToBoolean(r["attribut_dribble"]);
                this.attribut_passe = Convert.ToBoolean(r["attribut_passe"]);
                this.attribut_penetration = Convert.ToBoolean(r["attribut_penetration"]);
                this.attribut_contre = Convert.ToBoolean(r["attribut_contre"]);
                this.attribut_tir_interieur = Convert.ToBoolean(r["attribut_tir_interieur"]);
                this.attribut_collectif = Convert.ToBoolean(r["attribut_collectif"]);
                this.attribut_sang_froid = Convert.ToBoolean(r["attribut_sang_froid"]);
                this.attribut_placement = Convert.ToBoolean(r["attribut_placement"]);
                this.attribut_influence = Convert.ToBoolean(r["attribut_influence"]);
                this.attribut_vitesse = Convert.ToBoolean(r["attribut_vitesse"]);
                this.attribut_endurance = Convert.ToBoolean(r["attribut_endurance"]);
                this.attribut_detente = Convert.ToBoolean(r["attribut_detente"]);
                this.attribut_puissance = Convert.ToBoolean(r["attribut_puissance"]);
                this.attribut_experience = Convert.ToBoolean(r["attribut_experience"]);
                this.attribut_creation_shoot = Convert.ToBoolean(r["attribut_creation_shoot"]);
                this.attribut_cache_regularite = Convert.ToBoolean(r["attribut_cache_regularite"]);
                this.attribut_explosivite = Convert.ToBoolean(r["attribut_explosivite"]);
                this.attribut_acc = Convert.ToBoolean(r["attribut_acc"]);
            }
            catch (Exception ex)
            {
                // The exception is logged with the type and current method name and then
                // swallowed, so the constructor still returns; fields assigned before the failing
                // column keep their values and all later ones stay false (idj stays 0 if the first
                // read failed).
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// With true every flag is turned on; with false the object keeps every flag false. In both
        /// cases the ids stay 0 until set through IdJoueur and IdEquipe.
        /// </summary>
        public AfficherNotes(bool value)
        {
            if (value)
            {
                this.ChargerAttributs();
            }
        }

        /// <summary>
        /// Turns all 26 flags on; any new flag field has to be added here too or it stays false in
        /// the Joueur and bool(true) constructors.
        /// </summary>
        private void ChargerAttributs()
        {
            this.attribut_3_points = true;
            this.attribut_2_ponts = true;
            this.attribut_lancer_franc = true;
            this.attribut_defense_int = true;
            this.attribut_defense_ext = true;
            this.attribut_interception = true;
            this.attribut_rebond_def = true;
            this.attribut_rebond_off = true;
            this.attribut_dribble = true;
            this.attribut_passe = true;
            this.attribut_penetration = true;
            this.attribut_contre = true;
            this.attribut_tir_interieur = true;
            this.attribut_collectif = true;
            this.attribut_sang_froid = true;
            this.attribut_placement = true;
            this.attribut_influence = true;
            this.attribut_vitesse = true;
            this.attribut_endurance = true;
            this.attribut_detente = true;
            this.attribut_puissance = true;
            this.attribut_experience = true;
            this.attribut_creation_shoot = true;
            this.attribut_cache_regularite = true;
            this.attribut_explosivite = true;
            this.attribut_acc = true;
        }

        Byte getByteFromBool(bool val)
        {
            byte result = 0;

            try
            {
                result = Convert.ToByte(val);
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Overwrites every flag from four arrays whose index layout is the same as getAttaque,
        /// getDefense, getMental and getPhysique, so a round trip get then Update leaves the object
        /// unchanged. The arrays need at least 8, 6, 6 and 6 elements; shorter arrays throw
        /// IndexOutOfRangeException and a null array throws, after the earlier groups have already
        /// been written. Extra trailing elements are ignored.
        /// </summary>
        public void UpdateAttributs(bool[] attaque, bool[] defense, bool[] physique, bool[] mental)
        {
            this.attribut_3_points = attaque[0];
            this.attribut_2_ponts = attaque[1];
            this.attribut_lancer_franc = attaque[2];
            this.attribut_dribble = attaque[3];
            this.attribut_passe = attaque[4];
            this.attribut_penetration = attaque[5];
            this.attribut_tir_interieur = attaque[6];
            this.attribut_creation_shoot = attaque[7];
            
            // In the defense layout index 3 is offensive rebound and index 4 defensive rebound,
            // the reverse of the field declaration order; getDefense uses the same 3/4 order.
            this.attribut_defense_int = defense[0];
            this.attribut_defense_ext = defense[1];
            this.attribut_interception = defense[2];
            this.attribut_rebond_off = defense[3];
            this.attribut_rebond_def = defense[4];
            this.attribut_contre = defense[5];

            this.attribut_collectif=mental[0];
            this.attribut_sang_froid = mental[1];
            this.attribut_placement= mental[2];
            this.attribut_influence = mental[3];
            this.attribut_cache_regularite = mental[4];
            this.attribut_experience = mental[5];

            // Physical index 4 is acceleration and index 5 explosiveness, matching getPhysique.
            this.attribut_vitesse = physique[0];
            this.attribut_endurance = physique[1];
            this.attribut_detente = physique[2];
            this.attribut_puissance = physique[3];
            this.attribut_acc = physique[4];
            this.attribut_explosivite = physique[5];
        }

        /// <summary>
        /// Builds a fresh 8-element array on each call, so writing into the returned array does not
        /// change the object; the order here is the attack index layout used by UpdateAttributs.
        /// </summary>
        public bool[] getAttaque()
        {
            return new bool[]{this.attribut_3_points,
                this.attribut_2_ponts,
                this.attribut_lancer_franc,
                this.attribut_dribble,
                this.attribut_passe,
                this.attribut_penetration,
                this.attribut_tir_interieur,
                this.attribut_creation_shoot};
        }

        /// <summary>
        /// Fresh 6-element defense array; index 3 is offensive rebound and index 4 defensive
        /// rebound.
        /// </summary>
        public bool[] getDefense()
        {
            return new bool[]{this.attribut_defense_int,
                this.attribut_defense_ext,
                this.attribut_interception,
                this.attribut_rebond_off,
                this.attribut_rebond_def,
                this.attribut_contre};
        }

        /// <summary>
        /// Fresh 6-element mental array, including the regularity and experience flags.
        /// </summary>
        public bool[] getMental()
        {
            return new bool[]{this.attribut_collectif,
                this.attribut_sang_froid,
                this.attribut_placement,
                this.attribut_influence,
                this.attribut_cache_regularite,
                this.attribut_experience};
        }

        /// <summary>
        /// Fresh 6-element physical array, with acceleration at index 4 and explosiveness at index
        /// 5.
        /// </summary>
        public bool[] getPhysique()
        {
            return new bool[]{this.attribut_vitesse,
                this.attribut_endurance,
                this.attribut_detente,
                this.attribut_puissance,
                this.attribut_acc,
                this.attribut_explosivite};
        }

        /// <summary>
        /// Counts the true entries of the attack array, giving 0 to 8; for example flags true,
        /// false, true, false, false, false, false, true give 3.
        /// </summary>
        public int getCountAttaque()
        {
            int result = 0;
            bool[] att = getAttaque();

            for (int i = 0; i < att.Length; i++)
            {
                result = (att[i]) ? result + 1 : result;
            }

            return result;
        }

        /// <summary>
        /// Same counting over the defense array, giving 0 to 6.
        /// </summary>
        public int getCountDefense()
        {
            int result = 0;
            bool[] att = getDefense();

            for (int i = 0; i < att.Length; i++)
            {
                result = (att[i]) ? result + 1 : result;
            }

            return result;
        }

        /// <summary>
        /// Same counting over the mental array, giving 0 to 6.
        /// </summary>
        public int getCountMental()
        {
            int result = 0;
            bool[] att = getMental();

            for (int i = 0; i < att.Length; i++)
            {
                result = (att[i]) ? result + 1 : result;
            }

            return result;
        }

        /// <summary>
        /// Same counting over the physical array, giving 0 to 6.
        /// </summary>
        public int getCountPhysique()
        {
            int result = 0;
            bool[] att = getPhysique();

            for (int i = 0; i < att.Length; i++)
            {
                result = (att[i]) ? result + 1 : result;
            }

            return result;
        }

        /// <summary>
        /// Counts true entries of any caller array, so getCount(getAttaque()) equals
        /// getCountAttaque(); a null array throws and an empty one gives 0.
        /// </summary>
        public int getCount(bool[] tableau)
        {
            int result = 0;

            for(int i=0;i<tableau.Length;i++)
            {
                result = (tableau[i]) ? result + 1 : result;
            }
            return result;
        }

        /// <summary>
        /// Maps a reputation to how many attack attributes to show: -1 gives 8, the whole group,
        /// and 1 to 10 give 2, 2, 3, 3, 4, 4, 4, 5, 5, 6. Any other value, such as 0 or 11, falls
        /// through the switch and returns 1.
        /// </summary>
        public int getNbAfficheAttaqueFromReput(int reputation)
        {
            int result = 1;

            switch (reputation)
            {
                case -1:
                    result = 8;
                    break;
                case 10:
                    result = 6;
                    break;
                case 9:
                    result = 5;
                    break;
                case 8:
                    result = 5;
                    break;
                case 7:
                    result = 4;
                    break;
                case 6:
                    result = 4;
                    break;
                case 5:
                    result = 4;
                    break;
                case 4:
                    result = 3;
                    break;
                case 3:
                    result = 3;
                    break;
                case 2:
                    result = 2;
                    break;
                case 1:
                    result = 2;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Defense quota: -1 gives 6, the whole group, and 1 to 10 give 1, 2, 3, 3, 3, 4, 4, 4, 5,
        /// 5; other values return 1.
        /// </summary>
        public int getNbAfficheDefenseFromReput(int reputation)
        {
            int result = 1;

            switch (reputation)
            {
                case -1:
                    result = 6;
                    break;
                case 10:
                    result = 5;
                    break;
                case 9:
                    result = 5;
                    break;
                case 8:
                    result = 4;
                    break;
                case 7:
                    result = 4;
                    break;
                case 6:
                    result = 4;
                    break;
                case 5:
                    result = 3;
                    break;
                case 4:
                    result = 3;
                    break;
                case 3:
                    result = 3;
                    break;
                case 2:
                    result = 2;
                    break;
                case 1:
                    result = 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Mental quota: -1 gives 6, the whole group, and 1 to 10 give 1, 1, 1, 1, 2, 2, 3, 3, 4,
        /// 4; other values return 1.
        /// </summary>
        public int getNbAfficheMentalFromReput(int reputation)
        {
            int result = 1;

            switch (reputation)
            {
                case -1:
                    result = 6;
                    break;
                case 10:
                    result = 4;
                    break;
                case 9:
                    result = 4;
                    break;
                case 8:
                    result = 3;
                    break;
                case 7:
                    result = 3;
                    break;
                case 6:
                    result = 2;
                    break;
                case 5:
                    result = 2;
                    break;
                case 4:
                    result = 1;
                    break;
                case 3:
                    result = 1;
                    break;
                case 2:
                    result = 1;
                    break;
                case 1:
                    result = 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Physical quota: -1 gives 6, the whole group, and 1 to 10 give 1, 1, 1, 2, 2, 3, 3, 4, 4,
        /// 4. Reputation 5 across the four tables gives 4 + 3 + 2 + 2 = 11 attributes.
        /// </summary>
        public int getNbAffichePhysiqueFromReput(int reputation)
        {
            int result = 1;

            switch (reputation)
            {
                case -1:
                    result = 6;
                    break;
                case 10:
                    result = 4;
                    break;
                case 9:
                    result = 4;
                    break;
                case 8:
                    result = 4;
                    break;
                case 7:
                    result = 3;
                    break;
                case 6:
                    result = 3;
                    break;
                case 5:
                    result = 2;
                    break;
                case 4:
                    result = 2;
                    break;
                case 3:
                    result = 1;
                    break;
                case 2:
                    result = 1;
                    break;
                case 1:
                    result = 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the flag for one EnumAttribut id, so callers can test a single attribute without
        /// knowing the array layouts. An id with no case here returns true, so it is treated as
        /// visible. The section comments inside the switch do not decide grouping; for counts the
        /// get* arrays are the ones that count (for example tir_interieur is counted in attack).
        /// </summary>
        public bool GetVisibiliteAttribut(int attribut)
        {
            bool result = true;

            switch (attribut)
            {
                //ATTAQUE
                case (int)EnumAttribut.ATTAQUE_3_PTS:
                    result = this.attribut_3_points;
                    break;
                case (int)EnumAttribut.ATTAQUE_2_PTS:
                    result = this.attribut_2_ponts;
                    break;
                case (int)EnumAttribut.ATTAQUE_LANCER_FRANC:
                    result = this.attribut_lancer_franc;
                    break;
                //DEFENSE
                case (int)EnumAttribut.DEFENSE_INT:
                    result = this.attribut_defense_int;
                    break;
                case (int)EnumAttribut.DEFENSE_EXT:
                    result = this.attribut_defense_ext;
                    break;
                case (int)EnumAttribut.INTERCEPTION:
                    result = this.attribut_interception;
                    break;
                case (int)EnumAttribut.REBOND_DEF:
                    result = this.attribut_rebond_def;
                    break;
                case (int)EnumAttribut.REBOND_OFF:
                    result = this.attribut_rebond_off;
                    break;
                //Extensions Attaques
                case (int)EnumAttribut.DRIBBLE:
                    result = this.attribut_dribble;
                    break;
                case (int)EnumAttribut.PASSE:
                    result = this.attribut_passe;
                    break;
                case (int)EnumAttribut.PENETRATION:
                    result = this.attribut_penetration;
                    break;
                //Extensions de défense
                case (int)EnumAttribut.CONTRE:
                    result = this.attribut_contre;
                    break;
                // The TIR_PEINTURE id reads the tir_interieur flag, the one also exposed as
                // VisibiliteTirInterieur.
                case (int)EnumAttribut.TIR_PEINTURE:
                    result = this.attribut_tir_interieur;
                    break;

                //Mentallité
                case (int)EnumAttribut.COLLECTIF:
                    result = this.attribut_collectif;
                    break;
                case (int)EnumAttribut.SANG_FROID:
                    result = this.attribut_sang_froid;
                    break;
                case (int)EnumAttribut.PLACEMENT:
                    result = this.attribut_placement;
                    break;
                case (int)EnumAttribut.INFLUENCE:
                    result = this.attribut_influence;
                    break;

                //Physique
                case (int)EnumAttribut.VITESSE:
                    result = this.attribut_vitesse;
                    break;
                case (int)EnumAttribut.ENDURANCE:
                    result = this.attribut_endurance;
                    break;
                case (int)EnumAttribut.DETENTE:
                    result = this.attribut_detente;
                    break;
                case (int)EnumAttribut.PUISSANCE:
                    result = this.attribut_puissance;
                    break;
                // The CORE_EXPERIENCE id reads the experience flag, which is counted with the
                // mental group.
                case (int)EnumAttribut.CORE_EXPERIENCE:
                    result = this.attribut_experience;
                    break;
                //CUSTOM ATTRIBUTES
                case (int)EnumAttribut.CREATION_SHOOT:
                    result = this.attribut_creation_shoot;
                    break;
                case (int)EnumAttribut.EXPLOSIVITE:
                    result = this.attribut_explosivite;
                    break;
                case (int)EnumAttribut.ACCELERATION:
                    result = this.attribut_acc;
                    break;
                // The REGULARITE id reads the cache_regularite flag, exposed as
                // VisibiliteRegularite.
                case (int)EnumAttribut.REGULARITE:
                    result = this.attribut_cache_regularite;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True once at least 18 of the 26 flags are on. If the flags on match the quotas for
        /// reputation 9, that is 5 + 5 + 4 + 4 = 18 and the result is true; for reputation 8 it is
        /// 5 + 4 + 3 + 4 = 16 and the result is false; all on (26) is always true.
        /// </summary>
        public bool GetValeurVisible()
        {
            return (this.getCountAttaque() + this.getCountDefense() + this.getCountMental() + this.getCountPhysique()) >= 18;
        }
        #region Accesseurs
        /// <summary>
        /// Read-write, so an id taken from a Joueur or a row can later be replaced; nothing else is
        /// checked on set.
        /// </summary>
        public Int32 IdJoueur
        {
            get
            {
                return this._idj;
            }
            set
            {
                this._idj = value;
            }
        }

        /// <summary>
        /// Read-write as well, which lets a caller fix the team id after the bool constructor,
        /// where it stays 0.
        /// </summary>
        public Int32 IdEquipe
        {
            get
            {
                return this._idt;
            }
            set
            {
                this._idt = value;
            }
        }

        /// <summary>
        /// The Visibilite* properties are read-only views of single flags; flags change only
        /// through the constructors and UpdateAttributs.
        /// </summary>
        public bool Visibilite3Points
        {
            get
            {
                return this.attribut_3_points;
            }
        }

        public bool Visibilite2Points
        {
            get
            {
                return this.attribut_2_ponts;
            }
        }

        /// <summary>
        /// Returns the free-throw flag, attack index 2.
        /// </summary>
        public bool VisibiliteLancerFrances
        {
            get
            {
                return this.attribut_lancer_franc;
            }
        }

        public bool VisibiliteDefenseInt
        {
            get
            {
                return this.attribut_defense_int;
            }
        }

        public bool VisibiliteDefenseExt
        {
            get
            {
                return this.attribut_defense_ext;
            }
        }

        public bool VisibiliteInterception
        {
            get
            {
                return this.attribut_interception;
            }
        }

        public bool VisibiliteRebondDef
        {
            get
            {
                return this.attribut_rebond_def;
            }
        }

        public bool VisibiliteRebondOff
        {
            get
            {
                return this.attribut_rebond_off;
            }
        }

        public bool VisibiliteDribble
        {
            get
            {
                return this.attribut_dribble;
            }
        }

        public bool VisibilitePasse
        {
            get
            {
                return this.attribut_passe;
            }
        }

        public bool VisibilitePenetration
        {
            get
            {
                return this.attribut_penetration;
            }
        }

        public bool VisibiliteContre
        {
            get
            {
                return this.attribut_contre;
            }
        }
        /// <summary>
        /// Returns the tir_interieur flag, which is attack index 6 in the arrays and the
        /// TIR_PEINTURE id in GetVisibiliteAttribut.
        /// </summary>
        public bool VisibiliteTirInterieur
        {
            get
            {
                return this.attribut_tir_interieur;
            }
        }

        public bool VisibiliteCollectif
        {
            get
            {
                return this.attribut_collectif;
            }
        }

        public bool VisibiliteSangFroid
        {
            get
            {
                return this.attribut_sang_froid;
            }
        }

        public bool VisibilitePlacement
        {
            get
            {
                return this.attribut_placement;
            }
        }

        public bool VisibiliteInfluence
        {
            get
            {
                return this.attribut_influence;
            }
        }

        public bool VisibiliteVitesse
        {
            get
            {
                return this.attribut_vitesse;
            }
        }

        public bool VisibiliteEndurance
        {
            get
            {
                return this.attribut_endurance;
            }
        }

        public bool VisibiliteDetente
        {
            get
            {
                return this.attribut_detente;
            }
        }

        public bool VisibilitePuissance
        {
            get
            {
                return this.attribut_puissance;
            }
        }

        /// <summary>
        /// Returns the experience flag, mental index 5.
        /// </summary>
        public bool VisibiliteExperience
        {
            get
            {
                return this.attribut_experience;
            }
        }

        public bool VisibiliteCreationShoot
        {
            get
            {
                return this.attribut_creation_shoot;
            }
        }

        /// <summary>
        /// Returns the cache_regularite flag, mental index 4.
        /// </summary>
        public bool VisibiliteRegularite
        {
            get
            {
                return this.attribut_cache_regularite;
            }
        }

        public bool VisibiliteExplosivite
        {
            get
            {
                return this.attribut_explosivite;
            }
        }

        /// <summary>
        /// Returns the acc flag, physical index 4 and the ACCELERATION id in GetVisibiliteAttribut.
        /// </summary>
        public bool VisibiliteAcceleration
        {
            get
            {
                return this.attribut_acc;
            }
        }
        #endregion
    }
}

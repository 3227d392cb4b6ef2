/*
 * Keeps one player's ratings as doubles and gives several ways to reach them: it loads them from
 * an SQLite row, edits one by numeric index through UpdateAttribut, and reads them back by index
 * or as indexed lists. It also averages them in four groups, floors each to an int for match use,
 * and picks the strongest indexes from the potential rating. The index table (0–25 and 27–29, with
 * 26 unused) is repeated in UpdateAttribut, GetAttribut and both list builders, and
 * DeterminerAttributsFortsJoueur depends on it through GetAttribut. AttributePlayer carries one
 * index and value pair from those lists. The only shared state besides the rating fields is the
 * IsModified flag, which only UpdateAttribut sets inside the class.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Holds one player's ratings as doubles so fractional progress can build up; the *Match
    /// properties floor them to whole values for display and match use.
    /// </summary>
    public class JoueurAttributs
    {
        /// <summary>
        /// Filled only from the joueur_id column or the IdJoueur setter; the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        private int _joueur_id;
        /// <summary>
        /// Starts false in both constructors, and within this class only UpdateAttribut turns it
        /// on; nothing here turns it back off.
        /// </summary>
        bool _isModified = false;

        #region Fields

        /// <summary>
        /// The fields are protected, so a derived class can write them directly, with no 1–20 clamp
        /// and no change to IsModified.
        /// </summary>
        protected double attribut_3_points;
        protected double attribut_2_points;
        protected double attribut_lancer_franc;
        protected double attribut_defense_int;
        protected double attribut_defense_ext;
        protected double attribut_interception;
        protected double attribut_rebond_def;
        protected double attribut_rebond_off;
        protected double attribut_dribble;
        protected double attribut_passe;
        protected double attribut_penetration;
        protected double attribut_contre;
        protected double attribut_tir_interieur;
        protected double attribut_collectif;
        protected double attribut_sang_froid;
        protected double attribut_placement;
        protected double attribut_influence;
        protected double attribut_vitesse;
        protected double attribut_endurance;
        protected double attribut_detente;
        protected double attribut_puissance;
        /// <summary>
        /// The three cache_ fields are the ones exposed at indexes 27–29 and left out of the
        /// training list; potentiel and motivation each have two properties over the same field.
        /// </summary>
        protected double cache_potentiel;
        protected double cache_frequence_blessure;
        protected double cache_motivation;
        protected double attribut_experience;
        protected double attribut_creation_shoot;
        /// <summary>
        /// Stored under a cache_ name but exposed as Attribut_regularite and at index 15, and it
        /// counts in the mental average.
        /// </summary>
        protected double attribut_cache_regularite;
        protected double attribut_explosivite;
        protected double attribut_acc;

        #endregion

        public int IdJoueur
        {
            get { return _joueur_id;}
            set { _joueur_id = value;}
        }

        /// <summary>
        /// The Attribut_* setters do not touch this flag, so a change made through a property is
        /// not flagged, while any UpdateAttribut call is.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set { _isModified = value; }
        }


        #region Constructors

        /// <summary>
        /// Reads one row from the current position of the reader. Any missing column or
        /// unconvertible value is logged and swallowed, so the object can come out partly filled,
        /// with the remaining fields left at 0 and IdJoueur left at 0.
        /// </summary>
        public JoueurAttributs(SQLiteDataReader r )
        {
            // One try covers every column, so the first failure skips every assignment after it,
            // not just the failing one.
            try
            {
                Attribut_3_points = Convert.ToDouble(r["attribut_3_points"]);
                Attribut_2_points = Convert.ToDouble(r["attribut_2_points"]);
                Attribut_lancer_franc = Convert.ToDouble(r["attribut_lancer_franc"]);
                Attribut_defense_int = Convert.ToDouble(r["attribut_defense_int"]);
                Attribut_defense_ext = Convert.ToDouble(r["attribut_defense_ext"]);
                Attribut_interception = Convert.ToDouble(r["attribut_interception"]);
                Attribut_rebond_def = Convert.ToDouble(r["attribut_rebond_def"]);
                Attribut_rebond_off = Convert.ToDouble(r["attribut_rebond_off"]);
                Attribut_dribble = Convert.ToDouble(r["attribut_dribble"]);
                Attribut_passe = Convert.ToDouble(r["attribut_passe"]);
                Attribut_penetration = Convert.ToDouble(r["attribut_penetration"]);
                Attribut_contre = Convert.ToDouble(r["attribut_contre"]);
                Attribut_tir_interieur = Convert.ToDouble(r["attribut_tir_interieur"]);
                Attribut_collectif = Convert.ToDouble(r["attribut_collectif"]);
                Attribut_sang_froid = Convert.ToDouble(r["attribut_sang_froid"]);
                Attribut_placement = Convert.ToDouble(r["attribut_placement"]);
                Attribut_influence = Convert.ToDouble(r["attribut_influence"]);
                Attribut_vitesse = Convert.ToDouble(r["attribut_vitesse"]);
                Attribut_endurance = Convert.ToDouble(r["attribut_endurance"]);
                Attribut_detente = Convert.ToDouble(r["attribut_detente"]);
                Attribut_puissance = Convert.ToDouble(r["attribut_puissance"]);
                // The three hidden ratings come from columns prefixed cache_ and land in the
                // Attribut_potentiel, Attribut_frequence_blessure and Attribut_motivation
                // properties.
                Attribut_potentiel = Convert.ToDouble(r["cache_potentiel"]);
                Attribut_frequence_blessure = Convert.ToDouble(r["cache_frequence_blessure"]);
                Attribut_motivation = Convert.ToDouble(r["cache_motivation"]); 
                Attribut_experience = Convert.ToDouble(r["attribut_experience"]);
                Attribut_creation_shoot = Convert.ToDouble(r["attribut_creation_shoot"]);
                // The column is named attribut_regularite, while the field it fills is
                // attribut_cache_regularite.
                Attribut_regularite = Convert.ToDouble(r["attribut_regularite"]);
                Attribut_explosivite = Convert.ToDouble(r["attribut_explosivite"]);
                Attribut_acc = Convert.ToDouble(r["attribut_acc"]);

                // The id is read last, so if any rating column fails first, IdJoueur stays 0 even
                // though the row had one.
                IdJoueur = Convert.ToInt32(r["joueur_id"]);
            }
            catch (Exception e)
            {
                // After reporting, the constructor returns normally, so callers get an object with
                // no failure signal except a possible IdJoueur of 0.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Every rating starts at 0 here, below the 1–20 range that UpdateAttribut enforces. The
        /// averages and strongest-skill pick therefore treat a fresh object as all zeros until
        /// ratings are set.
        /// </summary>
        public JoueurAttributs()
        {
            // Fields of a new object are already 0; these assignments only make the starting state
            // explicit, and IsModified is left false.
            IdJoueur = 0;
            attribut_3_points = 0;
            attribut_2_points = 0;
            attribut_lancer_franc = 0;
            attribut_defense_int = 0;
            attribut_defense_ext = 0;
            attribut_interception = 0;
            attribut_rebond_def = 0;
            attribut_rebond_off = 0;
            attribut_dribble = 0;
            attribut_passe = 0;
            attribut_penetration = 0;
            attribut_contre = 0;
            attribut_tir_interieur = 0;
            attribut_collectif = 0;
            attribut_sang_froid = 0;
            attribut_placement = 0;
            attribut_influence = 0;
            attribut_vitesse = 0;
            attribut_endurance = 0;
            attribut_detente = 0;
            attribut_puissance = 0;
            cache_potentiel = 0;
            cache_frequence_blessure = 0;
            cache_motivation = 0;
            attribut_experience = 0;
            attribut_creation_shoot = 0;
            attribut_cache_regularite = 0;
            attribut_explosivite = 0;
            attribut_acc = 0;
        }

        #endregion

        /// <summary>
        /// Same backing field as Attribut_potentiel; writing through either one changes both.
        /// </summary>
        public double PotentielDouble
        {
            get { return cache_potentiel; }
            set { cache_potentiel = value; }
        }

        /// <summary>
        /// Same backing field as Attribut_motivation.
        /// </summary>
        public double MotivationDouble
        {
            get { return cache_motivation; }
            set { cache_motivation = value; }
        }

        #region Properties

        /// <summary>
        /// Every setter in this region writes its field as given, with no clamping and no
        /// IsModified change, unlike UpdateAttribut.
        /// </summary>
        public double Attribut_3_points
        {
            get { return attribut_3_points; }
            set { attribut_3_points = value; }
        }

        public double Attribut_2_points
        {
            get { return attribut_2_points; }
            set { attribut_2_points = value; }
        }

        public double Attribut_penetration
        {
            get { return attribut_penetration; }
            set { attribut_penetration = value; }
        }

        public double Attribut_tir_interieur
        {
            get { return attribut_tir_interieur; }
            set { attribut_tir_interieur = value; }
        }

        public double Attribut_lancer_franc
        {
            get { return attribut_lancer_franc; }
            set { attribut_lancer_franc = value; }
        }

        public double Attribut_defense_int
        {
            get { return attribut_defense_int; }
            set { attribut_defense_int = value; }
        }

        public double Attribut_defense_ext
        {
            get { return attribut_defense_ext; }
            set { attribut_defense_ext = value; }
        }

        public double Attribut_interception
        {
            get { return attribut_interception; }
            set { attribut_interception = value; }
        }

        public double Attribut_rebond_def
        {
            get { return attribut_rebond_def; }
            set { attribut_rebond_def = value; }
        }

        public double Attribut_rebond_off
        {
            get { return attribut_rebond_off; }
            set { attribut_rebond_off = value; }
        }

        public double Attribut_dribble
        {
            get { return attribut_dribble; }
            set { attribut_dribble = value; }
        }

        public double Attribut_passe
        {
            get { return attribut_passe; }
            set { attribut_passe = value; }
        }

        public double Attribut_contre
        {
            get { return attribut_contre; }
            set { attribut_contre = value; }
        }

        public double Attribut_collectif
        {
            get { return attribut_collectif; }
            set { attribut_collectif = value; }
        }

        public double Attribut_sang_froid
        {
            get { return attribut_sang_froid; }
            set { attribut_sang_froid = value; }
        }

        public double Attribut_placement
        {
            get { return attribut_placement; }
            set { attribut_placement = value; }
        }

        public double Attribut_influence
        {
            get { return attribut_influence; }
            set { attribut_influence = value; }
        }

        public double Attribut_vitesse
        {
            get { return attribut_vitesse; }
            set { attribut_vitesse = value; }
        }

        public double Attribut_endurance
        {
            get { return attribut_endurance; }
            set { attribut_endurance = value; }
        }

        public double Attribut_detente
        {
            get { return attribut_detente; }
            set { attribut_detente = value; }
        }

        public double Attribut_puissance
        {
            get { return attribut_puissance; }
            set { attribut_puissance = value; }
        }

        /// <summary>
        /// Reads and writes the same field as PotentielDouble, and this is the value that
        /// PotentielMatch floors for DeterminerAttributsFortsJoueur.
        /// </summary>
        public double Attribut_potentiel
        {
            get { return cache_potentiel; }
            set { cache_potentiel = value; }
        }

        public double Attribut_frequence_blessure
        {
            get { return cache_frequence_blessure; }
            set { cache_frequence_blessure = value; }
        }

        public double Attribut_motivation
        {
            get { return cache_motivation; }
            set { cache_motivation = value; }
        }

        public double Attribut_experience
        {
            get { return attribut_experience; }
            set { attribut_experience = value; }
        }

        public double Attribut_creation_shoot
        {
            get { return attribut_creation_shoot; }
            set { attribut_creation_shoot = value; }
        }
        
        /// <summary>
        /// Backed by attribut_cache_regularite, the same field as index 15 in UpdateAttribut and
        /// GetAttribut.
        /// </summary>
        public double Attribut_regularite
        {
            get { return attribut_cache_regularite; }
            set { attribut_cache_regularite = value; }
        }

        public double Attribut_explosivite
        {
            get { return attribut_explosivite; }
            set { attribut_explosivite = value; }
        }

        public double Attribut_acc
        {
            get { return attribut_acc; }
            set { attribut_acc = value; }
        }
        #endregion


        /// <summary>
        /// Mean of eight attack ratings, rounded to one decimal. Example: ratings summing to 100
        /// give 100 / 8 = 12.5. The divisor must match the number of terms added if a term is added
        /// or removed.
        /// </summary>
        public double GetMoyenneAttaque()
        {            
            // The sum starts from shooting creation instead of 0, so that rating is the first of
            // the eight terms.
            double somme =  attribut_creation_shoot ;
            somme += attribut_2_points ;
            somme += attribut_3_points;
            somme += attribut_lancer_franc;
            somme += attribut_dribble;
            somme += attribut_passe;
            somme += attribut_penetration;
            somme += attribut_tir_interieur;
            
            // Math.Round uses round-half-to-even by default. Example: a sum of 98 gives 12.25,
            // which rounds to 12.2, not 12.3; a fresh all-zero object gives 0.
            return Math.Round(somme / 8,1);
        }

        /// <summary>
        /// Mean of six defence ratings, rounded to one decimal. Offensive rebounding counts here,
        /// not in attack.
        /// </summary>
        public double GetMoyenneDefense()
        {            
            // Rebounds on both ends and blocks are grouped here with the two defence ratings and
            // interceptions.
            double somme = 0;
            somme += attribut_defense_ext;
            somme += attribut_defense_int;
            somme += attribut_interception;
            somme += attribut_rebond_def;
            somme += attribut_rebond_off;
            somme += attribut_contre;

            // Example: 10, 11, 12, 9, 8 and 14 sum to 64; 64 / 6 is about 10.667, which rounds to
            // 10.7.
            return Math.Round(somme / 6, 1);
        }

        /// <summary>
        /// Mean of six mental ratings. Regularity and experience are included, influence is not
        /// counted twice.
        /// </summary>
        public double GetMoyenneMental()
        {
            // Potential, injury frequency, motivation and shooting creation belong to none of
            // these four averages, so they never affect a group mean.
            double somme = 0;
            somme += attribut_collectif;
            somme += attribut_sang_froid;
            somme += attribut_placement;
            somme += attribut_influence;
            somme += attribut_cache_regularite;
            somme += attribut_experience;
            
            // The result keeps fractional progress; a rating of 12.9 counts as 12.9 here, while
            // CollectifMatch would give 12.
            return Math.Round(somme / 6, 1);
        }

        /// <summary>
        /// Mean of six physical ratings. Example: 10, 12, 14, 8, 11, 11 sum to 66, giving 11.0.
        /// </summary>
        public double GetMoyennePhysique()
        {
            // Acceleration and explosiveness count alongside speed, endurance, jumping and
            // strength, giving six terms.
            double somme = 0;
            somme += attribut_vitesse;
            somme += attribut_endurance;
            somme += attribut_detente;
            somme += attribut_puissance;
            somme += attribut_acc;
            somme += attribut_explosivite;

            return Math.Round(somme / 6, 1);
        }

        #region Entier
        /// <summary>
        /// Math.Floor truncates toward negative infinity, so 14.9 gives 14, never 15. Values stay
        /// within int range because ratings are held to 1–20 when written through UpdateAttribut.
        /// </summary>
        public int TroisPtsMatch { get { return Convert.ToInt32(Math.Floor(attribut_3_points)) ; } }
        /// <summary>
        /// Convert.ToInt32 gets a value that is already whole after Math.Floor, so its own rounding
        /// never changes the result; a negative value such as -0.5 floors to -1.
        /// </summary>
        public int DeuxPtsMatch { get { return Convert.ToInt32(Math.Floor(attribut_2_points)); } }
        public int LFMatch { get { return Convert.ToInt32(Math.Floor(attribut_lancer_franc)); } }
        public int DefenseIntMatch { get { return Convert.ToInt32(Math.Floor(attribut_defense_int)); } }
        public int DefenseExtMatch { get { return Convert.ToInt32(Math.Floor(attribut_defense_ext)); } }
        public int InterceptionMatch { get { return Convert.ToInt32(Math.Floor(attribut_interception)); } }
        public int RebondDefMatch { get { return Convert.ToInt32(Math.Floor(attribut_rebond_def)); } }
        public int RebondOffMatch { get { return Convert.ToInt32(Math.Floor(attribut_rebond_off)); } }
        public int DribbleMatch { get { return Convert.ToInt32(Math.Floor(attribut_dribble)); } }
        public int PasseMatch { get { return Convert.ToInt32(Math.Floor(attribut_passe)); } }
        public int PenetrationMatch { get { return Convert.ToInt32(Math.Floor(attribut_penetration)); } }
        public int ContreMatch { get { return Convert.ToInt32(Math.Floor(attribut_contre)); } }
        public int TirInterieurMatch { get { return Convert.ToInt32(Math.Floor(attribut_tir_interieur)); } }
        public int CollectifMatch { get { return Convert.ToInt32(Math.Floor(attribut_collectif)); } }
        public int SangFroidMatch { get { return Convert.ToInt32(Math.Floor(attribut_sang_froid)); } }
        public int PlacementMatch { get { return Convert.ToInt32(Math.Floor(attribut_placement)); } }
        public int InfluenceMatch { get { return Convert.ToInt32(Math.Floor(attribut_influence)); } }
        public int VitesseMatch { get { return Convert.ToInt32(Math.Floor(attribut_vitesse)); } }
        public int EnduranceMatch { get { return Convert.ToInt32(Math.Floor(attribut_endurance)); } }
        public int DetenteMatch { get { return Convert.ToInt32(Math.Floor(attribut_detente)); } }
        public int PuissanceMatch { get { return Convert.ToInt32(Math.Floor(attribut_puissance)); } }
        public int ExperienceMatch { get { return Convert.ToInt32(Math.Floor(attribut_experience)); } }
        public int CreationMatch { get { return Convert.ToInt32(Math.Floor(attribut_creation_shoot)); } }
        public int ExplosiviteMatch { get { return Convert.ToInt32(Math.Floor(attribut_explosivite)); } }
        public int AccMatch { get { return Convert.ToInt32(Math.Floor(attribut_acc)); } }
        /// <summary>
        /// DeterminerAttributsFortsJoueur uses this floored value, so a potential of 15.99 counts
        /// as 15 there.
        /// </summary>
        public int PotentielMatch { get { return Convert.ToInt32(Math.Floor(cache_potentiel)); } }
        public int MotivationMatch { get { return Convert.ToInt32(Math.Floor(cache_motivation)); } }
        public int RegulariteMatch { get { return Convert.ToInt32(Math.Floor(attribut_cache_regularite)); } }
        /// <summary>
        /// All 29 floored values here match the 29 indexes in GetToutesLesNotesDuJoueur, one
        /// property for each field.
        /// </summary>
        public int FrequenceBlessureMatch { get { return Convert.ToInt32(Math.Floor(cache_frequence_blessure)); } }
        #endregion

        /// <summary>
        /// Sets one rating by index, clamped to 1–20, and returns the clamped value so callers can
        /// see what was actually stored. Example: 23.4 stores 20 and 0.5 stores 1. Indexes follow
        /// the same table as GetAttribut and GetToutesLesNotesDuJoueur; 26 and values above 29
        /// change no field but still set IsModified.
        /// </summary>
        public double UpdateAttribut(byte attribut, double note)
        {
            // The whole body sits in one try; if anything in it throws, the note is still returned
            // after the catch.
            try
            {
                // Clamping happens before the switch, so every branch stores an in-range value.
                if (note > 20)
                    note = 20;
                else if (note < 1)
                    note = 1;

                // The case order follows the index table, not the order the fields are declared
                // in, so a new rating needs the same index in GetAttribut and both list builders.
                switch (attribut)
                {
                    case 0:
                        attribut_placement = note;
                        break;
                    case 1:
                        attribut_defense_int = note;
                        break;
                    case 2:
                        attribut_defense_ext = note;
                        break;
                    case 3:
                        attribut_interception = note;
                        break;
                    case 4:
                        attribut_rebond_off = note;
                        break;
                    case 5:
                        attribut_rebond_def = note;
                        break;
                    case 6:
                        attribut_3_points = note;
                        break;
                    case 7:
                        attribut_2_points = note;
                        break;
                    case 8:
                        attribut_lancer_franc = note;
                        break;
                    case 9:
                        attribut_dribble = note;
                        break;
                    case 10:
                        attribut_passe = note;
                        break;
                    case 11:
                        attribut_penetration = note;
                        break;
                    case 12:
                        attribut_tir_interieur = note;
                        break;
                    case 13:
                        attribut_contre = note;
                        break;
                    case 14:
                        attribut_sang_froid = note;
                        break;
                    case 15:
                        attribut_cache_regularite = note;
                        break;
                    case 16:
                        attribut_collectif = note;
                        break;
                    case 17:
                        attribut_vitesse = note;
                        break;
                    case 18:
                        attribut_endurance = note;
                        break;
                    case 19:
                        attribut_detente = note;
                        break;
                    case 20:
                        attribut_puissance = note;
                        break;
                    case 21:
                        attribut_acc = note;
                        break;
                    case 22:
                        attribut_explosivite = note;
                        break;
                    case 23:
                        attribut_influence = note;
                        break;
                    case 24:
                        attribut_experience = note;
                        break;
                    case 25:
                        attribut_creation_shoot = note;
                        break;
                    // There is no case 26, so the table jumps from shooting creation at 25 to the
                    // hidden ratings at 27–29.
                    case 27:
                        cache_potentiel = note;
                        break;
                    case 28:
                        cache_frequence_blessure = note;
                        break;
                    case 29:
                        cache_motivation = note;
                        break;
                }

                // Set after any switch result, even when the stored value did not change or the
                // index matched no field.
                IsModified = true;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Example: UpdateAttribut(6, 14.3) stores 14.3 in three-point shooting and returns
            // 14.3, and TroisPtsMatch then gives 14. A NaN note fails both comparisons and is
            // stored and returned as NaN.
            return note;
        }

        /// <summary>
        /// Reads a rating by the same index table as UpdateAttribut. Index 26 and any unmapped
        /// index return 0, with no error.
        /// </summary>
        public double GetAttribut(byte attribut)
        {
            // Starting at 0 is what makes index 26 and any unmapped index read as 0.
            double retour = 0;
            // Each case must name the same field as the matching case in UpdateAttribut, or a
            // value written at one index would be read back from another.
            switch (attribut)
            {
                case 0:
                    retour = attribut_placement;
                    break;
                case 1:
                    retour = attribut_defense_int;
                    break;
                case 2:
                    retour = attribut_defense_ext;
                    break;
                case 3:
                    retour = attribut_interception;
                    break;
                case 4:
                    retour = attribut_rebond_off;
                    break;
                case 5:
                    retour = attribut_rebond_def;
                    break;
                case 6:
                    retour = attribut_3_points;
                    break;
                case 7:
                    retour = attribut_2_points;
                    break;
                case 8:
                    retour = attribut_lancer_franc;
                    break;
                case 9:
                    retour = attribut_dribble;
                    break;
                case 10:
                    retour = attribut_passe;
                    break;
                case 11:
                    retour = attribut_penetration;
                    break;
                case 12:
                    retour = attribut_tir_interieur;
                    break;
                case 13:
                    retour = attribut_contre;
                    break;
                case 14:
                    retour = attribut_sang_froid;
                    break;
                case 15:
                    retour = attribut_cache_regularite;
                    break;
                case 16:
                    retour = attribut_collectif;
                    break;
                case 17:
                    retour = attribut_vitesse;
                    break;
                case 18:
                    retour = attribut_endurance;
                    break;
                case 19:
                    retour = attribut_detente;
                    break;
                case 20:
                    retour = attribut_puissance;
                    break;
                case 21:
                    retour = attribut_acc;
                    break;
                case 22:
                    retour = attribut_explosivite;
                    break;
                case 23:
                    retour = attribut_influence;
                    break;
                case 24:
                    retour = attribut_experience;
                    break;
                case 25:
                    retour = attribut_creation_shoot;
                    break;
                // Indexes 27–29 can be read here too, though the training list leaves them out.
                case 27:
                    retour = cache_potentiel;
                    break;
                case 28:
                    retour = cache_frequence_blessure;
                    break;
                case 29:
                    retour = cache_motivation;
                    break;
            }
            return retour;
        }

        /// <summary>
        /// Returns every mapped rating paired with its index, including the hidden ones at 27–29.
        /// Index 26 is never present. Item1 carries the index to pass back to UpdateAttribut.
        /// </summary>
        public List<AttributePlayer> GetToutesLesNotesDuJoueur()
        {
            // Each call builds a new list, and each entry holds the value as it was at that
            // moment; changing Item2 does not write back to the player.
            try
            {
                // 29 entries: indexes 0 to 25 (26 entries) plus 27, 28 and 29, in index order.
                return new List<AttributePlayer>
                {
                    new AttributePlayer(0,attribut_placement),
                    new AttributePlayer(1,attribut_defense_int),
                    new AttributePlayer(2,attribut_defense_ext),
                    new AttributePlayer(3,attribut_interception),
                    new AttributePlayer(4,attribut_rebond_off),
                    new AttributePlayer(5,attribut_rebond_def),
                    new AttributePlayer(6,attribut_3_points),
                    new AttributePlayer(7,attribut_2_points),
                    new AttributePlayer(8,attribut_lancer_franc),
                    new AttributePlayer(9,attribut_dribble),
                    new AttributePlayer(10,attribut_passe),
                    new AttributePlayer(11,attribut_penetration),
                    new AttributePlayer(12,attribut_tir_interieur),
                    new AttributePlayer(13,attribut_contre),
                    new AttributePlayer(14,attribut_sang_froid),
                    new AttributePlayer(15,attribut_cache_regularite),
                    new AttributePlayer(16,attribut_collectif),
                    new AttributePlayer(17,attribut_vitesse),
                    new AttributePlayer(18,attribut_endurance),
                    new AttributePlayer(19,attribut_detente),
                    new AttributePlayer(20,attribut_puissance),
                    new AttributePlayer(21,attribut_acc),
                    new AttributePlayer(22,attribut_explosivite),
                    new AttributePlayer(23,attribut_influence),
                    new AttributePlayer(24,attribut_experience),
                    new AttributePlayer(25,attribut_creation_shoot),
                    new AttributePlayer(27,cache_potentiel),
                    new AttributePlayer(28,cache_frequence_blessure),
                    new AttributePlayer(29,cache_motivation),
                };
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            
            // Reached only when building the list throws, giving an empty list, not null.
            return new List<AttributePlayer>();
        }

        /// <summary>
        /// Same list as above but stops at index 24. Shooting creation (25) and the hidden
        /// potential, injury frequency and motivation (27–29) are left out, so they cannot be
        /// picked from this list.
        /// </summary>
        public List<AttributePlayer> GetToutesLesNotesDuJoueurPourEntrainement()
        {
            try
            {
                // 25 entries, indexes 0 to 24, in the same order as the full list.
                return new List<AttributePlayer>
                {
                    new AttributePlayer(0,attribut_placement),
                    new AttributePlayer(1,attribut_defense_int),
                    new AttributePlayer(2,attribut_defense_ext),
                    new AttributePlayer(3,attribut_interception),
                    new AttributePlayer(4,attribut_rebond_off),
                    new AttributePlayer(5,attribut_rebond_def),
                    new AttributePlayer(6,attribut_3_points),
                    new AttributePlayer(7,attribut_2_points),
                    new AttributePlayer(8,attribut_lancer_franc),
                    new AttributePlayer(9,attribut_dribble),
                    new AttributePlayer(10,attribut_passe),
                    new AttributePlayer(11,attribut_penetration),
                    new AttributePlayer(12,attribut_tir_interieur),
                    new AttributePlayer(13,attribut_contre),
                    new AttributePlayer(14,attribut_sang_froid),
                    new AttributePlayer(15,attribut_cache_regularite),
                    new AttributePlayer(16,attribut_collectif),
                    new AttributePlayer(17,attribut_vitesse),
                    new AttributePlayer(18,attribut_endurance),
                    new AttributePlayer(19,attribut_detente),
                    new AttributePlayer(20,attribut_puissance),
                    new AttributePlayer(21,attribut_acc),
                    new AttributePlayer(22,attribut_explosivite),
                    new AttributePlayer(23,attribut_influence),
                    new AttributePlayer(24,attribut_experience),
                };
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Reached only on a failure above, giving an empty list.
            return new List<AttributePlayer>();
        }

        /// <summary>
        /// Picks the indexes of the player's strongest ratings. The count is floored potential / 4
        /// + 1. Example: potential 13.7 floors to 13, so 13 / 4 + 1 = 4 skills. Indexes are scanned
        /// from 0 up to the count of Joueurs_CONSTANTES.ListeDesAttributs, so that list's size
        /// decides which indexes are considered.
        /// </summary>
        public List<byte> DeterminerAttributsFortsJoueur()
        {
            // Integer division truncates. Example: potential 20 gives 20 / 4 + 1 = 6, and
            // potential 3.9 floors to 3, giving 0 + 1 = 1.
            int nb = PotentielMatch / 4 + 1;

            List<byte> fortsAttributs = new List<byte>();
            // With potential at 0 or above, nb is always at least 1; it only drops to 0 or below
            // for a potential of -4 or less.
            if (nb > 0)
            {
                // If the scan reaches index 26, GetAttribut gives 0 for it, so it is kept only
                // while the list is still filling and never replaces a stronger entry. If the list
                // counts nb or fewer entries, every scanned index is returned.
                for (byte i = 0; i < Joueurs_CONSTANTES.ListeDesAttributs.Count; i++)
                {
                    // The first nb indexes are accepted without comparison to fill the list.
                    if (fortsAttributs.Count < nb)
                    {
                        fortsAttributs.Add(i);
                    }
                    else
                    {
                        // A later rating replaces the weakest kept entry when it beats it.
                        // A tie never replaces, so earlier indexes win ties.
                        double note = GetAttribut(i);

                        // faible holds the position in fortsAttributs, not the rating index, of
                        // the weakest kept entry.
                        int j = 0;
                        int faible = 0;
                        bool remplace = false;

                        // Looks through all nb kept entries for the lowest rating; the strict
                        // less-than keeps the earliest position when several share the lowest
                        // value.
                        while (j < nb && !remplace)
                        {
                            if (GetAttribut(fortsAttributs[j]) < GetAttribut(fortsAttributs[faible]))
                            {
                                faible = j;
                            }

                            j++;
                        }

                        // Example with nb = 2 and ratings 5, 12, 8 at indexes 0, 1, 2: the first
                        // two fill [0, 1]; index 2 with 8 beats index 0 with 5, giving [2, 1],
                        // which the sort turns into [1, 2].
                        if (note > GetAttribut(fortsAttributs[faible]))
                        {
                            fortsAttributs[faible] = i;
                        }
                    }
                }

                // Sorted by index, not by rating, so the order says nothing about which skill is
                // strongest.
                fortsAttributs.Sort();
            }

            // Empty only when nb is 0 or less or the scanned list is empty; otherwise it holds as
            // many indexes as nb, or every scanned index if there are fewer.
            return fortsAttributs;
        }


    }

    /// <summary>
    /// Pairs a rating index (Item1) with its value (Item2), using the index table shared with
    /// UpdateAttribut and GetAttribut.
    /// </summary>
    public class AttributePlayer
    {
        #region Constructors

        /// <summary>
        /// Item1 should be an index UpdateAttribut accepts (0–25 or 27–29) if the pair is to be
        /// written back; the constructor does not check it.
        /// </summary>
        public AttributePlayer(byte attribute, double value)
        {
            Item1 = attribute;
            Item2 = value;
        }
        #endregion

        #region Properties

        /// <summary>
        /// A byte, like the index parameter of UpdateAttribut and GetAttribut, so it can be passed
        /// straight back to them.
        /// </summary>
        public byte Item1 { get; set; }

        /// <summary>
        /// A copy of the rating as a double, fractional part included, not the floored *Match
        /// value.
        /// </summary>
        public double Item2 { get; set; }
        #endregion
    }
}

using System;

namespace LibMETIER.Contrats.ExceptionNBA
{
    /// <summary>
    /// Base of every salary exception. It holds the salary range, raise range, length range and cap
    /// flags that bound one signing. Subclasses override TypeException and narrow the defaults set
    /// in the constructor.
    /// </summary>
    public abstract class ExceptionNBA
    {
        private string description;
        private string conseil;
        private byte numero;
        private int salaire_min;
        private int salaire_max;
        private double augmentation_min;
        private double augmentation_max;
        private int duree_min;
        private int duree_max;
        private byte type_contrat;

        // stats int/double sur le nombe d'annee dans l'équipe actuellement
        private byte nombreAnneeDansEquipeActuel;
        /// <summary> Une même exception peut partager entre plusieurs joueurs </summary>
        private bool partageEntrePlusieurJoueur;
        /// <summary> Possibilité de dépassé le salary cap en utilisant cette exception </summary>
        private bool possibleAuDessusSalaryCap;
        /// <summary> Possibilité de dépassé le luxury tax en utilisant cette exception </summary>
        private bool possibleAuDessusLuxuryTax;

        /// <summary>
        /// Lire la propriété typeContrat pour une détail sur les valeur de type_contrat
        /// </summary>
        public virtual byte TypeException { get { return 0; } }
        ///<summary> lire la propriété typeContrat pour une détail sur les valeur de type_contrat </summary>
        public byte Type_contrat { get { return type_contrat; } set { type_contrat = value; } }
        ///<summary> Affichage à l'écran </summary>
        public string Description { get { return description; } set { description = value; } }
        ///<summary> Affichage à l'écran </summary>
        public string Conseil { get { return conseil; } set { conseil = value; } }
        ///<summary> Affichage à l'écran </summary>
        public byte Numero { get { return numero; } set { numero = value; } }
        ///<summary> Affichage à l'écran </summary>
        public int Salaire_min { get { return salaire_min; } set { salaire_min = value; } }
        ///<summary> Affichage à l'écran </summary>
        public int Salaire_max { get { return salaire_max; } set { salaire_max = value; } }
        ///<summary> Affichage à l'écran </summary>
        public double Augmentation_min { get { return augmentation_min; } set { augmentation_min = value; } }
        ///<summary> Affichage à l'écran </summary>
        public double Augmentation_max { get { return augmentation_max; } set { augmentation_max = value; } }
        ///<summary> Affichage à l'écran </summary>
        public int Duree_min { get { return duree_min; } set { duree_min = value; } }
        ///<summary> Affichage à l'écran </summary>
        public int Duree_max { get { return duree_max; } set { duree_max = value; } }
        ///<summary> Affichage à l'écran </summary>
        public byte NombreAnneeDansEquipeActuel { get { return nombreAnneeDansEquipeActuel; } set { nombreAnneeDansEquipeActuel = value; } }
        /// <summary>
        /// True only for the level exceptions, which set it in Level_Exceptions.
        /// </summary>
        public bool PartageEntrePlusieurJoueur { get { return partageEntrePlusieurJoueur; } set { partageEntrePlusieurJoueur = value; } }
        ///<summary> Sauf specification différente, l'exception est utilisable sous cap </summary>
        public bool PossibleAuDessusSalaryCap { get { return possibleAuDessusSalaryCap; } set { possibleAuDessusSalaryCap = value; } }
        ///<summary> Sauf specification différente, l'exception est utilisable uniquement sous luxury tax </summary>
        public bool PossibleAuDessusLuxuryTax { get { return possibleAuDessusLuxuryTax; } set { possibleAuDessusLuxuryTax = value; } }

        /// <summary>
        /// Defaults every exception starts from: salary from salaireMin up to SALARY_CAP, 0 to 5
        /// years, raises of 0 to 7.5, not shareable, not usable above luxury tax, contract type
        /// ANCIEN_JOUEUR. PossibleAuDessusSalaryCap keeps the bool default false. Subclasses change
        /// these after this constructor has run.
        /// </summary>
        public ExceptionNBA(int salaireMin)
        {
            salaire_min = salaireMin;
            salaire_max = Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.SALARY_CAP);
            partageEntrePlusieurJoueur = false;
            possibleAuDessusLuxuryTax = false;

            duree_min = 0;
            duree_max = 5;
            augmentation_min = 0;
            augmentation_max = 7.5;
            nombreAnneeDansEquipeActuel = 0;
            type_contrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR;
        }

        /// <summary>
        /// Clamps a proposed annual salary into [Salaire_min, Salaire_max]. With min 100 and max
        /// 500: 0 gives 100, 300 stays 300, 600 gives 500, 50 gives 100. The Random argument is not
        /// read here.
        /// </summary>
        public int VerifSalaire(int salaireAnnuel, Random q)
        {
            int sal = salaireAnnuel;
            try
            {
                // Zero means no salary was proposed, so the minimum is used instead of being
                // treated as below range.
                if (salaireAnnuel == 0)
                {
                    sal = salaire_min;
                }
                else if (salaireAnnuel >= salaire_min && salaireAnnuel <= salaire_max)
                {
                    sal = salaireAnnuel;
                }
                else if (salaireAnnuel >= salaire_max && salaire_max > 0)
                {
                    sal = salaire_max;
                }
                else if (salaireAnnuel <= salaire_min)
                {
                    sal = salaire_min;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown; the caller then gets sal, which still holds the
                // value passed in unless a branch already replaced it.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "VerifSalaire > EXCEPTION NBA ");
            }
            return sal;
        }
    }

    /// <summary>
    /// Exceptions Appelées Level, Mid-Level ou Mini-Level
    /// </summary>
    public abstract class Level_Exceptions : ExceptionNBA
    {
        /// <summary>
        /// /!\ Salaire max = limit !!!!
        /// </summary>
        /// <param name="salaireActuelJoueur"></param>
        /// <param name="salaireMin"></param>
        /// <param name="limit"></param>
        public Level_Exceptions(int salaireActuelJoueur, int salaireMin, int limit) : base(salaireMin)
        {
            Duree_min = 0;
            Augmentation_max = 4.5;
            PartageEntrePlusieurJoueur = true;
            // Set last so it replaces the SALARY_CAP default from the base constructor.
            Salaire_max = limit;
        }
    }

    /// <summary>
    /// Calcul du mid level exception
    /// </summary>
    public class Mid_Level_Exception : Level_Exceptions
    {
        public override byte TypeException { get { return (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MID; } }

        /// <summary>
        /// Passes MID_LEVEL_LIMIT as both the minimum and the limit, so the offer is fixed at that
        /// amount. Up to 4 years, usable over the cap but not over the luxury tax.
        /// </summary>
        public Mid_Level_Exception()
            : base(Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MID_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MID_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MID_LEVEL_LIMIT))
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MID_LEVEL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MID_LEVEL_2");

            Numero = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MID;
            Duree_max = 4;

            PossibleAuDessusSalaryCap = true;
        }
    }

    /// <summary>
    /// Créer Exception passerelle, i.e. contrat minimum pour chercher des palces
    /// </summary>
    public class Minimum_Exception : ExceptionNBA
    {
        public override byte TypeException { get { return (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MINIMUM; } }

        /// <summary>
        /// Min and max are both the searched salary, so every nonzero offer is clamped to exactly
        /// that value. At most 2 years, usable above both the cap and the luxury tax.
        /// </summary>
        public Minimum_Exception(int salaireMinARechercher)
            : base(salaireMinARechercher)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MINIMUM_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MINIMUM_2");
            Numero = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MINIMUM;

            Duree_min = 0;
            Duree_max = 2;
            Salaire_min = salaireMinARechercher;
            // Copies the minimum so the range has one value; VerifSalaire then returns
            // salaireMinARechercher for any nonzero input.
            Salaire_max = Salaire_min;

            PossibleAuDessusLuxuryTax = true;
            PossibleAuDessusSalaryCap = true;
        }
    }

    /// <summary>
    /// Calcul du mini level exception
    /// </summary>
    public class Mini_Level_Exception : Level_Exceptions
    {
        public override byte TypeException { get { return (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MINI; } }


        /// <summary>
        /// Fixed at MINI_LEVEL_LIMIT for up to 3 years. It is allowed above the luxury tax, but
        /// PossibleAuDessusSalaryCap stays false.
        /// </summary>
        public Mini_Level_Exception()
            : base(Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MINI_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MINI_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.MINI_LEVEL_LIMIT))
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MINI_LEVEL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_MINI_LEVEL_2");

            Numero = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_MINI;
            Duree_max = 3;

            PossibleAuDessusLuxuryTax = true;
        }
    }

    /// <summary>
    /// Exception sert a resigner un joeur "non bird", dont on ne détient pas les droits complets
    /// </summary>
    public class NonBird_Exception : ExceptionNBA
    {
        public override byte TypeException { get { return (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_NON_BIRD; } }

        /// <summary>
        /// Used to re-sign a player the team holds only partial rights to; the range is derived
        /// from his previous salary. Up to 4 years, raises up to 4.5, usable above both cap and
        /// luxury tax.
        /// </summary>
        public NonBird_Exception(int salaireActuelJoueur, int salaireMinJoueur, int salaireMax)
            : base(salaireMinJoueur)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_NON_BIRD_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_NON_BIRD_2");
            Numero = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_NON_BIRD;

            Duree_min = 0;
            Duree_max = 4;

            // Marks one season with the current team.
            NombreAnneeDansEquipeActuel = 1;

            // salaireException below overwrites this value, so salaireMax does not end up as the
            // ceiling.
            Salaire_max = salaireMax;
            salaireException(salaireActuelJoueur, salaireMinJoueur);

            Augmentation_max = 4.5;

            PossibleAuDessusLuxuryTax = true;
            PossibleAuDessusSalaryCap = true;
        }

        /// <summary>
        /// Both bounds are 120% of a salary, rounded by Convert.ToInt32. Example: previous 1000,
        /// player minimum 800 gives min 1200 and max 1200.
        /// </summary>
        private void salaireException(int ancienSalaire, int salaireMinJoueur)
        {
            // Takes the larger of the previous salary and the player's minimum before applying the
            // 20% raise.
            Salaire_min = Convert.ToInt32(1.2 * Math.Max(ancienSalaire, salaireMinJoueur)); //augmentation minimum de 20 %
            Salaire_max = Convert.ToInt32(1.2 * Math.Max(ancienSalaire, salaireMinJoueur)); //100% du salaire précédent (ou du minimum du joueur s'il est plus élevé) + 20 %
        }
    }

    /// <summary>
    /// Calcul du room exception
    /// </summary>
    public class Room_Exception : Level_Exceptions
    {
        public override byte TypeException { get { return (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_ROOM; } }


        /// <summary>
        /// Fixed at ROOM_LEVEL_LIMIT for up to 2 years. Both cap flags stay false, so it is meant
        /// only for use below the salary cap.
        /// </summary>
        public Room_Exception()
            : base(Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.ROOM_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.ROOM_LEVEL_LIMIT), Convert.ToInt32(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.ROOM_LEVEL_LIMIT))
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_ROOM_LEVEL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_EXCEPTION_ROOM_LEVEL_2");
            Numero = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.EXCEPTION_ROOM;
            Duree_max = 2;
        }
    }
}

using System;
using LibLOCA;
using LibMETIER.Contrats.ExceptionNBA;
using NBA = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES;

namespace LibSVC.Contrats
{
    // Bird : le joueur reste dans son équipe après trois saisons, le salaire peut dépasser le salary cap jusqu'au maximum
    internal class Bird_Exception : ExceptionNBA
    {
        public override byte TypeException { get { return NBA.EXCEPTION_BIRD; } }

        public Bird_Exception(int salaire_actuel, int salaire_min, int salaire_max, byte type_contrat) : base(salaire_min)
        {
            Description = Localisation.GetStringFromResources("NBA_EXCEPTION_BIRD_1");
            Conseil = Localisation.GetStringFromResources("NBA_EXCEPTION_BIRD_2");
            Numero = NBA.EXCEPTION_BIRD;
            Type_contrat = type_contrat;
            Salaire_max = Math.Max(salaire_max, salaire_actuel);
            NombreAnneeDansEquipeActuel = 3;
            PossibleAuDessusSalaryCap = true;
            PossibleAuDessusLuxuryTax = true;
        }
    }

    // Early Bird : après deux saisons, jusqu'à 175% du salaire précédent, au moins deux ans
    internal class Early_Exception : ExceptionNBA
    {
        public override byte TypeException { get { return NBA.EXCEPTION_EARLY_BIRD; } }

        public Early_Exception(int salaire_actuel, int salaire_min) : base(salaire_min)
        {
            Description = Localisation.GetStringFromResources("NBA_EXCEPTION_EARLY_BIRD_1");
            Conseil = Localisation.GetStringFromResources("NBA_EXCEPTION_EARLY_BIRD_2");
            Numero = NBA.EXCEPTION_EARLY_BIRD;
            Salaire_max = Math.Max(salaire_min, Convert.ToInt32(1.75 * salaire_actuel));
            Duree_min = 2;
            NombreAnneeDansEquipeActuel = 2;
            PossibleAuDessusSalaryCap = true;
        }
    }

    // Sans exception : le contrat doit tenir sous le salary cap, entre le minimum et le maximum du joueur
    internal class Null_Exception : ExceptionNBA
    {
        public override byte TypeException { get { return NBA.EXCEPTION_NULL; } }

        public Null_Exception(int salaire_actuel, int salaire_min, int salaire_max, byte type_contrat) : base(salaire_min)
        {
            Description = Localisation.GetStringFromResources("NBA_EXCEPTION_NULL_1");
            Conseil = Localisation.GetStringFromResources("NBA_EXCEPTION_NULL_2");
            Numero = NBA.EXCEPTION_NULL;
            Type_contrat = type_contrat;
            Salaire_max = salaire_max;
        }
    }
}

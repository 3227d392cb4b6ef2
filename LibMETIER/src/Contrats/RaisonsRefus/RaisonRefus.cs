using System;
using R = LibCONSTANTES.Contrats.Raisons_Refus_CONSTANTES;

namespace LibMETIER.Contrats.RaisonsRefus
{
    // Raison pour laquelle un joueur refuse une offre. Les listes de raisons sont sérialisées dans les messages ; l'affichage retient celle de plus grande Importance.
    [Serializable]
    public abstract class RaisonRefus
    {
        public byte TypeRefus { get; private set; }
        public byte Importance { get; private set; }

        protected RaisonRefus(byte type_refus, byte importance)
        {
            TypeRefus = type_refus;
            Importance = importance;
        }
    }

    [Serializable]
    public class RefusDeJouerDansCetteCompetitionAucuneChance : RaisonRefus
    {
        public int IdCompetition { get; private set; }

        public RefusDeJouerDansCetteCompetitionAucuneChance(int id_competition)
            : base(R.TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_AUCUNE_CHANCE, byte.MaxValue)
        {
            IdCompetition = id_competition;
        }
    }

    [Serializable]
    public class RefusDeJouerDansCetteCompetitionPeuDeChances : RaisonRefus
    {
        public int IdCompetition { get; private set; }

        public RefusDeJouerDansCetteCompetitionPeuDeChances(int id_competition, byte importance)
            : base(R.TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_PEU_DE_CHANCES, importance)
        {
            IdCompetition = id_competition;
        }
    }

    [Serializable]
    public class RenouvellementRefuseCarMalheureux : RaisonRefus
    {
        public RenouvellementRefuseCarMalheureux() : base(R.TYPE_RAISON_REFUS_RENOUVELLEMENT_MALHEUREUX, 250) { }
    }

    [Serializable]
    public class RenouvellementRefusePourTesterLeMarche : RaisonRefus
    {
        public RenouvellementRefusePourTesterLeMarche() : base(R.TYPE_RAISON_REFUS_RENOUVELLEMENT_TESTER_MARCHE, 200) { }
    }

    [Serializable]
    public class RaisonRefusSalaireTropBas : RaisonRefus
    {
        public RaisonRefusSalaireTropBas(byte importance) : base(R.TYPE_RAISON_REFUS_SALAIRE_INSUFFISANT, importance) { }
    }

    [Serializable]
    public class RaisonRefusPasInteresseParLEquipe : RaisonRefus
    {
        public RaisonRefusPasInteresseParLEquipe(byte importance) : base(R.TYPE_RAISON_REFUS_PEU_INTERESSE_PAR_EQUIPE, importance) { }
    }

    [Serializable]
    public class RaisonRefusTropCourt : RaisonRefus
    {
        public RaisonRefusTropCourt(byte importance) : base(R.TYPE_RAISON_REFUS_CONTRAT_TROP_COURT, importance) { }
    }

    [Serializable]
    public class RaisonRefusStatut : RaisonRefus
    {
        public RaisonRefusStatut(byte importance) : base(R.TYPE_RAISON_REFUS_STATUT, importance) { }
    }
}

namespace LibEnumerateur
{
    // Valeurs de RaisonRefus.TypeRefus que l'affichage des refus distingue
    public static class EnumTypeRaisonRefus
    {
        public const byte RefusDeJouerDansCetteCompetitionAucuneChance = R.TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_AUCUNE_CHANCE;
        public const byte MauvaisChoixDeJouerDansCetteCompetition = R.TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_PEU_DE_CHANCES;
        public const byte DecliningTitleRace = 9;
        public const byte DecliningWorldTitle = 10;
        public const byte AlreadyHaveToPlayInWorldTitle = 11;
    }
}

using LibCONSTANTES.Contrats;

namespace LibSVC.Contrats
{
    public static class ContratChoix_SVC
    {
        // Valeurs de Contrat.Accepte d'une offre retenue : nouveau contrat ou contrat lié à un transfert
        public static class SituationContrat
        {
            public const byte NouveauContratAccepté = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, TransfertSigné = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT_TRANSFERT;
        }
    }
}

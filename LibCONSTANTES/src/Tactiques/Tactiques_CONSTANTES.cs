namespace LibCONSTANTES.Tactiques
{
    public static class Tactiques_CONSTANTES
    {
        //joueurs permis par rôle (JoueurMatch.Role_Joueur : 1 leader, 2 shooteur, 3 rôle faible ; 0 aucun rôle, sans limite), comme Tactiques_SVC.CreerLesRoles les distribue
        public static int RechercherLeNombreDeRole(byte role)
        {
            switch (role)
            {
                case 1:
                    return 2;
                case 2:
                case 3:
                    return 1;
                default:
                    return byte.MaxValue;
            }
        }
    }
}

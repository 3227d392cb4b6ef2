namespace LibCONSTANTES.Matchs
{
    //états du ballon comme Representations_CONSTANTES.ANIMATION_BALLE
    public enum BallonPosition : byte
    {
        A_L_ARRET = 3,
        BALLE_ARBITRE = 8
    }
}

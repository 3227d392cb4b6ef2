// Type d'image d'une information (GridInfoController.Init) : 0 joueur, 1 équipe, 3 coach.
public static class VisuelPhoto
{
    public const int TYPE_JOUEUR = 0;
    public const int TYPE_EQUIPE = 1;
    public const int TYPE_COACH = 3;
}

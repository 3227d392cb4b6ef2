/*
 * Game states; MainMenu takes the same value as Home.
 */
namespace LibCONSTANTES.Options
{
    public enum GameState { Home, InCareer, InGame, MainMenu = Home, PauseMenu }
}
